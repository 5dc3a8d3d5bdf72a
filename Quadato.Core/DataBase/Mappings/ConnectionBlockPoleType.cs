/*
 * Maps the sx_connection_block_pole_type table, where each row ties a ConnectionBlock to a
 * PoleType together with a pole count, and offers static queries over it. Besides lookups by id
 * and by pole count, a family of Get…ByNumberOfPoles methods builds selectable Item lists for a
 * pole count type and a manufacturer plug type. Each of these returns an empty list when either
 * argument has id 0; otherwise it runs the matching HQL query and turns the result into Items.
 * Most then hand the list to Item.MergeLists together with all items of that kind for the
 * manufacturer, while the turn-direction and pin-type lists are built from boolean results with
 * two label strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Castle.ActiveRecord;
using Quadato.Core.Api;
using NHibernate.Criterion;
using Quadato.Core.DataBase;
using QPin.Common;
using Quadato.Core.Resources;
using Quadato.Hql.Api;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// ConnectionBlockPoleType
    /// </summary>
    [ActiveRecord("[sx_connection_block_pole_type]", Lazy = true)]
    [Serializable]
    public class ConnectionBlockPoleType : CopyableActiveRecord<ConnectionBlockPoleType>
    {
        /// <summary>
        /// ID.
        /// </summary>
        int _idConnectionBlockPoleType;

        /// <summary>
        /// Polzahl.
        /// </summary>
        PoleType _poleType;

        /// <summary>
        /// Steckerbasis.
        /// </summary>
        ConnectionBlock _connectionBlock;

        /// <summary>
        /// Polanzahl
        /// </summary>
        int _poleCount;

        /// <summary>
        /// The importer creates rows through this constructor with an object initializer and then
        /// calls Create.
        /// </summary>
        public ConnectionBlockPoleType()
        { }
        /// <summary>
        /// ConnectionBlockPoleType
        /// </summary>
        public ConnectionBlockPoleType(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// ID

        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, "id_connection_block_pole_type")]
        public virtual int IdConnectionBlockPoleType
        {
            // The key is Native, so the database assigns it on Create; it stays 0 on a new object
            // until then. Members are virtual because the class is mapped with Lazy = true and
            // loaded through proxies.
            get { return _idConnectionBlockPoleType; }
            set { _idConnectionBlockPoleType = value; }
        }

        /// <summary>
        /// Polanzahl
        /// </summary>
        [Property("pole_count", NotNull = true)]
        public virtual int PoleCount
        {
            // Mapped not-null; the importer copies it from the sheet's pole count for each pole
            // type of a block.
            get { return _poleCount; }
            set { _poleCount = value; }
        }

        /// <summary>
        /// Polzahl.
        /// </summary>
        [BelongsTo("id_pole_type", NotNull = true)]
        public virtual PoleType PoleType
        {
            // Both this and ConnectionBlock are mapped not-null, so both must be set before
            // Create.
            get { return _poleType; }
            set { _poleType = value; }
        }
        /// <summary>
        /// Steckerbasis.
        /// </summary>
        [BelongsTo("id_connection_block", NotNull = true)]
        public virtual ConnectionBlock ConnectionBlock
        {
            get { return _connectionBlock; }
            set { _connectionBlock = value; }
        }


        /// <summary>
        /// Gibt alle Objekte zurück.
        /// </summary>
        /// <returns>Array mit allen Objekten.</returns>
        public static ConnectionBlockPoleType[] FindAll()
        {
            // Loads every row of the table at once; FindPoleCount builds on this.
            return (ConnectionBlockPoleType[])FindAll(typeof(ConnectionBlockPoleType));
        }

        /// <summary>
        /// Gibt das Objekt anhand der id zurück.
        /// </summary>
        /// <returns>Das gefundene Objekt.</returns>
        public static ConnectionBlockPoleType Find(int id)
        {
            return (ConnectionBlockPoleType)FindByPrimaryKey(typeof(ConnectionBlockPoleType), id);
        }

        /// <summary>
        /// Sucht das erste Objekt mit einem Polzahl.
        /// </summary>
        /// <param name="aValue">Polanzahl, nach der gesucht werden soll</param>
        /// <returns>ConnectionBlockPoleType. Wenn nichts gefunden wurde null.</returns>
        public static ConnectionBlockPoleType FindPoleCount(int aValue)
        {
            // Scans all rows in memory instead of querying by pole count, so its cost grows with
            // the table. The first row in FindAll order with an equal PoleCount wins, and null
            // means no row matched.
            ConnectionBlockPoleType[] all = ConnectionBlockPoleType.FindAll();
            foreach (ConnectionBlockPoleType cb in all)
            {
                if (cb.PoleCount == aValue)
                    return cb;
            }
            return null;
        }
        /// <summary>
        /// Gibt alle Aderdurchmesser zurück, die für eine bestimmt Polanzahl möglich sind.
        /// </summary>
        /// <param name="poleCountType">Polanzahl</param>
        /// <param name="manufacturerPlugType">Hersteller</param>
        /// <returns>Aderdurchmesser für den gesuchten Steckertyp</returns>
        public static List<Item> GetSizeTypeByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            // An id of 0, as on an object never saved, returns the empty list without running a
            // query; a null argument throws NullReferenceException here.
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.SizeTypeForNumberOfPolesQuery query = new HqlQueries.SizeTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromSizeType = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromSizeType);
            // items is the second argument and is the list returned, so any change MergeLists
            // makes to it shows in the result; the call's return value is not used.
            Item.MergeLists(SizeType.ItemsAll(manufacturerPlugType), items);
            return items;
        }

        /// <summary>
        /// Same steps as GetSizeTypeByNumberOfPoles, with the coding type query and
        /// CodingType.ItemsAll.
        /// </summary>
        public static List<Item> GetCodingTypeByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.CodingTypeForNumberOfPolesQuery query = new HqlQueries.CodingTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromCodingTypes = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromCodingTypes);
            Item.MergeLists(CodingType.ItemsAll(manufacturerPlugType), items);
            return items;
        }

        /// <summary>
        /// Same steps again, for case types, merged with CaseType.ItemsAll.
        /// </summary>
        public static List<Item> GetCaseTypeByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.CaseTypeForNumberOfPolesQuery query = new HqlQueries.CaseTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromCaseTypes = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromCaseTypes);
            Item.MergeLists(CaseType.ItemsAll(manufacturerPlugType), items);
            return items;
        }
        public static List<Item> GetTurnDirectionRightByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.TurnDirectionRightForNumberOfPolesQuery query = new HqlQueries.TurnDirectionRightForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // The query yields booleans, mapped to the right and left turn labels. No MergeLists
            // step follows, so the list holds only the items built from the query result.
            Item[] itemsFromTurnDirections = Item.CreateItemsFromBool(query.Execute(),true, Strings.STR_TURN_DIRECTION_RIGHT, Strings.STR_TURN_DIRECTION_LEFT);
            items.AddRange(itemsFromTurnDirections);
            return items;
        }

        public static List<Item> GetPinTypesByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.PinTypeForNumberOfPolesQuery query = new HqlQueries.PinTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            // Booleans map to the male and female connection-casing labels; like turn direction,
            // this list is not merged with a full list.
            Item[] itemsFromPinTypes = Item.CreateItemsFromBool(query.Execute(), true, Strings.STR_MALE_CONNECTION_CASING, Strings.STR_FEMALE_CONNECTION_CASING);
            items.AddRange(itemsFromPinTypes);
            return items;
        }

        /// <summary>
        /// Same steps as the size type list, for case shapes, merged with CaseShapeType.ItemsAll.
        /// </summary>
        public static List<Item> GetCaseFormByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.CaseShapeTypeForNumberOfPolesQuery query = new HqlQueries.CaseShapeTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromCaseShapeTypes = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromCaseShapeTypes);
            Item.MergeLists(CaseShapeType.ItemsAll(manufacturerPlugType), items);
            return items;
        }

        /// <summary>
        /// Same steps for material types, merged with MaterialType.ItemsAll for the manufacturer.
        /// </summary>
        public static List<Item> GetMaterialTypeByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.MaterialTypeForNumberOfPolesQuery query = new HqlQueries.MaterialTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromMaterialTypes = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromMaterialTypes);
            Item.MergeLists(MaterialType.ItemsAll(manufacturerPlugType), items);
            return items;
        }

        /// <summary>
        /// Same steps for pin attachment types, merged with PinAttachementType.ItemsAll.
        /// </summary>
        public static List<Item> GetPinAttachementTypeByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.PinAttachementTypeForNumberOfPolesQuery query = new HqlQueries.PinAttachementTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromPinAttachementTypes = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromPinAttachementTypes);
            Item.MergeLists(PinAttachementType.ItemsAll(manufacturerPlugType), items);
            return items;

        }

        /// <summary>
        /// Same steps for mount types, merged with MountType.ItemsAll.
        /// </summary>
        public static List<Item> GetMountTypeByNumberOfPoles(PoleCountType poleCountType, ManufacturerPlugType manufacturerPlugType)
        {
            List<Item> items = new List<Item>();
            if (poleCountType.IdPoleCountType == 0 || manufacturerPlugType.IdManufacturerPlugType == 0)
                return items;
            HqlQueries.MountTypeForNumberOfPolesQuery query = new HqlQueries.MountTypeForNumberOfPolesQuery();
            query.PoleCountType = poleCountType;
            query.ManufacturerPlugType = manufacturerPlugType;
            Item[] itemsFromMountTypes = Item.CreateItemsByIdName(query.Execute(), true);
            items.AddRange(itemsFromMountTypes);
            Item.MergeLists(MountType.ItemsAll(manufacturerPlugType), items);
            return items;
        }
    }
}
