/*
 * Exposes the host release lazily: the first read asks the retriever and caches its answer
 * statically.
 */
using Quadato.QuariLio.QuickPin.Domain.Tools;

namespace Quadato.QuariLio.QuickPin.Domain
{
    public static class QuickPinEnvironment
    {
        private static CurrentP8Version _currentP8Version = CurrentP8Version.Unknown;

        public static CurrentP8Version CurrentP8Version
        {
            get
            {
                // Unknown also marks a failed lookup, so such reads retry.
                if (_currentP8Version == CurrentP8Version.Unknown)
                {
                    _currentP8Version = P8VersionRetriever.GetCurrentVersion ();
                }
                return _currentP8Version;
            }
        }
    }
}
