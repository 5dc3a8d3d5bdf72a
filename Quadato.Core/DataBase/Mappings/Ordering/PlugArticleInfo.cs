/*
 * Maps rows of the ordering plug article info table to an ActiveRecord entity holding a
 * manufacturer reference, article and material numbers, a unit price and a unit count. Create
 * builds an unsaved instance from raw input, turning null numbers into empty strings and pricing
 * it from both numbers. FindAll and Find load stored instances through the base class lookups.
 */
namespace Quadato.Core.DataBase.Mappings.Ordering
{
	using System;
	using NHibernate.Expression;

	using Castle.ActiveRecord;
	using System.Runtime.Serialization;
	using System.Web.Mobile;
			
	/// <summary>
	/// Because the mapping is lazy, NHibernate may return proxies, which is why every mapped
	/// property is virtual.
	/// </summary>
	[ActiveRecord("[ordering.ud_plug_article_info]", Lazy = true), JoinedBase, Serializable()]
	public class PlugArticleInfo : CopyableActiveRecord {

		private int _idPlugArticleInfo;
		private string _articleNumber;
		private string _materialNumber;
		private Manufacturer _manufacturer;
		private int _unitPrice;
		private int _unitCount;

		#region Properties
		/// <summary>
		/// The database's native generator assigns this key when a row is saved.
		/// </summary>
		[PrimaryKey(PrimaryKeyType.Native, "id_plug_article_info")]
		public virtual int IdPlugArticleInfo
		{
			get{return _idPlugArticleInfo;}
			set{_idPlugArticleInfo = value;}
		}
		/// <summary>
		/// Must be set before saving; Create sets it to a Manufacturer built only from its id.
		/// </summary>
		[BelongsTo(Column = "id_manufacturer", NotNull = true)]
		public virtual Manufacturer Manufacturer
		{
			get{return _manufacturer;}
			set{_manufacturer = value;}
		}
		[Property(Column = "article_number", NotNull = false)]
		public virtual string ArticleNumber
		{
			get{return _articleNumber;}
			set{_articleNumber = value;}
		}
		[Property(Column = "material_number", NotNull = false)]
		public virtual string MaterialNumber
		{
			get{return _materialNumber;}
			set{_materialNumber = value;}
		}
		[Property(Column = "unit_price", NotNull = false)]
		public virtual int UnitPrice
		{
			get{return _unitPrice;}
			set{_unitPrice = value;}
		}
		[Property(Column = "unit_count", NotNull = false)]
		public virtual int UnitCount
		{
			get{return _unitCount;}
			set{_unitCount = value;}
		}
		#endregion

		public PlugArticleInfo() {}

		/// <summary>
		/// Fills only the key; every other field keeps its default.
		/// </summary>
		public PlugArticleInfo(int id) : this()
		{
			_idPlugArticleInfo = id;
		}

		public PlugArticleInfo(SerializationInfo info, StreamingContext context) : base(info, context) {}

		public static PlugArticleInfo Create(int idManufacturer, string articleNumber, string materialNumber, int unitCount)
		{
			// Turning null into "" lets one empty-string check below cover both cases, e.g.
			// Create(5, null, "M1", 2) yields ArticleNumber "" and MaterialNumber "M1".
			if (articleNumber == null)
				articleNumber = "";
			if (materialNumber == null)
				materialNumber = "";
			// Returns null when the manufacturer id is zero or when both numbers are empty; either
			// number alone is enough.
			if (idManufacturer == 0 || articleNumber == "" && materialNumber == "")
				return null;
			return new PlugArticleInfo {
			                           	ArticleNumber = articleNumber,
			                           	MaterialNumber = materialNumber,
			                           	Manufacturer = new Manufacturer(idManufacturer),
			                           	UnitPrice = ArticlePrice.GetArticlePrice(articleNumber, materialNumber),
			                           	UnitCount = unitCount
			                           };
		}
		public static PlugArticleInfo[] FindAll()
		{
			return (PlugArticleInfo[]) FindAll(typeof(PlugArticleInfo));
		}
		public static PlugArticleInfo Find(int id)
		{
			return (PlugArticleInfo) FindByPrimaryKey(typeof(PlugArticleInfo), id);
		}
	}
}
