// Stand-in for the CAD host's application object.
namespace Quadato.EplApi.System
{
    public class EplApplication
    {
        /// <summary>The host version, from the host setting "Version".</summary>
        public string Version
        {
            get { return HostSettings.Get("Version", "2.0.0"); }
        }
    }
}
