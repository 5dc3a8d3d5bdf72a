/*
 * Turns a sequence of cable wires into display rows and twist pairs. AddRow gives each row its
 * list position as id and a running prefix order number. When a wire opens a shield, AddRow
 * reserves an order slot for it and appends a shield row once the given number of wires has
 * followed. CableInformation loads a cable by article number, feeds its wires through AddRow and
 * appends SH0 for shielded cables.
 */
using System;
using System.Collections.Generic;
using Quadato.Core.DataBase;
using QPin.Diagnostics;
using Quadato.Core.Api.CableData.Model;

namespace Quadato.Core.Api.Worksheet
{
	[Serializable]
	public class WiresCollection
	{
		#region Constructors ...

		public WiresCollection()
			: base()
		{
		}

		public WiresCollection(bool aIsShielded)
		{
			if (aIsShielded) _prefixOrderCounter = 2;
		}

		#endregion

		#region Properties ...

		public Wire[] Rows
		{
			get { return this._wires.ToArray(); }
			set
			{
				this._wires.Clear();
				this._wires.AddRange(value);
			}
		}

		public Twist[] Twists
		{
			get { return this._twists.ToArray(); }
			set
			{
				this._twists.Clear();
				this._twists.AddRange(value);
			}
		}

		#endregion

		#region Methods ...

		/// <summary>
		/// Example: with the counter at 2, a wire opening a shield of 2 reserves order 2 and itself
		/// gets order 3; the next wire gets 4, and then a shield row with order 2, count 2 and name
		/// SH1 is appended after it.
		/// </summary>
		public void AddRow(TalsaniaWire aWire)
		{
			if (aWire.ShieldCountForNextCables > 0)
			{
				_shieldCounter = aWire.ShieldCountForNextCables;
				_wiresInShield = _shieldCounter;
				_prefixOrderShieldPos = _prefixOrderCounter;
				_prefixOrderCounter++;
			}

			int id = _wires.Count;
			Wire newWire = new Wire(id, _prefixOrderCounter++, false, 0, aWire.Color);
			_wires.Add(newWire);

			// add twist
			if ((aWire.TwistedCount > 0)
				&& (_wires.Count - aWire.TwistedCount >= 0))
			{
				// TwistedCount 2 pairs the new wire with the row just before it; shield rows
				// already in the list count as rows here.
				_twists.Add(new Twist(_wires[_wires.Count - aWire.TwistedCount], newWire));
			}
			
			// check whether wire is part of a shield
			if (_shieldCounter > 0)
			{
				_shieldCounter--;
				if (_shieldCounter == 0)
				{
					_wires.Add(new Wire(_wires.Count,
								_prefixOrderShieldPos, true, _wiresInShield, "SH" + _shieldNo++.ToString()));
				}
			}
		}

		public void AddSHO()
		{
			// SH0 takes prefix order 0 and, as its count, the number of rows that existed before
			// it.
			_wires.Add(new Wire(_wires.Count, 0, true,
								_wires.Count, "SH0"));
		}

		#endregion

		#region Used member variables

		private List<Wire> _wires = new List<Wire>();
		private List<Twist> _twists = new List<Twist>();

		// counter to add a single shield tag "Schirm" beside the wires which are part of it
		private int _shieldCounter = 0;
		private int _wiresInShield = 0;
		private int _shieldNo = 1;

		protected int _prefixOrderCounter = 1;
		private int _prefixOrderShieldPos = 0;

		#endregion
	}

	[Serializable]
	public class CableInformation : WiresCollection
	{
		public CableInformation()
			: base()
		{
		}

		/// <summary>
		/// Creates a cable information set from a cable article number
		/// </summary>
		/// <param name="aArticleNumber"></param>
		public CableInformation(string aArticleNumber)
		{
			QPinLog.ForLocation(new System.Diagnostics.StackTrace(), "who.is.using.this");

			this._cableArticleNumber = "";
			// If the cable can't be loaded, the article number stays empty, the diameter is left
			// unset and no rows are added.
			TalsaniaCable cable = TalsaniaCableFactory.CreateFromFile(aArticleNumber);
			if (cable == null)
				return;
			this._cableArticleNumber = aArticleNumber;
			this._cableDiameter = String.Format("{0}mm", cable.Diameter);
			if (cable.IsShielded)
				_prefixOrderCounter = 2;
			foreach (TalsaniaWire wire in cable.Wires)
				AddRow(wire);		
			if (cable.IsShielded)
				this.AddSHO();
		}

		#region Methods ...

		#endregion

		#region Properties ...

		public string CableArticleNumber
		{
			get { return this._cableArticleNumber; }
			set { this._cableArticleNumber = value; }
		}

		public string CableDiameter
		{
			get { return this._cableDiameter; }
			set { this._cableDiameter = value; }
		}
		#endregion

		#region used member variables

		private string _cableArticleNumber;
		private string _cableDiameter;

		#endregion
	}
}
