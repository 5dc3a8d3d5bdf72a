using QPin.Import.Excel;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses
{
    /// <summary>
    /// Lookups that the workbook processors share.
    /// </summary>
    public static class ImportTools
    {
        /// <summary>
        /// The hole size type of a casing's cable entry from its smallest and largest cable
        /// diameter (mm, as text), found or created; text that is no number makes both 0.
        /// </summary>
        public static HoleSizeType NormalizeCasingHole(string aMinHole, string aMaxHole)
        {
            return HoleSizeTypeHelper.TryToCreate(aMinHole, aMaxHole);
        }

        /// <summary>
        /// As above, but a bound that is empty or no number takes aSize (the casing's size).
        /// </summary>
        public static HoleSizeType NormalizeCasingHole(string aMinHole, string aMaxHole, float aSize)
        {
            int min = (int)(XLSTools.ParseToFloat(aMinHole, aSize) * RatioConstants.HOLE_SIZE);
            int max = (int)(XLSTools.ParseToFloat(aMaxHole, aSize) * RatioConstants.HOLE_SIZE);
            return HoleSizeType.FindSizeTypeValue(min, max, true);
        }

        /// <summary>
        /// The pole type of the wire size range, found or created.
        /// </summary>
        public static PoleType FindPoleType(double aMinWireSize, double aMaxWireSize)
        {
            PoleType poleType = PoleType.FindMaxMininThickness(aMinWireSize, aMaxWireSize);
            if (poleType == null)
            {
                poleType = new PoleType();
                poleType.MinPinThickness = aMinWireSize;
                poleType.MaxPinThickness = aMaxWireSize;
                poleType.Create();
            }
            return poleType;
        }
    }
}
