/*
 * Holds one process-wide instance that stores the current UI language, German by default, and the
 * list of registered UiString objects; the static members forward to that instance.
 */
using System;
using System.Collections.Generic;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase
{
	/// <summary>
	/// Singleton
	/// </summary>
	public sealed class LanguageManager
	{
		#region Constructors ...

		private LanguageManager()
			:base()
		{
		}

		#endregion

		#region Constant fields and enums ...

		private static LanguageManager _instance = new LanguageManager();
		internal enum Languages	{ De, En };
		public static String NotTranslatedStringPrefix = "";
		#endregion

		#region Member fields ...

		private Languages _currenLanguage = Languages.De;
		#endregion
		#region Properties ...
		internal static Languages CurrentLanguage
		{
			get { return LanguageManager._instance._currenLanguage; }
			set { LanguageManager._instance._currenLanguage = value; }
		}

		private List<UiString> _uiStrings = new List<UiString>();
		
		#endregion

		#region Methods ...


		internal static void Register(UiString us)
		{
			_instance.register(us);
		}

		private void register(UiString us)
		{
			// Duplicates are dropped using List.Contains, so UiString equality decides what counts
			// as the same string.
			if (this._uiStrings.Contains(us))
				return;

			this._uiStrings.Add(us);
		}
		#endregion
	}
}
