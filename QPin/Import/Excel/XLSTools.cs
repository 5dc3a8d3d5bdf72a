using System.Globalization;

namespace QPin.Import.Excel
{
    /// <summary>
    /// Reads numbers from workbook text, a decimal comma counting as a point.
    /// </summary>
    public static class XLSTools
    {
        /// <summary>The number in the text, or aDefault when the text is no number.</summary>
        public static float ParseToFloat(string aText, float aDefault)
        {
            return (float)ParseToDouble(aText, aDefault);
        }

        public static double ParseToDouble(string aText, double aDefault)
        {
            double value;
            if (aText != null && double.TryParse(aText.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return aDefault;
        }

        /// <summary>The whole number in the text ("4" or "4.0"), or aDefault when the text is no whole number.</summary>
        public static int ParseToInt(string aText, int aDefault)
        {
            double value = ParseToDouble(aText, double.NaN);
            if (double.IsNaN(value) || value != System.Math.Floor(value))
                return aDefault;
            return (int)value;
        }
    }
}
