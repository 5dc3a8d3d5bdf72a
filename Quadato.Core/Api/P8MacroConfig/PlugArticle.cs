/*
 * Models a plug article whose article number is kept prefixed with a short manufacturer code.
 * Setting ArticleNumber or Manufacturer reruns the prefix step, so either order of assignment ends
 * with a prefixed number once both are non-empty. The short code comes from a fixed table of
 * manufacturer names, with "UNK" for any other name. The type and the four text fields are plain
 * stored values.
 */
using System;

namespace Quadato.Core.Api.P8MacroConfig
{
    public class PlugArticle
    {
        private string _articleNumber;
        private PlugArticleType _type;
        private string _manufacturer;
        /// <summary>
        /// The four text fields start with placeholder wording and keep it until a setter replaces
        /// it.
        /// </summary>
        private string _productSubgroup = "product subgroup";
        private string _typeNuber = "type number";
        private string _designation = "designation";
        private string _description = "description";

        public PlugArticle()
        {
        }

        public PlugArticle(string manufacturer, string articleNumber, PlugArticleType articleType)
        {
            _manufacturer = manufacturer;
            // Prefixed as the setters do: ("Harting", "HAR.7") stays "HAR.7".
            ArticleNumber = articleNumber;
            _type = articleType;
        }

        public string ArticleNumber
        {
            get { return _articleNumber; }
            set { _articleNumber = value; safeUpdateArticleNumber();}
        }

        /// <summary>
        /// Prefixes the stored number in place, for example ("Ilme", "12") becomes "ILME.12".
        /// </summary>
        private void safeUpdateArticleNumber()
        {
            // Waits until both values are known, so setting only one of them leaves the number as
            // given.
            if (string.IsNullOrEmpty(_manufacturer) || string.IsNullOrEmpty(_articleNumber)) return;
            // Stops a second prefix when the number already starts with the code, so "HAR.7" under
            // Harting stays unchanged.
            if (_articleNumber.StartsWith(getManufacturerShortName(_manufacturer))) return;
            _articleNumber = getArticleWithManufacturerPrefix(_manufacturer, _articleNumber);
        }

        public PlugArticleType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; safeUpdateArticleNumber(); }
        }

        public string ProductSubgroup
        {
            get { return _productSubgroup; }
            set { _productSubgroup = value; }
        }

        public string TypeNumber
        {
            get { return _typeNuber; }
            set { _typeNuber = value; }
        }

        public string Designation
        {
            get { return _designation; }
            set { _designation = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Always derived from Manufacturer; assigning has no effect.
        /// </summary>
        public string ManufacturerShortName
        {
            get { return getManufacturerShortName(_manufacturer); }
            set { }
        }

        private static string getArticleWithManufacturerPrefix(string manufacturer, string articleNumber)
        {
            return getManufacturerShortName(manufacturer) + "." + articleNumber;
        }

        /// <summary>
        /// Matches exact, case-sensitive names; a null or unlisted name, such as "harting", falls
        /// through to "UNK".
        /// </summary>
        private static string getManufacturerShortName(string manufacturer)
        {
            switch (manufacturer)
            {
                case "FCT":
                    return "FCT";
                case "Phoenix Contact":
                    return "PXC";
                case "Harting":
                    return "HAR";
                case "Htp":
                    return "HTP";
                case "Ilme":
                    return "ILME";
                case "Daldelio":
                    return "INC";
            }
            return "UNK";
        }
    }
}
