/*
 * Numbered kinds of terminal ends for the P8 API, starting at 1.
 */
namespace Quadato.Core.Api.P8
{
    #region enums

    public enum TerminalType : int
    {
       Male=1,
       Female=2,
       FreeEnds=3,
       Empty=4
    }

    #endregion
}
