using Quadato.Hql.Api;

namespace Quadato.Core.DataBase.Mappings.Ordering.HqlQueries
{
    /// <summary>
    /// The unit prices of the articles with both numbers.
    /// </summary>
    public class GetArticlePrice2 : HqlQuery<int>
    {
        public GetArticlePrice2()
            : base("select p.UnitPrice from ArticlePrice p where p.ArticleNumber = :ArticleNumber and p.MaterialNumber = :MaterialNumber")
        {
        }

        public string ArticleNumber { get; set; }
        public string MaterialNumber { get; set; }
    }

    /// <summary>
    /// The configurations whose P8 macro is not generated yet, oldest first.
    /// </summary>
    public class GetOldestForP8 : HqlQuery<PlugConfiguration>
    {
        public GetOldestForP8()
            : base("from PlugConfiguration c where c.IsP8Generated = false order by c.Created, c.IdPlugConfiguration")
        {
        }
    }

    /// <summary>
    /// The configurations whose order sheet is not generated yet, oldest first.
    /// </summary>
    public class GetOldestForWorksheet : HqlQuery<PlugConfiguration>
    {
        public GetOldestForWorksheet()
            : base("from PlugConfiguration c where c.IsExcelGenerated = false order by c.Created, c.IdPlugConfiguration")
        {
        }
    }

    /// <summary>
    /// The configurations with a rectangle plug at either end. An ending's EndingType is its plug
    /// type in the order the catalogue's base plug types are made: 1 signal, 2 power, 3 rectangle,
    /// 4 D-Sub, 5 free end, 6 HTP.
    /// </summary>
    public class GetConfigurationsWithRectanglePlugs : HqlQuery<PlugConfiguration>
    {
        public GetConfigurationsWithRectanglePlugs()
            : base("select c from PlugConfiguration c left join c.LeftEnding le left join c.RightEnding re"
                + " where le.EndingType = 3 or re.EndingType = 3 order by c.IdPlugConfiguration")
        {
        }
    }

    /// <summary>
    /// The configurations, newest first.
    /// </summary>
    public class GetLastTwentyConfigurations : HqlQuery<PlugConfiguration>
    {
        public GetLastTwentyConfigurations()
            : base("from PlugConfiguration c order by c.Created desc, c.IdPlugConfiguration desc")
        {
        }
    }
}
