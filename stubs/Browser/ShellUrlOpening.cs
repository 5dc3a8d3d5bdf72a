// Stand-in for the desktop's opening of a URL given to Process.Start. Mono (6.8) means to hand such a
// URL to xdg-open on the PATH and wait for it, but returns its first failure even when it finds
// xdg-open (mono/mono#19836), so Process.Start(url) throws. Install() makes Process.Start run
// "xdg-open URL" for an http(s) URL and wait for it, as Mono sets out to; anything else goes on as before.
using System;
using System.Diagnostics;
using HarmonyLib;

namespace Browser
{
    public static class ShellUrlOpening
    {
        private static bool _installed;

        public static void Install()
        {
            if (_installed) return;
            _installed = true;
            new Harmony("Browser.ShellUrlOpening").Patch(AccessTools.Method(typeof(Process), "StartWithShellExecuteEx"),
                                                          new HarmonyMethod(typeof(ShellUrlOpening), "openUrl"));
        }

        private static bool openUrl(ProcessStartInfo startInfo, ref bool __result)
        {
            Uri uri;
            if (!Uri.TryCreate(startInfo.FileName, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return true;

            using (var browser = Process.Start(new ProcessStartInfo("xdg-open", "\"" + startInfo.FileName + "\"") { UseShellExecute = false }))
            {
                browser.WaitForExit();
                __result = browser.ExitCode == 0;
            }
            return false;
        }
    }
}
