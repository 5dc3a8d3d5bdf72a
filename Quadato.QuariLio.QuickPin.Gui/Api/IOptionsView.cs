namespace Quadato.QuariLio.QuickPin.Gui.Api {
   using global::System;

   /// <summary>
   /// MVP view interface for OptionsForm
   /// </summary>
   public interface IOptionsView {
      /// <summary>
      /// Opens a window to select a new macro save folder.
      /// </summary>
      event EventHandler BrowseMacroSaveFolder;

      /// <summary>
      /// Applies the new settings.
      /// </summary>
      event EventHandler ApplyConfigDataSaving;

      /// <summary>
      /// Occurs when the proxy required setting changes.
      /// </summary>
      event EventHandler ProxyRequiredChanged;

      /// <summary>
      /// Shows a OpenFileDialog on Macro file combobox
      /// </summary>
      void BrowseProjectFileToOpen(out string projectFilePath);

      /// <summary>
      /// sets the text of macro save folder to given value
      /// </summary>
      string MacroLocalizationText { get; set; }

      /// <summary>
      /// sets the checkbox checked/unchecked which indicates taskbar popup about downloaded macros
      /// </summary>
      bool TaskBarCheckBox { get; set; }

		/// <summary>
		/// Highlights the invalid path in errorprovider.
		/// </summary>
		bool InvalidPathErrorProvider(bool value, string msg);

      /// <summary>
      /// Gets or sets The marking generation mode.
      /// </summary>
      global::Quadato.QuariLio.QuickPin.Domain.MarkingGenerationMode MarkingGenerationMode { get; set; }

      /// <summary>
      /// sets the text of proxy password to given value
      /// </summary>
      string ProxyPassword { get; set; }

      /// <summary>
      /// sets the text of port to given value
      /// </summary>
      int ProxyPort { get; set; }

      /// <summary>
      /// sets the text of proxy to given value
      /// </summary>
      string Proxy { get; set; }

      /// <summary>
      /// sets the checkbox selection status
      /// </summary>
      bool ProxyRequired { get; set; }

      /// <summary>
      /// sets the text of proxy user to given value
      /// </summary>
      string ProxyUser { get; set; }

      /// <summary>
      /// Enables the text change in form.
      /// </summary>
      void EnableTextChange(bool enabled);

      /// <summary>
      /// enables ProxyPassword
      /// </summary>
      void SetProxyPasswordTextBoxEnabled(bool enabled);

      /// <summary>
      /// enables ProxyPort
      /// </summary>
      void SetProxyPortTextBoxEnabled(bool enabled);

      /// <summary>
      /// enables Proxy
      /// </summary>
      void SetProxyTextBoxEnabled(bool enabled);

      /// <summary>
      /// enables ProxyUser
      /// </summary>
      void SetProxyUserTextBoxEnabled(bool enabled);

      /// <summary>
      /// Gets or sets the marking separator.
      /// </summary>
      char MarkingSeparator { get; set; }

   }
}
