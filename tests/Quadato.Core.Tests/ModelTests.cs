/*
 * Checks model types. Covers the wires, terminals and bridges of a configuration built by
 * TestDataFactory; bridge equality; the manufacturer prefix on a plug article's number; cable data
 * read from XML; and assignment row numbering. The cable test first writes its own file into
 * Paths.CableDataFolder, named after the article number. CableInformation's constructor is then
 * expected to read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quadato.Core.Api;
using Quadato.Core.Api.P8;
using Quadato.Core.Api.P8MacroConfig;
using Quadato.Core.Api.Worksheet;

namespace Quadato.Core.Tests
{
	[TestFixture]
	public class ModelTests
	{
		[Test]
		public void Configuration209HasItsWiresTerminalsAndBridge()
		{
			ConfigurationMacro macro = TestDataFactory.CreateConfiguration209InNewStructure();

			Assert.AreEqual(19, macro.Wires.Length);
			// The first wire is expected to count every other wire, 18 of 19, as lying in its
			// shield.
			Assert.AreEqual(macro.Wires.Length - 1, macro.Wires[0].WiresInShield);
			CollectionAssert.AreEqual(new[] { 6, 7 }, macro.Wires.Single(w => w.Color == "bl").LeftTerminalIndexes);
			Assert.AreEqual("GND", macro.LeftTerminals[macro.Wires[0].LeftTerminalIndexes[0]].Name);
			Assert.AreEqual(10, macro.LeftTerminals.Count(t => t.Type == TerminalType.Male));
			Assert.AreEqual(19, macro.RightTerminals.Count(t => t.Type == TerminalType.FreeEnds));
			Assert.AreEqual(1, macro.LeftBridges.Length);
			Assert.IsTrue(macro.LeftBridges[0].Equals(new Bridge(5, 1)));
			Assert.AreEqual(0, macro.RightBridges.Length);
		}

		[Test]
		public void BridgesCompareWithTheirIndexesInOrder()
		{
			// Expected: the lower index is stored first, and equality ignores argument order. The
			// hash code agrees with that equality, so the HashSet keeps one entry. Comparing with
			// null gives false instead of throwing.
			Bridge bridge = new Bridge(5, 2);
			Assert.AreEqual(2, bridge.FirstTerminalIndex);
			Assert.IsTrue(bridge.Equals(new Bridge(2, 5)));
			Assert.IsFalse(bridge.Equals(new Bridge(2, 6)));
			Assert.IsFalse(bridge.Equals(null));
			Assert.AreEqual(1, new HashSet<Bridge> { bridge, new Bridge(2, 5) }.Count);
		}

		[Test]
		public void PlugArticleNumbersGetTheManufacturerPrefix()
		{
			Assert.AreEqual("HAR.7", new PlugArticle("Harting", "HAR.7", PlugArticleType.Casing).ArticleNumber);
			// A differently cased maker name gives a different prefix, so the prefix lookup is
			// expected to be case-sensitive.
			Assert.AreEqual("UNK.7", new PlugArticle("harting", "7", PlugArticleType.Pins).ArticleNumber);

			PlugArticle article = new PlugArticle();
			article.ArticleNumber = "PXC42";
			Assert.AreEqual("PXC42", article.ArticleNumber);
			article.Manufacturer = "Phoenix Contact";
			// Expected: a maker without a known short name leaves the number as it is. A maker
			// with one prefixes it when read, so "PXC42" becomes "HAR.PXC42".
			Assert.AreEqual("PXC42", article.ArticleNumber);
			article.Manufacturer = "Harting";
			Assert.AreEqual("HAR.PXC42", article.ArticleNumber);
			Assert.AreEqual("HAR", article.ManufacturerShortName);
		}

		[Test]
		public void CableInformationIsReadFromTheCableDataFile()
		{
			Directory.CreateDirectory(Paths.CableDataFolder);
			File.WriteAllText(Path.Combine(Paths.CableDataFolder, "CAB-4.xml"),
				"<TalsaniaCable><Diameter>8</Diameter><IsShielded>true</IsShielded><Wires>" +
				"<TalsaniaWire><Color>ws</Color></TalsaniaWire>" +
				"<TalsaniaWire><Color>bn</Color><TwistedCount>2</TwistedCount></TalsaniaWire>" +
				"<TalsaniaWire><Color>gn</Color><ShieldCountForNextCables>2</ShieldCountForNextCables></TalsaniaWire>" +
				"<TalsaniaWire><Color>ge</Color></TalsaniaWire>" +
				"</Wires></TalsaniaCable>");

			CableInformation cable = new CableInformation("CAB-4");

			Assert.AreEqual("CAB-4", cable.CableArticleNumber);
			Assert.AreEqual("8mm", cable.CableDiameter);
			// Expected: the four wires in file order, followed by two shield rows. PrefixOrderId
			// gives each row's order number. WiresInShield is 2 for "SH1" and 5 for "SH0", and 0
			// for plain wires.
			CollectionAssert.AreEqual(new[] { "ws", "bn", "gn", "ge", "SH1", "SH0" }, cable.Rows.Select(w => w.Color));
			CollectionAssert.AreEqual(new[] { 2, 3, 5, 6, 4, 0 }, cable.Rows.Select(w => w.PrefixOrderId));
			CollectionAssert.AreEqual(new[] { 0, 0, 0, 0, 2, 5 }, cable.Rows.Select(w => w.WiresInShield));
			// The file's single TwistedCount is expected to produce one twist joining wire 0 and
			// wire 1.
			Assert.AreEqual(1, cable.Twists.Length);
			Assert.AreEqual(0, cable.Twists[0].FirstWireId);
			Assert.AreEqual(1, cable.Twists[0].SecondWireId);
		}

		[Test]
		public void CableWithoutDataFileHasNoWires()
		{
			// A missing data file is expected to leave an empty article number and no rows,
			// without throwing.
			CableInformation cable = new CableInformation("NO-SUCH-CABLE");
			Assert.AreEqual("", cable.CableArticleNumber);
			Assert.AreEqual(0, cable.Rows.Length);
		}

		[Test]
		public void AssignmentRowsAreNumberedAsAdded()
		{
			AssignmentRowsCollection rows = new AssignmentRowsCollection();
			rows.AddRow(new AssignmentRow("X1", "X2", "W1"));
			rows.AddRow(new AssignmentRow("X3", "X4", "W2"));
			// Ids are expected to count from 0 in the order rows are added, so the second row gets
			// 1.
			Assert.AreEqual(1, rows.Rows[1].Id);
			Assert.AreEqual("X4", rows.Rows[1].RightEnding);
			Assert.AreEqual("W2", rows.Rows[1].CableInformation);
		}
	}
}
