using System;

namespace Quadato.Core.Api.P8
{
	/// <summary>
	/// A terminal (pin) of a plug ending in a P8 macro configuration
	/// </summary>
	[Serializable]
	public class Terminal
	{
		private string _name = "";
		private TerminalType _type = TerminalType.Empty;

		public Terminal()
		{
		}

		public Terminal(string name, TerminalType type)
		{
			_name = name;
			_type = type;
		}

		/// <summary>
		/// The terminal's designation, e.g. "GND" or "1".
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public TerminalType Type
		{
			get { return _type; }
			set { _type = value; }
		}
	}
}
