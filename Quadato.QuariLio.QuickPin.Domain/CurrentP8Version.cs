/*
 * Host release detected at runtime; Unknown covers any release not otherwise listed.
 */
namespace Quadato.QuariLio.QuickPin.Domain
{
    public enum CurrentP8Version
    {
        Unknown             = 0,
        Version1_9          = 1,
        Version2_0          = 2
    }
}
