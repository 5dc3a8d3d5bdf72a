/*
 * Reads the current user's Internet Explorer proxy settings through WinHTTP. Load returns the
 * server text and port only when the proxy string splits on ':' into at least two parts and the
 * second part parses as an integer; in every other case it returns null.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure
{
    using System;
    using System.Runtime.InteropServices;
    using System.Globalization;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;

    public class WindowsProxySettingsDao : IWindowsProxySettingsDao
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct WINHTTP_CURRENT_USER_IE_PROXY_CONFIG
        {
            [MarshalAs(UnmanagedType.Bool)]
            public bool AutoDetect;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string AutoConfigUrl;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Proxy;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string ProxyBypass;
        }

        [DllImport("winhttp.dll", SetLastError = true)]
        private static extern bool WinHttpGetIEProxyConfigForCurrentUser(ref WINHTTP_CURRENT_USER_IE_PROXY_CONFIG pProxyConfig);

        public WindowsProxySettingsDescriptor Load()
        {
            WINHTTP_CURRENT_USER_IE_PROXY_CONFIG proxyConfig = new WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();
            // The return value is ignored; if the call fails, Proxy keeps its default null and
            // Load returns null.
            WinHttpGetIEProxyConfigForCurrentUser(ref proxyConfig);

            if (String.IsNullOrEmpty(proxyConfig.Proxy))
            {
                return null;
            }

            string[] proxySettings = proxyConfig.Proxy.Split(':');
            if (proxySettings.Length <= 1)
            {
                return null;
            }

            string serverWithProtocol = proxySettings[0];
            // Port text that isn't a plain integer, such as a per-protocol list, is no usable proxy.
            int port;
            if (!Int32.TryParse(proxySettings[1], NumberStyles.Integer, null, out port))
            {
                return null;
            }

            return new WindowsProxySettingsDescriptor(serverWithProtocol, port);
        }
    }
}
