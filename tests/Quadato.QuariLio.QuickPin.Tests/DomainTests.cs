/*
 * Checks how QuickPinEnvironment.CurrentP8Version follows the host's "Version" setting. A version
 * of 2.1.0 or an unparsable text yields Unknown, and Unknown is read again on the next access.
 * Once 1.9.4 gives Version1_9, that value is kept.
 */
using NUnit.Framework;
using Quadato.EplApi;
using Quadato.QuariLio.QuickPin.Domain;

namespace Quadato.QuariLio.QuickPin.Tests
{
    [TestFixture]
    public class DomainTests
    {
        [Test]
        public void HostVersionIsReadFromTheHostAndKeptOnceKnown()
        {
            HostSettings.Set("Version", "2.1.0");
            Assert.AreEqual(CurrentP8Version.Unknown, QuickPinEnvironment.CurrentP8Version);
            HostSettings.Set("Version", "not a version");
            Assert.AreEqual(CurrentP8Version.Unknown, QuickPinEnvironment.CurrentP8Version);
            HostSettings.Set("Version", "1.9.4");
            Assert.AreEqual(CurrentP8Version.Version1_9, QuickPinEnvironment.CurrentP8Version);
            HostSettings.Set("Version", "2.0.5");
            // A known version is not re-read: after 1.9.4, setting 2.0.5 still reports Version1_9.
            Assert.AreEqual(CurrentP8Version.Version1_9, QuickPinEnvironment.CurrentP8Version);
        }
    }
}
