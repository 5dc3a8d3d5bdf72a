using System;
using System.Xml.Serialization;

namespace Quadato.Core.Api.P8
{
	/// <summary>
	/// A bridge between two terminals
	/// </summary>
	[Serializable]
	public class Bridge: IEquatable<Bridge>
	{
		#region vars

		/// <summary>
		/// The first terminal
		/// </summary>
		private int _firstTerminalIndex = -1;
		/// <summary>
		/// The second terminal
		/// </summary>
		private int _secondTerminalIndex = -1;

		#endregion

		#region Accessors

		/// <summary>
		/// Gets or sets the first terminal index.
		/// </summary>
		/// <value>The first terminal index.</value>
		public int FirstTerminalIndex
		{
			get { return _firstTerminalIndex; }
			// Setting an index directly skips the ordering done by the constructor, so a later
			// Equals can fail for the same pair given in reverse.
			set { _firstTerminalIndex = value; }
		}

		/// <summary>
		/// Gets or sets the second terminal index.
		/// </summary>
		/// <value>The second terminal index.</value>
		public int SecondTerminalIndex
		{
			get { return _secondTerminalIndex; }
			set { _secondTerminalIndex = value; }
		}
		#endregion

		#region con/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Bridge"/> class.
		/// </summary>
		public Bridge()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Bridge"/> class.
		/// </summary>
		/// <param name="firstTerminalIndex">First terminal.</param>
		/// <param name="secondTerminalIndex">Second terminal.</param>
		public Bridge(int firstTerminalIndex, int secondTerminalIndex)
		{
			// The two indexes are stored in ascending order, so Bridge(5, 2) and Bridge(2, 5) both
			// hold 2 and 5 and compare equal.
			if (firstTerminalIndex > secondTerminalIndex)
			{
				this._firstTerminalIndex = secondTerminalIndex;
				this._secondTerminalIndex = firstTerminalIndex;
			}
			else
			{
				this._firstTerminalIndex = firstTerminalIndex;
				this._secondTerminalIndex = secondTerminalIndex;
			}
		}
		#endregion

		#region IEquatable Members

		/// <summary>
		/// Equalses the specified bridge.
		/// </summary>
		/// <param name="other">The bridge.</param>
		/// <returns></returns>
		public bool Equals(Bridge other)
		{
			// Equality compares only the two indexes, and so does GetHashCode.
			return other != null && this._firstTerminalIndex == other.FirstTerminalIndex && this._secondTerminalIndex == other._secondTerminalIndex;
		}

		/// <summary>
		/// Hash code of the two indexes, so equal bridges hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return this._firstTerminalIndex ^ (this._secondTerminalIndex << 16);
		}

		#endregion
	}
}
