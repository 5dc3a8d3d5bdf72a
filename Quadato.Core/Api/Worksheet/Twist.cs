using System;

namespace Quadato.Core.Api.Worksheet
{
	/// <summary>
	/// Two wires of a cable twisted together, by their ids.
	/// </summary>
	[Serializable]
	public class Twist
	{
		private int _firstWireId;
		private int _secondWireId;

		public Twist()
		{
		}

		public Twist(Wire aFirstWire, Wire aSecondWire)
		{
			_firstWireId = aFirstWire.Id;
			_secondWireId = aSecondWire.Id;
		}

		public int FirstWireId
		{
			get { return _firstWireId; }
			set { _firstWireId = value; }
		}

		public int SecondWireId
		{
			get { return _secondWireId; }
			set { _secondWireId = value; }
		}
	}
}
