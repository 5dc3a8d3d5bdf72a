namespace Quadato.QuariLio.QuickPin.Gui.Api {
   using global::System;
   using System.Collections.Generic;
   using global::Quadato.QuariLio.QuickPin.Gui;
   using System.ComponentModel;
   using Persistence.ConfigurationData;
   using Quadato.QuariLio.QuickPin.Gui.MacroManagerControl;

   /// <summary>
   /// Defines interaction with MacroManager
   /// </summary>
   public interface IMacroManagerView {
      /// <summary>
      /// Gets or sets the available cable configurations in Macro Manager.
      /// </summary>
      List<CableConfiguration> CableConfigurations { get; set; }

      /// <summary>
      /// triggers load event
      /// </summary>
      event EventHandler Loading;

      /// <summary>
      /// Creates selected macro on project page
      /// </summary>
      event EventHandler InsertMacroRequested;

      /// <summary>
      /// Requests help from QuickPin
      /// </summary>
      event EventHandler HelpRequestedEvent;

      /// <summary>
      /// Occurs when user wants to remove selected macro from the macro downloaded macro list in settings
      /// </summary>
      event EventHandler<SelectionEventArgs> RemoveMacroFromListRequested;

      /// <summary>
      /// Closes the object.
      /// </summary>
      void Close();

      /// <summary>
      /// Occurs when the object has been closed.
      /// </summary>
      event EventHandler Closed;

      /// <summary>
      /// Clears the currently selected row
      /// </summary>
      void ClearSelection();

      /// <summary>
      /// Raised when the object is about to be closed.
      /// </summary>
      event CancelEventHandler Closing;

      /// <summary>
      /// Releases the resources.
      /// </summary>
      event EventHandler Disposed;

      /// <summary>
      /// Invokes the specified delegate function within the context of the control.
      /// </summary>
      object Invoke(Delegate method);

      /// <summary>
      /// Gets the macros idencies for selected rows.
      /// </summary>
      int[] SelectedMacrosIdencies { get; }

      /// <summary>
      /// Indicates whether the selected rows contain CableConfiguration group row.
      /// </summary>
      bool SelectedRowsContainGroupRow { get; }

      /// <summary>
      /// Sets the insert macro button enabled.
      /// </summary>
      void SetInsertMacroButtonEnabled(bool enabled);

        /// <summary>
        /// Informs the user that a project page must be opened
        /// </summary>
        void InformThatP8ProjectPageMustBeOpened();

        /// <summary>
        /// unified message showing
        /// </summary>
        /// <param name="macroFilePath"></param>
        void InformThatMacroFileDoesntExist(string macroFilePath);

      /// <summary>
      /// unified message showing
      /// </summary>
      /// <param name="path"></param>
      void InformThatMacroFileIsInvalid(string path);

        /// <summary>
        /// Occurs when the cable configuration button is clicked.
        /// </summary>
        event EventHandler<SelectionEventArgs> CableConfigurationButtonClicked;

        /// <summary>
        /// Occurs when the cable configuration selection changes. It uses the same
        /// SelectionEventArgs type as CableConfigurationButtonClicked, so one handler signature
        /// serves both events. The view also reports the current selection through
        /// SelectedMacrosIdencies and SelectedRowsContainGroupRow.
        /// </summary>
        event EventHandler<SelectionEventArgs> CableConfigurationSelectionChanged;

        /// <summary>
        /// Updates the macro manager control size
        /// </summary>
        void UpdateMacroManagerControlSize();
   }
}
