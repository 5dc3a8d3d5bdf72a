/*
 * Holds one worksheet wire as a serializable data record with no logic of its own. It stores an id
 * and order id, whether the wire is a shield and how many wires it holds, its colour, and for each
 * end a length and a pin material number.
 */
using System;

namespace Quadato.Core.Api.Worksheet
{
	/// <summary>
	/// Marks every private field below for serialization by formatters that honour this attribute.
	/// </summary>
	[Serializable]
	public class Wire
	{
		private int _id;
		private int _prefixOrderId;
		/// <summary>
		/// The defaults are used by the parameterless constructor and keep both ending lengths at 0
		/// and the strings empty.
		/// </summary>
		private bool _isShield = false;
		private int _wiresInShield = 0;
		private string _color = "";
		private double _leftEndingLength = 0;
		private double _rightEndingLength = 0;
		private string _leftEndingPinMatNumber = "";
		private string _rightEndingPinMatNumber = "";
		
		public Wire()
		{
		}

        /// <summary>
        /// Leaves both ending lengths and pin material numbers at their field defaults; they are
        /// set afterwards through their properties.
        /// </summary>
        public Wire(int aId, int aPrefixOrderId, bool aIsShield, int aWiresInShield, string aColor)
        {
			_prefixOrderId = aPrefixOrderId;
			_id = aId;
			_isShield = aIsShield;
			_wiresInShield = aWiresInShield;
			_color = aColor;
        }

        public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public int PrefixOrderId
		{
			get { return _prefixOrderId;}
			set { _prefixOrderId = value; }
		}

		public bool IsShield
		{
			get {return _isShield;}
			set {_isShield = value;}
		}

		public int WiresInShield
		{
			get {return _wiresInShield;}
			set {_wiresInShield = value;}
		}

		public string Color
		{
			get {return _color;}
			set {_color = value;}
		}

		public double LeftEndingLength
		{
			get {return _leftEndingLength;}
			set {_leftEndingLength = value;}
		}

		public double RightEndingLength
		{
			get {return _rightEndingLength;}
			set {_rightEndingLength = value;}
		}

		public string LeftEndingPinMatNumber
		{
			get {return _leftEndingPinMatNumber;}
			set {_leftEndingPinMatNumber = value;}
		}

		public string RightEndingPinMatNumber
		{
			get {return _rightEndingPinMatNumber;}
			set {_rightEndingPinMatNumber = value;}
		}
		
	}
}
