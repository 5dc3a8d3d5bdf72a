/*
 * OpenPinType turns an integer pin type code built from bit flags into a German display name.
 * Element holds one article line: material and article numbers, two descriptions, a group code, a
 * quantity and an article type. An Element can be filled directly, from a plug article whose texts
 * are looked up in the price data (optionally through a cache), or from a cable article. String
 * fields start empty, so constructors that skip a field leave it empty rather than null.
 */
using System;
using QPin.Import.Excel;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;
using Quadato.Core.DataBase;
using QPin.Import.Plug;
using QPin.Import.Normalize.Types;

namespace Quadato.Core.Api.Worksheet
{
    public static class OpenPinType {
        /// <summary>
        /// Kind values 0 to 4 fill the low bits and stay below 8, so they never overlap
        /// MASK_ISOLATED.
        /// </summary>
        private const int RING_LUG = 0;
        private const int FORKED_LUG = 1;
        private const int FERRULE = 2;
        private const int FLAT_PIN_BUSHING = 3;
        private const int FLAT_PIN = 4;
        /// <summary>
        /// 65536 is bit 16.
        /// </summary>
        private const int MASK_SHIELDBRIDGE = 65536;
        private const int MASK_ISOLATED = 1 << 3;
        /// <summary>
        /// Every named code has bit 28 set; a code without it yields an empty name.
        /// </summary>
        private const int MASK_DEFINED = 1 << 28;

        /// <summary>
        /// Only the exact combinations listed match, so any extra bit or a missing MASK_DEFINED
        /// returns an empty string. Example: isolated forked lug is 268435456 | 1 | 8 = 268435465.
        /// Ring lug is kind 0, so its codes are just MASK_DEFINED, with or without MASK_ISOLATED.
        /// The two flat pin kinds are named only in their isolated form.
        /// </summary>
        public static string GetName(int type) {
            switch (type) {
                case MASK_DEFINED:                                              return "Nicht isolierter Ringkabelschuh";
                case MASK_DEFINED | MASK_ISOLATED:                              return "Isolierter Ringkabelschuh";

                case MASK_DEFINED | FORKED_LUG:                                 return "Nicht isolierter Gabelkabelschuh";
                case MASK_DEFINED | FORKED_LUG | MASK_ISOLATED:                 return "Isolierter Gabelkabelschuh";

                case MASK_DEFINED | FERRULE:                                    return "Nicht isolierte Hülse";
                case MASK_DEFINED | FERRULE | MASK_ISOLATED:                    return "Isolierte Hülse";

                case MASK_DEFINED | FLAT_PIN_BUSHING | MASK_ISOLATED:           return "Flachsteckhülse";
                case MASK_DEFINED | FLAT_PIN | MASK_ISOLATED:                   return "Steckfahne";

                case MASK_DEFINED | MASK_SHIELDBRIDGE:                          return "Innen- /Paarschirm auf Gesamtschirm legen";
            }

            return "";
        }

        /// <summary>
        /// True only for the exact value 268435456 | 65536 = 268500992; the shield bridge bit
        /// combined with any other bit gives false.
        /// </summary>
        public static bool IsAssignmetToSh0(int pinType) {
            return pinType == (MASK_DEFINED | MASK_SHIELDBRIDGE);
        }
    }

    [Serializable]
    public class Element
    {
        private int _quantity;
        private string _matNumber = "";
        private string _artNumber = "";
        private string _desc1 = "";
        private string _desc2 = "";
        private string _groupCode = "";
        private string _articleType = "";

        public Element(string matNumber, string artNumber, string desc1, string desc2, string groupCode, int quantity, string articleType)
        {
            MatNumber = matNumber;
            ArtNumber = artNumber;
            Desc1 = desc1;
            Desc2 = desc2;
            GroupCode = groupCode;
            Quantity = quantity;
            ArticleType = articleType;
        }

        /// <summary>
        /// The numbers and texts come from the matched price record, not from aArticle; without a
        /// cache the lookup goes straight to ArticlePrice.Find. If nothing matches, the five string
        /// fields stay empty, while Quantity and ArticleType are still set from the arguments.
        /// </summary>
        public Element(PlugArticleInfo aArticle, string articleType, ArticlePricePropertiesCache cache)
        {
            IArticlePriceProperties articlePrice;

            if (cache == null)
            {
                articlePrice = ArticlePrice.Find(aArticle.ArticleNumber, aArticle.MaterialNumber);
            }
            else
            {
                articlePrice = cache.FindArticle(aArticle.ArticleNumber, aArticle.MaterialNumber);
            }

            if (articlePrice != null)
            {
                MatNumber = articlePrice.MaterialNumber;
                ArtNumber = articlePrice.ArticleNumber;
                Desc1 = articlePrice.Description1;
                Desc2 = articlePrice.Description2;
                GroupCode = articlePrice.ArticleCode;
            }

            Quantity = aArticle.UnitCount;
            ArticleType = articleType;
        }

        /// <summary>
        /// The cable's article number is stored in Desc1, not ArtNumber. The group code is fixed to
        /// "C7" and Quantity to QuantityTypes.Single, and the other strings stay empty.
        /// </summary>
        public Element(CableInfo aArticle)
        {
            Desc1 = aArticle.ArticleNumber;
            GroupCode = "C7";
            Quantity = QuantityTypes.Single;
        }

        public Element() { }

        public string MatNumber
        {
            get { return _matNumber; }
            set { _matNumber = value; }
        }
        public string ArtNumber
        {
            get { return _artNumber; }
            set { _artNumber = value; }
        }
        public string Desc1
        {
            get { return _desc1; }
            set { _desc1 = value; }
        }
        public string Desc2
        {
            get { return _desc2; }
            set { _desc2 = value; }
        }
        public string GroupCode
        {
            get { return _groupCode; }
            set { _groupCode = value; }
        }
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public string ArticleType
        {
            get { return _articleType; }
            set { _articleType = value; }
        }
    }
}
