using Castle.ActiveRecord;
using Quadato.Core.Api;
using Quadato.Core.DataBase.HqlQueries;
using Quadato.Hql.Api;
using NHibernate.Expression;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quadato.Core.DataBase.Mappings
{
	///<summary>
	///This class represents the size type which is the fuly description of the case
	///size used to classify plugs
	///</summary>
	[ActiveRecord("[st_size_type]", Lazy = true)]
	[Serializable()]
	public class SizeType : CopyableActiveRecord
	{


		#region vars

		private int _idSizeType;
		private LanguageString _sizeTypeName;
		private IList _casings = new ArrayList();

		#endregion

		#region Con/Destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SizeType"/> class.
		/// </summary>
		public SizeType()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeType"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		public SizeType(int id)
		{
			// Sets only the key, which gives a stub that can stand for an existing row in queries
			// without loading it.
			this._idSizeType = id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeType"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public SizeType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets or sets the id_size_type.
		/// </summary>
		/// <value>The id_size_type.</value>
		[PrimaryKey(PrimaryKeyType.Native, "id_size_type")]
		public virtual int IdSizeType
		{
			get { return _idSizeType; }
			set { _idSizeType = value; }
		}

		/// <summary>
		/// Gets or sets the size_type_name.
		/// </summary>
		/// <value>The size_type_name.</value>
		[BelongsTo("id_size_type_name", NotNull = false)]
		public virtual LanguageString SizeTypeName
		{
			get { return _sizeTypeName; }
			set { _sizeTypeName = value; }
		}

		/// <summary>
		/// Gets or sets the casings.
		/// </summary>
		/// <value>The casings.</value>
		[HasMany(typeof(Casing))]
		public virtual IList Casings
		{
			get { return _casings; }
			set { _casings = value; }
		} 
		#endregion

		#region methodes
		/// <summary>
		/// Finds all.
		/// </summary>
		/// <returns></returns>
		public static SizeType[] FindAll()
		{
			return (SizeType[])SizeType.FindAll(typeof(SizeType));
		}

		/// <summary>
		/// Finds the size type by id.
		/// </summary>
		/// <returns></returns>
		public static SizeType Find(int id)
		{
			return (SizeType)SizeType.FindByPrimaryKey(typeof(SizeType), id);
		}

		/// <summary>
		/// Finds the size type name.
		/// </summary>
		/// <param name="aValue">The value.</param>
		/// <param name="aCreateIfNotFound">if set to <c>true</c> [a create if not found].</param>
		/// <returns></returns>
		public static SizeType FindSizeTypeName(string aValue, bool aCreateIfNotFound)
		{
			// The value is matched with LIKE, so wildcard characters in it are applied as
			// patterns.
			ICriterion[] criterions = new ICriterion[] { new LikeExpression("SizeTypeName", (LanguageString)aValue) };

			SizeType temp = SizeType.FindOne(typeof(SizeType), criterions) as SizeType;
			// A new size type is saved only when nothing matched and the caller asked for
			// creation; otherwise the result may be null.
			if (temp == null && aCreateIfNotFound)
			{
				temp = new SizeType();
				temp.SizeTypeName = aValue;
				temp.Save();
			}
			return temp;
		}
        /// <summary>
        /// Items of all SizeTypes.
        /// </summary>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> ItemsAll(ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> allItems = null;
            // Results are cached per manufacturer plug type id for the whole process and are never
            // refreshed, so new rows appear only after a restart.
            if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                allItems = s_allItems[manufacturerPlugType.IdManufacturerPlugType];
            if (allItems == null)
            {
                allItems = new List<Item>();
                SizeTypeAllQuery sizeTypeAllQuery = new SizeTypeAllQuery();
                sizeTypeAllQuery.ManufacturerPlugType = manufacturerPlugType;
                allItems.AddRange(Item.CreateItemsByIdName(sizeTypeAllQuery.Execute(), true));
                // The dictionary is static and shared without locking, so concurrent first calls
                // can each run the query and overwrite the entry.
                s_allItems[manufacturerPlugType.IdManufacturerPlugType] = allItems;
            }
            return allItems;
        }


        /// <summary>
        /// Gets the coding types for Size Type.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetCodingTypeBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> codTypeS = new List<Item>();
            // An id of zero means an object that is not saved, so an empty list is returned
            // without querying.
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return codTypeS;

            CodingTypeForSizeTypeQuery codingTypeForSizeTypeQuery = new CodingTypeForSizeTypeQuery();
            codingTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            codingTypeForSizeTypeQuery.SizeType = sizeType;
            Item[] codTypes = Item.CreateItemsByIdName(codingTypeForSizeTypeQuery.Execute(), true);
            codTypeS.AddRange(codTypes);
            // The items found for the size type are merged with every coding type for the plug
            // type; how entries are marked or ordered is up to MergeLists.
            Item.MergeLists(CodingType.ItemsAll(manufacturerPlugType), codTypeS);
            return codTypeS;
        }

        /// <summary>
        /// Gets the number of poles types for Size Type.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetNumberOfPolesTypeBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> npTypeS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return npTypeS;

            NumberOfPolesForSizeTypeQuery numberOfPolesForSizeTypeQuery = new NumberOfPolesForSizeTypeQuery();
            numberOfPolesForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            numberOfPolesForSizeTypeQuery.SizeType = sizeType;
            Item[] npTypes = Item.CreateItemsByIdName(numberOfPolesForSizeTypeQuery.Execute(), true);
            npTypeS.AddRange(npTypes);
            // Pole counts are merged against the full pole-count list for the same plug type, the
            // same way coding types are.
            Item.MergeLists(PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), npTypeS);
            return npTypeS;
        }

        /// <summary>
        /// Gets the case types for Size Type.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetCaseTypeBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> caTypeS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return caTypeS;

            CaseTypeForSizeTypeQuery caseTypeForSizeTypeQuery = new CaseTypeForSizeTypeQuery();
            caseTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            caseTypeForSizeTypeQuery.SizeType = sizeType;
            Item[] caTypes = Item.CreateItemsByIdName(caseTypeForSizeTypeQuery.Execute(), true);
            caTypeS.AddRange(caTypes);
            Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), caTypeS);
            return caTypeS;
        }

        /// <summary>
        /// Gets the Turn Direction Type by Size Type.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetTurnDirectionRightBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> turnDirList = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return turnDirList;

            TurnDirectionRightForSizeTypeQuery turnDirectionRightForSizeTypeQuery = new TurnDirectionRightForSizeTypeQuery();
            turnDirectionRightForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            turnDirectionRightForSizeTypeQuery.SizeType = sizeType;
            // The query returns boolean values, which are shown as the right-turning label for
            // true and the left-turning label for false; the list is not merged with a full list.
            Item[] turnDirs = Item.CreateItemsFromBool(turnDirectionRightForSizeTypeQuery.Execute(), true,
                Resources.Strings.STR_TURN_DIRECTION_RIGHT, Resources.Strings.STR_TURN_DIRECTION_LEFT);
            turnDirList.AddRange(turnDirs);
            return turnDirList;
        }

        /// <summary>
        /// Gets the Pin Types for Size Type.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetPinTypesBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> pinTypeS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return pinTypeS;

            PinTypeForSizeTypeQuery pinTypeForSizeTypeQuery = new PinTypeForSizeTypeQuery();
            pinTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            pinTypeForSizeTypeQuery.SizeType = sizeType;
            // True maps to the male (pin) label and false to the female (socket) label, and, as
            // with turn direction, no full list is merged in.
            Item[] pinTypes = Item.CreateItemsFromBool(pinTypeForSizeTypeQuery.Execute(), true,
                Resources.Strings.STR_MALE_CONNECTION_CASING, Resources.Strings.STR_FEMALE_CONNECTION_CASING);
            pinTypeS.AddRange(pinTypes);
            return pinTypeS;
        }

        /// <summary>
        /// Gets the list of case forms for a SizeType.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetCaseFormBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> caseFormS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return caseFormS;

            CaseShapeTypeForSizeTypeQuery caseShapeTypeForSizeTypeQuery = new CaseShapeTypeForSizeTypeQuery();
            caseShapeTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            caseShapeTypeForSizeTypeQuery.SizeType = sizeType;
            Item[] caseForms = Item.CreateItemsByIdName(caseShapeTypeForSizeTypeQuery.Execute(), true);
            caseFormS.AddRange(caseForms);
            // Case forms come from the case shape query, so the result is merged with all case
            // shape types.
            Item.MergeLists(CaseShapeType.ItemsAll(manufacturerPlugType), caseFormS);
            return caseFormS;
        }

        /// <summary>
        /// Gets the list of Material Types for a SizeType.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetMaterialTypeBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> matTypeS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return matTypeS;

            MaterialTypeForSizeTypeQuery materialTypeForSizeTypeQuery = new MaterialTypeForSizeTypeQuery();
            materialTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            materialTypeForSizeTypeQuery.SizeType = sizeType;
            Item[] materialTypes = Item.CreateItemsByIdName(materialTypeForSizeTypeQuery.Execute(), true);
            matTypeS.AddRange(materialTypes);
            Item.MergeLists(MaterialType.ItemsAll(manufacturerPlugType), matTypeS);
            return matTypeS;
        }

        /// <summary>
        /// Gets the Pin Attachment Types for a SizeType.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetPinAttachementTypeBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> pinAttachTypeS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return pinAttachTypeS;

            PinAttachementTypeForSizeTypeQuery pinAttachTypeForSizeTypeQuery = new PinAttachementTypeForSizeTypeQuery();
            pinAttachTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            pinAttachTypeForSizeTypeQuery.SizeType = sizeType;
            Item[] pinAttachTypes = Item.CreateItemsByIdName(pinAttachTypeForSizeTypeQuery.Execute(), true);
            pinAttachTypeS.AddRange(pinAttachTypes);
            Item.MergeLists(PinAttachementType.ItemsAll(manufacturerPlugType), pinAttachTypeS);
            return pinAttachTypeS;
        }

        /// <summary>
        /// Gets the list of mount types.
        /// </summary>
        /// <param name="sizeType"></param>
        /// <param name="manufacturerPlugType"></param>
        /// <returns></returns>
        public static List<Item> GetMountTypeBySizeType(SizeType sizeType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> mountTypeS = new List<Item>();
            if (sizeType.IdSizeType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return mountTypeS;

            MountTypeForSizeTypeQuery mountTypeForSizeTypeQuery = new MountTypeForSizeTypeQuery();
            mountTypeForSizeTypeQuery.ManufacturerPlugType = manufacturerPlugType;
            mountTypeForSizeTypeQuery.SizeType = sizeType;
            Item[] mountTypes = Item.CreateItemsByIdName(mountTypeForSizeTypeQuery.Execute(), true);
            mountTypeS.AddRange(mountTypes);
            Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), mountTypeS);
            return mountTypeS;
        }
        #endregion

        /// <summary>
        /// The key is the manufacturer plug type id; entries hold the lists returned by ItemsAll,
        /// so callers who change a returned list also change the cache.
        /// </summary>
        private static IDictionary<int, List<Item>> s_allItems = new Dictionary<int, List<Item>>();

    }
}
