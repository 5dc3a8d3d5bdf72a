using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Resources
{
	/// <summary>
	/// Strings for GUI that are used both for the XML and the java ui.
	/// The Strings normaly are initialized in the database.
	/// </summary>
	public sealed class Strings
	{
		/// <summary>
		/// The private constructor keeps the class from being instantiated; only its static labels
		/// are used.
		/// </summary>
		private Strings()
		{
		}

		/// <summary>
		/// "gui.radio.connection block.male"
		/// </summary>
		public static UiString STR_MALE_CONNECTION_CASING = new UiString("gui.radio.connection block.male", "Stift");
		/// <summary>
		/// "gui.radio.connection block.female"
		/// </summary>
		public static UiString STR_FEMALE_CONNECTION_CASING = new UiString("gui.radio.connection block.female", "Buchse");
        /// <summary>
        /// "gui.radio.turn direction.right"
        /// </summary>
		public static UiString STR_TURN_DIRECTION_RIGHT = new UiString("gui.radio.turn direction.right", "Rechtsdrehend");
		/// <summary>
		/// "gui.radio.turn direction.left"
		/// </summary>
		public static UiString STR_TURN_DIRECTION_LEFT = new UiString("gui.radio.turn direction.left", "Linksdrehend");
	}
}
