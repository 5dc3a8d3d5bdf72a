/*
 * Holds fixed integer scale factors for cable length, price and hole size values.
 */
namespace Quadato.Core.DataBase
{
    public static class RatioConstants
    {
        public static readonly int CABLE_LENGTH = 1000;
        public static readonly int PRICE = 100;
        public static readonly int HOLE_SIZE = 100;
    }
}
