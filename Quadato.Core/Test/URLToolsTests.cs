/*
 * Tests Paths.NormalizeCableDataUrl with NUnit. Two URLs must lose their scheme, host and port and
 * keep the path from the Services or QuickPin/Services segment onward. An empty string must throw
 * ArgumentNullException, and a URL whose path holds no Services segment must throw
 * ArgumentException.
 */
using System;
using NUnit.Framework;

namespace Quadato.Core.Test
{
	/// <summary>
	/// Testfixture for the URL normalization.
	/// </summary>
	[TestFixture]
	public class URLToolsTests
	{
		private const string PATH_SERVICES_IN = "http://localhost:12345/Services/Some/Path";
		private const string PATH_SERVICES_OUT = "/Services/Some/Path";
		private const string PATH_QUICKPIN_SERVICES_IN = "http://localhost:12345/QuickPin/Services/SomePath";
		private const string PATH_QUICKPIN_SERVICES_OUT = "/QuickPin/Services/SomePath";
		/// <summary>
		/// Splitting the word across two path segments leaves no Services segment, so this input is
		/// expected to be rejected.
		/// </summary>
		private const string PATH_NO_SERVICES = "http://localhost:12345/Serv/ices";

		/// <summary>
		/// Test caseing
		/// </summary>	
		[Test]
		public void GetCableDataURLNoQuickPinTest()
		{
			string result = Paths.NormalizeCableDataUrl(PATH_SERVICES_IN);
			Console.WriteLine("Old: '{0}'\nNew: '{1}'", PATH_SERVICES_IN, result);
			Assert.AreEqual(PATH_SERVICES_OUT, result);
		}

		/// <summary>
		/// Test caseing
		/// </summary>	
		[Test]
		public void GetCableDataURLQuickPinTest()
		{
			string result = Paths.NormalizeCableDataUrl(PATH_QUICKPIN_SERVICES_IN);
			Console.WriteLine("Old: '{0}'\nNew: '{1}'", PATH_QUICKPIN_SERVICES_IN, result);
			Assert.AreEqual(PATH_QUICKPIN_SERVICES_OUT, result);
		}

		/// <summary>
		/// Test caseing
		/// </summary>	
		[Test]
		public void GetCableDataURLEmptyStringTest()
		{
			// An empty string, not only null, is expected to raise ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => Paths.NormalizeCableDataUrl(""));
		}

		/// <summary>
		/// Test caseing
		/// </summary>	
		[Test]
		public void GetCableDataURLNoServicesTest()
		{
			Assert.Throws<ArgumentException>(() => Paths.NormalizeCableDataUrl(PATH_NO_SERVICES));
		}
	}
}
