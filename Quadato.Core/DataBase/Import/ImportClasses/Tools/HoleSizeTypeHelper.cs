/*
 * Converts a pair of hole size texts into a HoleSizeType through HoleSizeType.FindSizeTypeValue.
 * Both methods parse the minimum and maximum as floats, scale them by RatioConstants.HOLE_SIZE and
 * truncate them to int. They differ only in the boolean passed to the lookup: true in TryToCreate
 * and false in FindSize.
 */
using System;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    public class HoleSizeTypeHelper
    {
        public static Mappings.HoleSizeType TryToCreate(string aTextFloatMin, string aTextFloatMax)
        {
            float new_max = 0f;
            float new_min = 0f;
            
            try
            {
                new_min = FormatString.ParseToFloat(aTextFloatMin);
                new_max = FormatString.ParseToFloat(aTextFloatMax);
            }
            catch (Exception)
            {
                new_max = 0;
                new_min = 0;
            }

            // The cast truncates toward zero, so a scaled product of 149.99 becomes 149.
            int new_min_pin_size = (int)(new_min * RatioConstants.HOLE_SIZE);
            int new_max_pin_size = (int)(new_max * RatioConstants.HOLE_SIZE);

            Mappings.HoleSizeType rVal = Mappings.HoleSizeType.FindSizeTypeValue(new_min_pin_size, new_max_pin_size, true);
             
            return rVal;
        }

        public static Mappings.HoleSizeType FindSize(string aTextFloatMin, string aTextFloatMax) {
            float new_max = 0f;
            float new_min = 0f;

            try {
                new_min = FormatString.ParseToFloat(aTextFloatMin);
                new_max = FormatString.ParseToFloat(aTextFloatMax);
            }
            catch (Exception) {
                new_max = 0;
                new_min = 0;
            }

            int new_min_pin_size = (int)(new_min * RatioConstants.HOLE_SIZE);
            int new_max_pin_size = (int)(new_max * RatioConstants.HOLE_SIZE);

            Mappings.HoleSizeType rVal = Mappings.HoleSizeType.FindSizeTypeValue(new_min_pin_size, new_max_pin_size, false);

            return rVal;
        }
    }
}
