/*
 * Builds one fixed ConfigurationMacro for tests: it sets the header values, then adds 19 wires, 10
 * male terminals, 19 free-end terminals and one bridge, and returns the filled object. Each call
 * creates a new object, so a test that changes its result does not affect the result of another
 * call.
 */
using Quadato.Core.Api.P8MacroConfig;

namespace Quadato.Core.Api.P8
{
	/// <summary>
	/// With this class it is possible to generate p8 configurations for test purposes
	/// </summary>
	public class TestDataFactory
	{
		#region Methods ...

		/// <summary>
		/// CE 209
		/// </summary>
		/// <returns></returns>
		public static ConfigurationMacro CreateConfiguration209InNewStructure()
		{
			ConfigurationMacro macroConfiguration = new ConfigurationMacro();
			macroConfiguration.CableArtNumber = "CreateBridgeWireToMenyTerminalsLeftTestData";
			macroConfiguration.CableMatNumber = "CF240.03.18";
			macroConfiguration.ConfigurationDescription = "Configuration 209";
			macroConfiguration.ShoppingCartId = "2";
			macroConfiguration.CableLength = 12.5;


			// The second array of every wire holds a single index, and these run from 0 to 18 with
			// no repeats, one per wire; SH0 is the only wire whose last argument is not 0.
			macroConfiguration.AddWire(new MacroWire("SH0", new int[] { 0 }, new int[] { 0 }, 18));
			macroConfiguration.AddWire(new MacroWire("ws", new int[] { 1 }, new int[] { 1 }, 0));
			macroConfiguration.AddWire(new MacroWire("bn", new int[] { 2 }, new int[] { 2 }, 0));
			macroConfiguration.AddWire(new MacroWire("gn", new int[] { 3 }, new int[] { 3 }, 0));
			macroConfiguration.AddWire(new MacroWire("ge", new int[] { 4 }, new int[] { 4 }, 0));
			macroConfiguration.AddWire(new MacroWire("gr", new int[] { 5 }, new int[] { 5 }, 0));
			macroConfiguration.AddWire(new MacroWire("rs", new int[] { 6 }, new int[] { 6 }, 0));
			// The first array of bl repeats index 6, already used by rs, and sw below repeats
			// index 2 from bn, so in these two cases two wires share a first-array index.
			macroConfiguration.AddWire(new MacroWire("bl", new int[] { 6, 7 }, new int[] { 7 }, 0));
			macroConfiguration.AddWire(new MacroWire("rt", new int[] { 8 }, new int[] { 8 }, 0));
			macroConfiguration.AddWire(new MacroWire("sw", new int[] { 2, 9 }, new int[] { 9 }, 0));
			// From vi on, the first array is empty; the non-empty first arrays above use only the
			// indexes 0 to 9, the same count as the ten male terminals added below.
			macroConfiguration.AddWire(new MacroWire("vi", new int[] { }, new int[] { 10 }, 0));

			macroConfiguration.AddWire(new MacroWire("gr-rs", new int[] { }, new int[] { 11 }, 0));
			macroConfiguration.AddWire(new MacroWire("rt-bl", new int[] { }, new int[] { 12 }, 0));
			macroConfiguration.AddWire(new MacroWire("ws-gn", new int[] { }, new int[] { 13 }, 0));
			macroConfiguration.AddWire(new MacroWire("bn-gn", new int[] { }, new int[] { 14 }, 0));
			macroConfiguration.AddWire(new MacroWire("ws-ge", new int[] { }, new int[] { 15 }, 0));
			macroConfiguration.AddWire(new MacroWire("ge-bn", new int[] { }, new int[] { 16 }, 0));
			macroConfiguration.AddWire(new MacroWire("ws-gr", new int[] { }, new int[] { 17 }, 0));
			macroConfiguration.AddWire(new MacroWire("gr-bn", new int[] { }, new int[] { 18 }, 0));

			// Ten male terminals, GND and 1 to 9, added with the single-argument AddTerminal
			// overload.
			macroConfiguration.AddTerminal(new Terminal("GND", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("1", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("2", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("3", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("4", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("5", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("6", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("7", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("8", TerminalType.Male));
			macroConfiguration.AddTerminal(new Terminal("9", TerminalType.Male));
			// Nineteen free-end terminals named 1 to 19, as many as there are wires, all passed
			// with true as the second argument; names 1 to 9 therefore appear twice, once as male
			// and once as free-end.
			macroConfiguration.AddTerminal(new Terminal("1", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("2", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("3", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("4", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("5", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("6", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("7", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("8", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("9", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("10", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("11", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("12", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("13", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("14", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("15", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("16", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("17", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("18", TerminalType.FreeEnds), true);
			macroConfiguration.AddTerminal(new Terminal("19", TerminalType.FreeEnds), true);

			// The single bridge, built from the values 1 and 5, is added last, after all
			// terminals.
			macroConfiguration.AddBridge(new Bridge(1, 5));

			return macroConfiguration;
		}
		#endregion
	}
}
