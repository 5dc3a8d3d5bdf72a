/*
 * Maps each row of the sd_pin table to a Pin through Castle ActiveRecord and adds static lookups
 * over it. The finders pass criteria to ActiveRecord's FindAll or primary-key lookup and cast the
 * result back to Pin. Most Get...ByPin methods follow one shape. They return an empty list for
 * manufacturer plug type id 0. Otherwise they run an HQL query object filtered by the pin's
 * male/female flag and the plug type, turn the rows into Item objects, and pass them to
 * Item.MergeLists with that attribute's full list for the plug type. ItemsAll keeps a
 * per-plug-type cache in a static dictionary shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Castle.ActiveRecord;
using NHibernate.Expression;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Pin.
    /// </summary>
    [ActiveRecord("[sd_pin]", Lazy = true), Serializable]
    public class Pin : CopyableActiveRecord
    {
        #region INNER FIELDS

        /// <summary>
        /// Backs IdPin; with PrimaryKeyType.Native the database generates the value when a new pin
        /// is first saved.
        /// </summary>
        private int _idPin;
        /// <summary>
        /// Required reference: the BelongsTo mapping on ManufacturerPlugType sets NotNull, so a pin
        /// cannot be saved without one, and it is the filter in FindAllFromManufacturer.
        /// </summary>
        private ManufacturerPlugType _manufacturerPlugType;
        private WireAttachementType _wireAttachementType;
        private PinShapeType _pinShapeType;
        /// <summary>
        /// Optional picture reference; IsObject leaves it out of its comparison, so two pins that
        /// differ only by picture count as the same.
        /// </summary>
        private FileName _pictureFileName;
        /// <summary>
        /// Also left out of the IsObject comparison, unlike the wire attachment and shape type
        /// references.
        /// </summary>
        private MaterialTypePin _materialTypePin;
        /// <summary>
        /// Thickness and the two wire limits are NOT NULL doubles that IsObject compares with exact
        /// equality, so values differing only by rounding make two pins count as different.
        /// </summary>
        private double _thickness;
        private double _maxWireThickness;
        private double _minWireThickness;
        private string _articleNumber;
        private string _materialNumber;
        private bool _isMaleConnectionPin;
        /// <summary>
        /// The only string column here without NotNull or Length; it is not part of the IsObject
        /// comparison either.
        /// </summary>
        private string _sizeTypeName;

        #endregion INNER FIELDS

        #region CONSTS

        /// <summary>
        /// Per-plug-type cache for ItemsAll, keyed by IdManufacturerPlugType. It is static, so it
        /// outlives every Pin instance and is shared by all callers. Nothing in this class removes
        /// entries, so database changes made after the first load of a plug type do not appear in
        /// it.
        /// </summary>
        static private IDictionary<int, List<Quadato.Core.Api.Item>> s_allItems =
          new Dictionary<int, List<Quadato.Core.Api.Item>>();

        #endregion CONSTS

        #region CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Pin() { }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">SerializationInfo.</param>
        /// <param name="context">StreamingContext.</param>
		public Pin(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        /// <summary>
        /// Manufacturer Plug type.
        /// </summary>
        [BelongsTo("id_manufacturer_plug_type", NotNull = true)]
        public virtual ManufacturerPlugType ManufacturerPlugType
        {
            // The properties are virtual because Lazy = true makes NHibernate use proxy subclasses
            // that override them to load the row on first access.
            get { return _manufacturerPlugType; }
            set { _manufacturerPlugType = value; }
        }

        /// <summary>
        /// Wire attachement type.
        /// </summary>
        [BelongsTo("id_wire_attachement_type", NotNull = false)]
        public virtual WireAttachementType WireAttachementType
        {
            // A shared lookup row: deleting this pin leaves the WireAttachementType row in place.
            get { return _wireAttachementType; }
            set { _wireAttachementType = value; }
        }

        /// <summary>
        /// Pin shape type.
        /// </summary>
        [BelongsTo("id_pin_shape_type", NotNull = false)]
        public virtual PinShapeType PinShapeType
        {
            // A shared lookup row: deleting this pin leaves the PinShapeType row in place.
            get { return _pinShapeType; }
            set { _pinShapeType = value; }
        }

        /// <summary>
        /// Picture file name.
        /// </summary>
        [BelongsTo("id_picture_file_name", NotNull = false)]
        public virtual FileName PictureFileName
        {
            // A null here is allowed by the mapping, since NotNull is false on
            // id_picture_file_name.
            get { return _pictureFileName; }
            set { _pictureFileName = value; }
        }

        /// <summary>
        /// Material type pin.
        /// </summary>
        [BelongsTo("id_material_type_pin", NotNull = false)]
        public virtual MaterialTypePin MaterialTypePin
        {
            // A shared lookup row: deleting this pin leaves the MaterialTypePin row in place.
            get { return _materialTypePin; }
            set { _materialTypePin = value; }
        }

        /// <summary>
        /// Id pin.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, Column = "id_pin")]
        public virtual int IdPin
        {
            // On a newly constructed Pin this is 0 until saving assigns the generated key.
            get { return _idPin; }
            set { _idPin = value; }
        }

        /// <summary>
        /// Thickness.
        /// </summary>
        [Property("thickness", NotNull = true)]
        public virtual double Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        /// <summary>
        /// Is male connection pin?
        /// True if this pin is male connection, false if female.
        /// </summary>
        [Property("is_male_connection_pin", NotNull = true)]
        public virtual bool IsMaleConnectionPin
        {
            // This flag is the only pin field the Get...ByPin methods read; it becomes
            // IsMaleConnection on each query object.
            get { return _isMaleConnectionPin; }
            set { _isMaleConnectionPin = value; }
        }

        /// <summary>
        /// Max wire thickness.
        /// </summary>
        [Property("max_wire_thickness", NotNull = true)]
        public virtual double MaxWireThickness
        {
            get { return _maxWireThickness; }
            set { _maxWireThickness = value; }
        }

        /// <summary>
        /// Min wire thickness.
        /// </summary>
        [Property("min_wire_thickness", NotNull = true)]
        public virtual double MinWireThickness
        {
            get { return _minWireThickness; }
            set { _minWireThickness = value; }
        }

        /// <summary>
        /// Article number.
        /// </summary>
        [Property("article_number", NotNull = true, Length = 50)]
        public virtual string ArticleNumber
        {
            // Article and material number together are what Find(string, string) looks up; both
            // columns are NOT NULL and limited to 50 characters.
            get { return _articleNumber; }
            set { _articleNumber = value; }
        }
        
        /// <summary>
        /// Material number.
        /// </summary>
        [Property("material_number", NotNull = true, Length = 50)]
        public virtual string MaterialNumber
        {
            get { return _materialNumber; }
            set { _materialNumber = value; }
        }

        /// <summary>
        /// Size type name.
        /// </summary>
        [Property("size_type_name", NotNull = false)]
        public virtual string SizeTypeName
        {
            get { return _sizeTypeName; }
            set { _sizeTypeName = value; }
        }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Returns all Pins from DB.
        /// </summary>
        /// <returns></returns>
        static public Pin[] FindAll()
        {
            // The non-generic FindAll returns an Array, which is cast to Pin[] here; no filter or
            // ordering is applied, so every row is loaded.
            return (Pin[])FindAll(typeof(Pin));
        }

        /// <summary>
        /// Returns all Pins for manufacturer from DB.
        /// </summary>
        /// <param name="aManufacturer"></param>
        /// <returns></returns>
        static public Pin[] FindAllFromManufacturer(
            ManufacturerPlugType aManufacturer)
        {
            // Matches on the mapped property name rather than the column, so the criterion
            // compares against the associated ManufacturerPlugType entity.
            ICriterion[] conditions = new ICriterion[] {
                new EqExpression("ManufacturerPlugType", aManufacturer)};

            return (Pin[])FindAll(typeof(Pin), conditions);
        }

        /// <summary>
        /// Finds Pin by articleNumber and materialNumber in database.
        /// </summary>
        /// <param name="aArtNumber"></param>
        /// <param name="aMatNumber"></param>
        /// <returns></returns>
        static public Pin Find(string aMatNumber, string aArtNumber)
        {
            // The parameters come material number first and article number second, in the reverse
            // order of the criteria built here. Swapping them at a call site gives a silent miss
            // rather than an error.
            ICriterion[] conditions = new ICriterion[] {
                Expression.Eq("ArticleNumber", aArtNumber),
                Expression.Eq("MaterialNumber", aMatNumber)};

            // Both criteria must hold, so a pin matching only one of the two numbers is not
            // returned.
            Pin[] rets = (Pin[])FindAll(typeof(Pin), conditions);

            // No ordering is requested, so if several pins share both numbers, the database
            // decides which one comes back first; no match gives null.
            if (rets.Length > 0)
                return rets[0];
            else
                return null;
        }

        /// <summary>
        /// Finds Pin by id in database.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        static public Pin Find(int id)
        {
            return (Pin)FindByPrimaryKey(typeof(Pin), id);
        }

        /// <summary>
        /// Decide if some Pin object is allowed in database.
        /// </summary>
        /// <param name="aPin"></param>
        /// <returns></returns>
        static public bool IsObject(Pin aPin) {
            // Loads every pin row on each call and scans them in memory, so the cost grows with
            // the size of the table.
            Pin[] iPins = Pin.FindAll();

            foreach (Pin iPin in iPins) {
                // A match needs all nine listed fields to be equal. IdPin, PictureFileName,
                // MaterialTypePin and SizeTypeName are ignored, and the doubles compare exactly.
                // Example: an existing pin with Thickness 0.6 and a candidate with 0.6000001 that
                // is otherwise identical do not match.
                if (
                    iPin.ArticleNumber == aPin.ArticleNumber &&
                    iPin.IsMaleConnectionPin == aPin.IsMaleConnectionPin &&
                    iPin.ManufacturerPlugType == aPin.ManufacturerPlugType &&
                    iPin.MaterialNumber == aPin.MaterialNumber &&
                    iPin.MaxWireThickness == aPin.MaxWireThickness &&
                    iPin.MinWireThickness == aPin.MinWireThickness &&
                    iPin.PinShapeType == aPin.PinShapeType &&
                    iPin.Thickness == aPin.Thickness &&
                    iPin.WireAttachementType == aPin.WireAttachementType
                    ) {
                    return true;
                }
            }

            // This is also the result when the table is empty; aPin is only dereferenced inside
            // the loop, so a null argument then returns false without error.
            return false;
        }

        /// <summary>
        /// Gets all possible sizetypes by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetSizeTypeByPin(
        Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // A plug type id of 0 returns an empty list before any query runs; a null
            // manufacturerPlugType throws here instead.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            // The query object takes its filter through properties that must be set before
            // Execute: here the pin's male/female flag and the plug type.
            HqlQueries.SizeTypeForPinQuery lQuery =
                new HqlQueries.SizeTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            // The second argument true is passed the same way in every Get...ByPin method that
            // converts id/name rows.
            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            // Gives MergeLists the plug type's complete size type list together with the query
            // result list; MergeLists decides what the returned list finally holds.
            Quadato.Core.Api.Item.MergeLists(SizeType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible codingtypes by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetCodingTypeByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same guard, query and merge sequence as GetSizeTypeByPin; only the query class and
            // the full list (CodingType) differ.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.CodingTypeForPinQuery lQuery =
                new HqlQueries.CodingTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(
                lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(CodingType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible number of poles by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetNumberOfPolesTypeByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same sequence again; the full list here comes from
            // PoleCountType.ItemsPoleCountTypeAll rather than an ItemsAll method.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.NumberOfPolesForPinQuery lQuery =
                new HqlQueries.NumberOfPolesForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(
                lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(PoleCountType.ItemsPoleCountTypeAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible casetypes by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetCaseTypeByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same sequence for case types, merged against CaseType.ItemsAll for the plug type.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.CaseTypeForPinQuery lQuery =
                new HqlQueries.CaseTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(
                lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible turn directions by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetTurnDirectionRightByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.TurnDirectionRightForPinQuery lQuery =
                new HqlQueries.TurnDirectionRightForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            // The rows are booleans rather than id/name pairs, so CreateItemsFromBool labels them
            // with the right and left turn-direction resource strings.
            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsFromBool(
                lQuery.Execute(), true, Resources.Strings.STR_TURN_DIRECTION_RIGHT,
                Resources.Strings.STR_TURN_DIRECTION_LEFT);

            lVoborka.AddRange(lItems);
            // The full list for merging comes from ConnectionBlock.GetTurnDirectionRightsAll for
            // the same plug type.
            Quadato.Core.Api.Item.MergeLists(ConnectionBlock.GetTurnDirectionRightsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }
        
        /// <summary>
        /// Gets all possible values for this object type.
        /// </summary>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> ItemsAll(ManufacturerPlugType manufacturerPlugType) {
            List<Quadato.Core.Api.Item> items = null;

            // Looks up by id only, so two ManufacturerPlugType objects with the same id share one
            // cache entry; id 0 is cached like any other id.
            if (s_allItems.ContainsKey(manufacturerPlugType.IdManufacturerPlugType))
                items = s_allItems[manufacturerPlugType.IdManufacturerPlugType];

            // On a miss PinAllQuery runs once for the plug type, and later calls with the same id
            // skip the database.
            if (items == null) {
                items =
                    new List<Quadato.Core.Api.Item>();

                HqlQueries.PinAllQuery pinAllQuery =
                    new HqlQueries.PinAllQuery();
                pinAllQuery.ManufacturerPlugType = manufacturerPlugType;

                items.AddRange(Quadato.Core.Api.Item.CreateItemsByIdName(
                    pinAllQuery.Execute(), true));

                // Stores the same list object that is returned, so a caller that adds or removes
                // items changes what every later call sees.
                s_allItems[manufacturerPlugType.IdManufacturerPlugType] = items;
            }

            return items;
        }

        /// <summary>
        /// Gets all possible case shapes by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetCaseFormByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same guard and merge sequence, with case shape types and CaseShapeType.ItemsAll.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.CaseShapeTypeForPinQuery lQuery =
                new HqlQueries.CaseShapeTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(CaseShapeType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible values of pin type (male or female connection) for this object type.
        /// </summary>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetPinTypesAll(ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> items =
                new List<Quadato.Core.Api.Item>();

            // Unlike the Get...ByPin methods, this has no id 0 guard, no cache and no merge: the
            // query runs on every call and only its converted result is returned.
            HqlQueries.PinTypeAllQuery pinAllQuery =
                new HqlQueries.PinTypeAllQuery();
            pinAllQuery.ManufacturerPlugType = manufacturerPlugType;

            // The male and female casing resource strings are passed in that order as labels for
            // the boolean values.
            items.AddRange(Quadato.Core.Api.Item.CreateItemsFromBool(
                pinAllQuery.Execute(), true,
                Resources.Strings.STR_MALE_CONNECTION_CASING,
                Resources.Strings.STR_FEMALE_CONNECTION_CASING));

            return items;
        }

        /// <summary>
        /// Gets all possible material types by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetMaterialTypeByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same guard and merge sequence; only the query class and the full list source
            // (MaterialType) differ.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.MaterialTypeForPinQuery lQuery =
                new HqlQueries.MaterialTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(MaterialType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible pin attachement types by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetPinAttachementTypeByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same sequence for pin attachment types, merged against PinAttachementType.ItemsAll.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.PinAttachementTypeForPinQuery lQuery =
                new HqlQueries.PinAttachementTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(
                lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(PinAttachementType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }

        /// <summary>
        /// Gets all possible mount types by pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        static public List<Quadato.Core.Api.Item> GetMountTypeByPin(
            Pin pin, ManufacturerPlugType manufacturerPlugType)
        {
            List<Quadato.Core.Api.Item> lVoborka =
                new List<Quadato.Core.Api.Item>();

            // Same sequence for mount types, merged against MountType.ItemsAll.
            if (manufacturerPlugType.IdManufacturerPlugType == 0) {
                return lVoborka;
            }

            HqlQueries.MountTypeForPinQuery lQuery =
                new HqlQueries.MountTypeForPinQuery();
            lQuery.IsMaleConnection = pin.IsMaleConnectionPin;
            lQuery.ManufacturerPlugType = manufacturerPlugType;

            Quadato.Core.Api.Item[] lItems = Quadato.Core.Api.Item.CreateItemsByIdName(
                lQuery.Execute(), true);

            lVoborka.AddRange(lItems);
            Quadato.Core.Api.Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), lVoborka);

            return lVoborka;
        }
        #endregion METHODS
    }
}
