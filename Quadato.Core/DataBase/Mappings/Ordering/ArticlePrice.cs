/*
 * Maps a row of the ordering article price table to a lazily loaded ActiveRecord entity holding a
 * key, article and material numbers, two descriptions, a short code, a required manufacturer and
 * an integer unit price. Static helpers load rows by key or by the pair of article and material
 * number. The pair lookups turn null into an empty string and skip the database when both values
 * are empty. GetArticlePrice goes through an HQL query object, while Exists and Find(string,
 * string) use NHibernate criteria.
 */
using System;
using Castle.ActiveRecord;
using QPin.Diagnostics;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
  /*
   * Step 1. Create the class files and setup the parameterless constructor
   * Step 2. Define Data members and Properties
   * Step 3. Attribute the class and properties
   * Step 4. Create the method that return all object instances (optional)
   * Step 5. Create the method supply objectid to return corresponding object instance
   */

  [Serializable]
  [Castle.ActiveRecord.ActiveRecord("[ordering.sd_article_price]", Lazy = true)]
  public class ArticlePrice : CopyableActiveRecord, IArticlePriceProperties
  {
    #region Data members

    private int _idArticlePrice;
    private string _articleNumber;
    private string _materialNumber;
    private string _description1;
    private string _description2;
    private string _articleCode;
    private Manufacturer _manufacturer;
    private int _unitPrice;

    #endregion
    #region Constructor(s)

    public ArticlePrice() : base() { }
    /// <summary>
    /// Sets only the key; every other field keeps its default of null or 0 until it is assigned or
    /// loaded.
    /// </summary>
    public ArticlePrice(int id) : this() { _idArticlePrice = id; }

    /// <summary>
    /// Deserialization constructor; it hands the serialized state to the base class.
    /// </summary>
    public ArticlePrice(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context) { }

    #endregion
    #region Properties

    /// <summary>
    /// Every mapped property is virtual, which NHibernate needs to build proxies for the lazy
    /// mapping.
    /// </summary>
    [PrimaryKey("id_article_price")]
    public virtual int IdArticlePrice
    {
      get { return _idArticlePrice; }
      set { _idArticlePrice = value; }
    }

    [Property("article_number", NotNull=false, Length=50)]
    public virtual string ArticleNumber
    {
      get { return _articleNumber; }
      set { _articleNumber = value; }
    }

    [Property("material_number", NotNull = false, Length=50)]
    public virtual string MaterialNumber
    {
      get { return _materialNumber; }
      set { _materialNumber = value; }
    }

    /// <summary>
    /// The column is declared not null, so a price row must reference a manufacturer before it is
    /// saved.
    /// </summary>
    [BelongsTo("id_manufacturer", NotNull=true)]
    public virtual Manufacturer Manufacturer
    {
      get { return _manufacturer; }
      set { _manufacturer = value; }
    }

    [Property("unit_price", NotNull=false)]
    public virtual int UnitPrice
    {
      get { return _unitPrice; }
      set { _unitPrice = value; }
    }

    [Property("description1", NotNull=false, Length=255)]
    public virtual string Description1
    {
      get { return _description1; }
      set { _description1 = value; }
    }

    [Property("description2", NotNull=false, Length=255)]
    public virtual string Description2
    {
      get { return _description2; }
      set { _description2 = value; }
    }

    /// <summary>
    /// The column holds at most two characters.
    /// </summary>
    [Property("article_code", NotNull=false, Length=2)]
    public virtual string ArticleCode
    {
      get { return _articleCode; }
      set { _articleCode = value; }
    }

    #endregion

    public static ArticlePrice[] FindAll()
    {
      return (ArticlePrice[])ActiveRecordBase.FindAll(typeof(ArticlePrice));
    }

    public static ArticlePrice Find(int id)
    {
      return (ArticlePrice)ActiveRecordBase.FindByPrimaryKey(typeof(ArticlePrice), id);
    }

    public static int GetArticlePrice(string articleNumber, string materialNumber)
    {
      // Null inputs become empty strings, so the empty check and the query treat both the same
      // way. For example, (null, "M1") queries an empty article number together with "M1".
      if(articleNumber == null) articleNumber = "";
      if(materialNumber == null) materialNumber = "";

      // When both values are empty, the method returns 0 without running a query, which callers
      // cannot tell apart from finding no price.
      if(articleNumber == "" && materialNumber == "")
        return 0;

      HqlQueries.GetArticlePrice2 query = new HqlQueries.GetArticlePrice2();
      query.ArticleNumber = articleNumber;
      query.MaterialNumber = materialNumber;

      // When several prices match, only the first is returned, in whatever order the query
      // produces.
      int[] prices = query.Execute();
      if(prices.Length > 0)
        return prices[0];
      else
        return 0;
    }

    public static bool Exists(string articleNumber, string materialNumber)
    {
      if(articleNumber == null) articleNumber = "";
      if(materialNumber == null) materialNumber = "";

      // When both values are empty, the method reports no match without touching the database.
      if(articleNumber == "" && materialNumber == "")
        return false;

      // Both criteria must hold together. An empty string matches only stored empty strings, not
      // NULL columns.
      NHibernate.Expression.ICriterion[] criterion =
        new NHibernate.Expression.ICriterion[] {
          NHibernate.Expression.Expression.Eq("ArticleNumber", articleNumber),
          NHibernate.Expression.Expression.Eq("MaterialNumber", materialNumber)
      };
      return Castle.ActiveRecord.ActiveRecordBase.Exists(typeof(ArticlePrice), criterion);
    }

    public static ArticlePrice Find(string articleNumber, string materialNumber)
    {
      if(articleNumber == null) articleNumber = "";
      if(materialNumber == null) materialNumber = "";

      if(articleNumber == "" && materialNumber == "")
        return null;

      NHibernate.Expression.ICriterion[] criterion =
        new NHibernate.Expression.ICriterion[] {
          NHibernate.Expression.Expression.Eq("ArticleNumber", articleNumber),
          NHibernate.Expression.Expression.Eq("MaterialNumber", materialNumber)
        };
      // The timing span is disposed after the return value is computed, so the logged time covers
      // the query.
      using(QPinLogTimeSpan s =
        new QPinLogTimeSpan("Finding article price; Art = {0}, Mat = {1}",
          articleNumber, materialNumber))
      {
        // Returns null when no row matches.
        return ActiveRecordBase.FindFirst(typeof(ArticlePrice), criterion) as ArticlePrice;
      }
    }
  }
}
