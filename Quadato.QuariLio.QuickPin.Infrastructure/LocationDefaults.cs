/*
 * Holds two fixed paths, each evaluated once on first use: settings under the local application
 * data folder, and downloaded macros under the user's Personal folder, both in QuickPin\Addin.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure
{
    using System;
    using System.IO;

    public static class LocationDefaults
    {
        public static readonly string ADDIN_SETTINGSDIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.Combine("QuickPin", Path.Combine("Addin", "Settings")));
        public static readonly string ADDIN_MACRODOWNLOADDIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine("QuickPin", Path.Combine("Addin", "Macros")));
    }
}
