using Quadato.Core.DataBase.Mappings;
using Quadato.Hql.Api;

namespace Quadato.Core.DataBase.HqlQueries
{
    #region Ids and links

    /// <summary>
    /// The ids of the plug type's casings, lowest first.
    /// </summary>
    public class CasingIdByManufacturerPlugTypeQuery : PlugTypeQuery
    {
        public CasingIdByManufacturerPlugTypeQuery()
            : base("select c.IdCasing from Casing c where c.ManufacturerPlugType.id = :ManufacturerPlugType order by c.IdCasing")
        {
        }
    }

    /// <summary>
    /// The ids of the links of the plug type's casings with connection blocks, lowest first.
    /// </summary>
    public class ConnectionBlockCasingIdByManufacturerPlugTypeQuery : PlugTypeQuery
    {
        public ConnectionBlockCasingIdByManufacturerPlugTypeQuery()
            : base("select l.IdConnectionBlockCasing from ConnectionBlockCasing l join l.Casing c"
                + " where c.ManufacturerPlugType.id = :ManufacturerPlugType order by l.IdConnectionBlockCasing")
        {
        }
    }

    /// <summary>
    /// The plug type's casings.
    /// </summary>
    public class GetCasingsForManufacturerPlugType : PlugTypeQuery
    {
        public GetCasingsForManufacturerPlugType()
            : base("from Casing c where c.ManufacturerPlugType.id = :ManufacturerPlugType order by c.IdCasing")
        {
        }
    }

    /// <summary>
    /// The connection blocks linked with the casing.
    /// </summary>
    public class GetConnectionBlockForCasing : HqlQuery<object>
    {
        public GetConnectionBlockForCasing()
            : base("select distinct b from ConnectionBlockCasing l join l.ConnectionBlock b where l.Casing.id = :Casing")
        {
        }

        public Casing Casing { get; set; }
    }

    /// <summary>
    /// The links of the casing with the connection block, which tell whether it is the male
    /// connection casing.
    /// </summary>
    public class IsMaleConnectionCasingQuery : HqlQuery<object>
    {
        public IsMaleConnectionCasingQuery()
            : base("from ConnectionBlockCasing l where l.Casing.id = :Casing and l.ConnectionBlock.id = :ConnectionBlock"
                + " order by l.IdConnectionBlockCasing")
        {
        }

        public Casing Casing { get; set; }
        public ConnectionBlock ConnectionBlock { get; set; }
    }

    /// <summary>
    /// Of the pole types of the connection block, those with the greatest max pin thickness.
    /// </summary>
    public class GetMaxConnectionBlockThickness : HqlQuery<PoleType>
    {
        public GetMaxConnectionBlockThickness()
            : base("select distinct t from ConnectionBlockPoleType p join p.PoleType t where p.ConnectionBlock.id = :IdConnectionBlock"
                + " and t.MaxPinThickness = (select max(t2.MaxPinThickness) from ConnectionBlockPoleType p2 join p2.PoleType t2"
                + " where p2.ConnectionBlock.id = :IdConnectionBlock)")
        {
        }

        public int IdConnectionBlock { get; set; }
    }

    #endregion

    #region Articles that fit the choices

    public static class ArticlesThroughConnectionBlockCasingQueries
    {
        /// <summary>
        /// The casings [id, article number] of the plug type with all the choices, linked as male
        /// or female connection casing.
        /// </summary>
        public class HqlAllCasingsQuery : PlugTypeQuery
        {
            public HqlAllCasingsQuery()
                : base("select distinct c.IdCasing, c.ArticleNumber from ConnectionBlockCasing l join l.Casing c"
                    + " where c.ManufacturerPlugType.id = :ManufacturerPlugType and l.IsMaleConnectionCasing = :IsMaleConnectionCasing"
                    + " and c.MaterialType.id = :MaterialType and c.CodingType.id = :CodingType and c.SizeType.id = :SizeType"
                    + " and c.CaseShapeType.id = :CaseShapeType and c.CaseType.id = :CaseType")
            {
            }

            public bool IsMaleConnectionCasing { get; set; }
            public MaterialType MaterialType { get; set; }
            public CodingType CodingType { get; set; }
            public SizeType SizeType { get; set; }
            public CaseShapeType CaseShapeType { get; set; }
            public CaseType CaseType { get; set; }
        }

        /// <summary>
        /// The connection blocks [id, article number] of the plug type with the pin attachement
        /// type and, if one is given, the number of poles, linked with a male or female connection
        /// casing.
        /// </summary>
        public class HqlAllConnectionBlocksQuery : PlugTypeQuery
        {
            public HqlAllConnectionBlocksQuery()
                : base("select distinct b.IdConnectionBlock, b.ArticleNumber from ConnectionBlockCasing l join l.ConnectionBlock b"
                    + " where b.ManufacturerPlugType.id = :ManufacturerPlugType and l.IsMaleConnectionCasing = :IsMaleConnectionCasing"
                    + " and b.PinAttachementType.id = :PinAttachementType and (:PoleCountType is null or b.PoleCountType.id = :PoleCountType)")
            {
            }

            public bool IsMaleConnectionCasing { get; set; }
            public PinAttachementType PinAttachementType { get; set; }
            public PoleCountType PoleCountType { get; set; }
        }
    }

    #endregion

    #region Pictures of the order sheet

    /// <summary>
    /// [picture file name, plug type id] of the maker's casing with the numbers.
    /// </summary>
    public class CasingPicture : HqlQuery<object>
    {
        public CasingPicture()
            : base("select f.Name, m.PlugType.id from Casing c join c.ManufacturerPlugType m left join c.PictureFileName f"
                + " where c.ArticleNumber = :ArticleNumber and c.MaterialNumber = :MaterialNumber and m.Manufacturer.id = :Manufacturer")
        {
        }

        public string ArticleNumber { get; set; }
        public string MaterialNumber { get; set; }
        public Manufacturer Manufacturer { get; set; }
    }

    /// <summary>
    /// [picture file name, pole data file name, plug type id] of the maker's connection block with
    /// the numbers.
    /// </summary>
    public class ConnectionBlockPictures : HqlQuery<object>
    {
        public ConnectionBlockPictures()
            : base("select f.Name, d.Name, m.PlugType.id from ConnectionBlock b join b.ManufacturerPlugType m"
                + " left join b.PictureFileName f left join b.PoleDataFile d"
                + " where b.ArticleNumber = :ArticleNumber and b.MaterialNumber = :MaterialNumber and m.Manufacturer.id = :Manufacturer")
        {
        }

        public string ArticleNumber { get; set; }
        public string MaterialNumber { get; set; }
        public Manufacturer Manufacturer { get; set; }
    }

    #endregion
}
