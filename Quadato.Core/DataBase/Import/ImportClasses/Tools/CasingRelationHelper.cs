/*
 * Keeps one shared in-memory list that pairs casing records with an integer relation id and a
 * manufacturer plug type, so casings can later be looked up by those two keys. Callers add entries
 * with AddElement, query them with GetCasingForRelation and empty the list with ClearList. Entries
 * stay in the list across calls until ClearList runs.
 */
using System.Collections.Generic;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    public class CasingRelationHelper
    {
        private static CasingRelationHelper _instance = null;

        public static CasingRelationHelper Instance
        {
            get 
            {
                // The object is created on first access, and every later call returns that same
                // object, so all callers share one list.
                if (_instance == null) _instance = new CasingRelationHelper();   
                return _instance;
            }
        }
        
        private List<CasingRelationObject> _relationList = new List<CasingRelationObject>();

        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it affect later
        /// lookups.
        /// </summary>
        public List<CasingRelationObject> ListOfElements
        {
            get { return _relationList; }
        }

        private CasingRelationHelper()
        {

        }

        /// <summary>
        /// Duplicates are not checked, so adding the same triple twice makes that casing appear
        /// twice in lookup results.
        /// </summary>
        public void AddElement(int aId,Casing aCasingElement, ManufacturerPlugType aManufacturerPlugType)
        {
            CasingRelationObject lElement = new CasingRelationObject();
            lElement.CasingElement = aCasingElement;
            lElement.Relation = aId;
            lElement.ManufacturerPlugType = aManufacturerPlugType;
            _relationList.Add(lElement);
        }
        
        public void ClearList()
        {
            _relationList.Clear();
        }

        public List<Casing> GetCasingForRelation(int aRelation, ManufacturerPlugType aManufacturerPlugType)
        {
            List<Casing> lReturnCasingElements = new List<Casing>();
            foreach (CasingRelationObject lObj in _relationList)
            {
                // The plug type is matched by reference, not by value. Two distinct objects with
                // equal data do not match, while null matches null. If nothing matches, an empty
                // list is returned.
                if (lObj.Relation == aRelation && ReferenceEquals(aManufacturerPlugType, lObj.ManufacturerPlugType))
                lReturnCasingElements.Add(lObj.CasingElement);
            }
            return lReturnCasingElements;
        }

    }
}
