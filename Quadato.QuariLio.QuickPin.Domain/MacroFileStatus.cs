/*
 * Macro file states as distinct bits that callers may combine bitwise.
 */
using System;

namespace Quadato.QuariLio.QuickPin.Domain
{
    [Flags]
    public enum MacroFileStatus
    {
        None = 0,
        Downloading = 1,
        Downloaded = 2,
        DownloadCorrupted = 4,
        Failed = 8,
    }
}
