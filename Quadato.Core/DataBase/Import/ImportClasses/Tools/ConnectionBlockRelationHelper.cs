using System.Linq;
using System.Collections.Generic;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    /// <summary>
    /// Process-wide store of connection block relations, shared through Instance. Entries stay
    /// until ClearList is called.
    /// </summary>
    public class ConnectionBlockRelationHelper
    {
        /// <summary>
        /// Stored instance of singleton class
        /// </summary>
        private static ConnectionBlockRelationHelper _instance = null;

        /// <summary>
        /// Return instance of singleton object
        /// </summary>
        public static ConnectionBlockRelationHelper Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ConnectionBlockRelationHelper();
                return _instance;
            }
        }
                
        /// <summary>
        /// List of all ConnectionBlock objects with their castingId and kontaktId
        /// Standard means: Normal ConnectionBlock from this manufacturerPlugType
        /// Special means: Instancied ConnectionBlock from this manufacturerPlugType
        /// Pseudo means: Pseudo ConnectionBlock from this manufacturerPlugType
        /// </summary>
        private List<ConnectionBlockRelationObject> _relationList = new List<ConnectionBlockRelationObject>();

        /// <summary>
        /// Private, so every caller shares the single _relationList held by Instance.
        /// </summary>
        private ConnectionBlockRelationHelper()
        {
        }

        /// <summary>
        /// Add element to list
        /// </summary>
        /// <param name="aCasingId"></param>
        /// <param name="aKontaktId"></param>
        /// <param name="aConnectionBlockElement"></param>
        /// <param name="aManufacturerPlugType">Can be Standard, Special or Pseudo</param>
        public void AddElement(int aCasingId, int aKontaktId, ConnectionBlock aConnectionBlockElement, ManufacturerPlugType aManufacturerPlugType)
        {
            // No duplicate check. Adding the same casing, contact and block twice stores two
            // entries, and both are returned by the lookups.
            ConnectionBlockRelationObject relation = new ConnectionBlockRelationObject();
            relation.CasingId = aCasingId;
            relation.KontaktId = aKontaktId;
            relation.ConnectionBlock = aConnectionBlockElement;
            relation.ManufacturerPlugType = aManufacturerPlugType;
            _relationList.Add(relation);
        }

        /// <summary>
        /// Clear list
        /// </summary>
        public void ClearList()
        {
            _relationList.Clear();
        }

        /// <summary>
        /// Return list of ConnectionBlockRelationObject for given castingid
        /// </summary>
        /// <param name="aCasingRelationId"></param>
        /// <returns></returns>
        public List<ConnectionBlockRelationObject> GetConnectionBlockForCasing(int aCasingRelationId, ManufacturerPlugType aManufacturerPlugType)
        {
            // Returns a new list on every call, in insertion order, and empty when nothing
            // matches. The plug type must match as well, so a Standard entry never answers a
            // Special or Pseudo query.
            List<ConnectionBlockRelationObject> relationList = new List<ConnectionBlockRelationObject>();

            foreach (ConnectionBlockRelationObject relation in _relationList)
            {
                if ((relation.CasingId == aCasingRelationId) && (aManufacturerPlugType == relation.ManufacturerPlugType))
                    relationList.Add(relation);
            }

            return relationList;
        }

        /// <summary>
        /// Return list of ConnectionBlockRelationObject for given KontaktId
        /// </summary>
        /// <param name="aKontaktRelationId"></param>
        /// <returns></returns>
        public List<ConnectionBlockRelationObject> GetConnectionBlockForKontakt(int aKontaktRelationId, ManufacturerPlugType aManufacturerPlugType)
        {
            // Same rules as the casing lookup, keyed on KontaktId instead.
            List<ConnectionBlockRelationObject> relationList = new List<ConnectionBlockRelationObject>();

            foreach (ConnectionBlockRelationObject relation in _relationList)
            {
                if ((relation.KontaktId == aKontaktRelationId) && (aManufacturerPlugType == relation.ManufacturerPlugType))
                    relationList.Add(relation);
            }

            return relationList;
        }

        /// <summary>
        /// Return list of ConnectionBlocks for given kontaktId and given List of ConnectionBlockRelationObjects
        /// </summary>
        /// <param name="aKontaktRelationId"></param>
        /// <param name="aList"></param>
        /// <returns></returns>
        public List<ConnectionBlock> GetConnectionBlockForKontaktInList(int aKontaktRelationId, List<ConnectionBlockRelationObject> aList, ManufacturerPlugType aManufacturerPlugType)
        {
            // Filters the list passed in, not the stored one. This lets it narrow an earlier
            // result. Example: casing 5 yields entries for contacts 1 and 2; passing that result
            // with contact 2 returns only contact 2's blocks. A null aList throws.
            List<ConnectionBlock> connectionBlcokList = new List<ConnectionBlock>();

            foreach (ConnectionBlockRelationObject relation in aList)
            {
                if ((relation.KontaktId == aKontaktRelationId) && (aManufacturerPlugType == relation.ManufacturerPlugType))
                    connectionBlcokList.Add(relation.ConnectionBlock);
            }

            return connectionBlcokList;
        }

        /// <summary>
        /// Return list of ConnectionBlocks for given casingid and given List of ConnectionBlockRelationObjects
        /// </summary>
        /// <param name="aCasingRelationId"></param>
        /// <param name="aList"></param>
        /// <returns></returns>
        public List<ConnectionBlock> GetConnectionBlockForCasingInList(int aCasingRelationId, List<ConnectionBlockRelationObject> aList, ManufacturerPlugType aManufacturerPlugType)
        {
            // Counterpart of the contact filter, keyed on casing id. The plug type is checked
            // again even if aList was already filtered by it.
            List<ConnectionBlock> connectionBlcokList = new List<ConnectionBlock>();

            foreach (ConnectionBlockRelationObject relation in aList)
            {
                if ((relation.CasingId == aCasingRelationId) && (aManufacturerPlugType == relation.ManufacturerPlugType))
                    connectionBlcokList.Add(relation.ConnectionBlock);
            }

            return connectionBlcokList;
        }
    }
}
