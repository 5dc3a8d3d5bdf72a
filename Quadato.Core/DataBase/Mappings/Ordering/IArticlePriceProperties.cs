/*
 * Declares the ActiveRecord column mapping of an article price row: keyed by id, identified by
 * article and material number, with a required manufacturer, a unit price, two descriptions and a
 * short article code.
 */
using Castle.ActiveRecord;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    public interface IArticlePriceProperties
    {
        [PrimaryKeyAttribute("id_article_price")]
        int IdArticlePrice { get; set; }

        [PropertyAttribute("article_number", NotNull = false, Length = 50)]
        string ArticleNumber { get; set; }

        [PropertyAttribute("material_number", NotNull = false, Length = 50)]
        string MaterialNumber { get; set; }

        [BelongsTo("id_manufacturer", NotNull = true)]
        Manufacturer Manufacturer { get; set; }

        /// <summary>
        /// Stored as an integer column, so the unit price holds no fractional part.
        /// </summary>
        [PropertyAttribute("unit_price", NotNull = false)]
        int UnitPrice { get; set; }

        [PropertyAttribute("description1", NotNull = false, Length = 255)]
        string Description1 { get; set; }

        [PropertyAttribute("description2", NotNull = false, Length = 255)]
        string Description2 { get; set; }
        /// <summary>
        /// The article code is limited to two characters.
        /// </summary>
        [PropertyAttribute("article_code", NotNull = false, Length = 2)]
        string ArticleCode { get; set; }


    }
}
