using System;

namespace Quadato.Core.Api.P8
{
	/// <summary>
	/// A wire of a P8 macro configuration: its colour and the indexes of the terminals it lands on
	/// at either end. A shield names the number of wires it covers.
	/// </summary>
	[Serializable]
	public class MacroWire
	{
		private string _color = "";
		private int[] _leftTerminalIndexes = new int[0];
		private int[] _rightTerminalIndexes = new int[0];
		private int _wiresInShield = 0;

		public MacroWire()
		{
		}

		public MacroWire(string color, int[] leftTerminalIndexes, int[] rightTerminalIndexes, int wiresInShield)
		{
			_color = color;
			_leftTerminalIndexes = leftTerminalIndexes;
			_rightTerminalIndexes = rightTerminalIndexes;
			_wiresInShield = wiresInShield;
		}

		public string Color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>
		/// Indexes into the configuration's left terminals.
		/// </summary>
		public int[] LeftTerminalIndexes
		{
			get { return _leftTerminalIndexes; }
			set { _leftTerminalIndexes = value; }
		}

		/// <summary>
		/// Indexes into the configuration's right terminals.
		/// </summary>
		public int[] RightTerminalIndexes
		{
			get { return _rightTerminalIndexes; }
			set { _rightTerminalIndexes = value; }
		}

		public int WiresInShield
		{
			get { return _wiresInShield; }
			set { _wiresInShield = value; }
		}
	}
}
