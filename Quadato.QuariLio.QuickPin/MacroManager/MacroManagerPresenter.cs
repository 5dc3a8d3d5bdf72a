/*
 * Presenter that links the macro manager view to its model. It reacts to view events such as
 * loading, selection changes, inserting a macro and hiding entries, and it reflects changes to the
 * model's configuration list back into the view. While the view is closing, inserting a macro or
 * changing the list, the model's background configuration retriever is paused. Dispose detaches
 * the events and drops both references.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Quadato.QuariLio.QuickPin.Gui.Api;
using Quadato.QuariLio.QuickPin.Gui.MacroManagerControl;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;

namespace Quadato.QuariLio.QuickPin.MacroManager {
    class MacroManagerPresenter : IDisposable {

        IMacroManagerView _view;
        IMacroManager _model;

        /// <summary>
        /// Set by the view's Disposed event and by Dispose, so that model notifications arriving
        /// later are ignored.
        /// </summary>
        bool _viewIsDisposed;

        public MacroManagerPresenter(IMacroManagerView view, IMacroManager model) {

            if (view == null) {
                throw new ArgumentNullException("view");
            }

            if (model == null) {
                throw new ArgumentNullException("model");
            }

            _view = view;
            _model = model;



            wireUpEvents();
        }

        private void wireUpEvents() {
            _view.CableConfigurationButtonClicked += _view_CableConfigurationButtonClicked;
            _view.CableConfigurationSelectionChanged += _view_CableConfigurationSelectionChanged;
            _view.Closing += _view_Closing;
            _view.Closed += _view_Closed;
            _view.Disposed += _view_Disposed;
            _view.InsertMacroRequested += _view_InsertMacroRequested;
            _view.HelpRequestedEvent += _view_HelpRequestedEvent;
            _view.Loading += _view_Loading;
            _view.RemoveMacroFromListRequested += _view_RemoveMacroFromListRequested;
            // The handler can be called when the view is not ready to be updated, so it checks the
            // disposed flag and then marshals the update onto the view's thread with Invoke.
            _model.OnConfigurationListChanged += new ConfigurationListChanged(_model_OnConfigurationListChanged);
        }

        void _view_HelpRequestedEvent(object sender, EventArgs e) {
            _model.HelpRequested();
        }

        void _view_Disposed(object sender, EventArgs e) {
            _viewIsDisposed = true;
        }

        private void unwireEvents() {
            // A new delegate instance still removes the handler, because delegates compare equal
            // when their target and method match.
            _model.OnConfigurationListChanged -= new ConfigurationListChanged(_model_OnConfigurationListChanged);
            _view.RemoveMacroFromListRequested -= _view_RemoveMacroFromListRequested;
            _view.Loading -= _view_Loading;
            _view.InsertMacroRequested -= _view_InsertMacroRequested;
            _view.Disposed -= _view_Disposed;
            _view.Closing -= _view_Closing;
            _view.Closed -= _view_Closed;
            _view.CableConfigurationSelectionChanged -= _view_CableConfigurationSelectionChanged;
            _view.CableConfigurationButtonClicked -= _view_CableConfigurationButtonClicked;
            _view.HelpRequestedEvent -= _view_HelpRequestedEvent;
        }

        void _model_OnConfigurationListChanged() {
            if (_viewIsDisposed || _view == null) {
                return;
            }

            // Any exception thrown by Invoke or by the list update is ignored, so a late
            // notification never reaches the caller as an error.
            try {
                _view.Invoke((MethodInvoker)delegate {
                    _view.CableConfigurations = _model.ValidSessionsConfigurations;
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Example: one selected row that is not a group row and whose macro is Downloaded gives
        /// true; two selected rows, or one row whose macro is not yet Downloaded, gives false.
        /// </summary>
        private bool shouldEnableInsertMacroButton(SelectionEventArgs e) {
            //cannot insert macro when no action is selected nor when multiple selections
            bool isSingleSelection = e.SelectedIndicies.Length == 1;
            bool selectedRowsContainGroupRow = isSingleSelection && _view.SelectedRowsContainGroupRow;
            bool readyToInsert = isSingleSelection && !selectedRowsContainGroupRow && _view.CableConfigurations[e.SelectedIndicies[0]].MacroFileStatus == Domain.MacroFileStatus.Downloaded;
            return isSingleSelection && !selectedRowsContainGroupRow && readyToInsert;
        }

        void _view_CableConfigurationButtonClicked(object sender, SelectionEventArgs e) {
            // Only the first selected index is used, and at least one index is expected.
            CableConfiguration config = _view.CableConfigurations[e.SelectedIndicies[0]];
            if (config.MacroFileStatus == Domain.MacroFileStatus.Downloaded) {
                // Goes through the same handler as the insert request, so the single-selection
                // check and the open-project check still apply.
                _view_InsertMacroRequested(this, EventArgs.Empty);
            }
        }

        void _view_CableConfigurationSelectionChanged(object sender, SelectionEventArgs e) {
            _view.SetInsertMacroButtonEnabled(shouldEnableInsertMacroButton(e));
        }

        void _view_Closed(object sender, EventArgs e) {
            // The retriever is paused while the view is closing and resumed once it has closed.
            _model.ResumeCableConfigurationRetreiver();
        }

        void _view_Closing(object sender, EventArgs e) {
            _model.PauseCableConfigurationRetreiver();
        }

        void _view_InsertMacroRequested(object sender, EventArgs e) {

            // Throws unless exactly one macro is selected.
            if (_view.SelectedMacrosIdencies.Length != 1)
                throw new InvalidOperationException("cannot insert macro when nothing is selected nor when there is multiselection");

            CableConfiguration configuration = _view.CableConfigurations[_view.SelectedMacrosIdencies[0]];

            if (!_model.IsP8ProjectOpened()) {
                _view.InformThatP8ProjectPageMustBeOpened();
                return;
            }
            try {
                _model.InsertCableConfigurationMacro(configuration);
                // The retriever is paused and the view closed only after the insert succeeds; if
                // the insert throws, the view stays open and shows the error.
                _model.PauseCableConfigurationRetreiver();
                _view.Close();
            }
            catch (FileNotFoundException) {
                _view.InformThatMacroFileDoesntExist(configuration.MacroFilePath);
            }
            catch (Exception) {
                _view.InformThatMacroFileIsInvalid(configuration.MacroFilePath);
            }
        }

        void _view_Loading(object sender, EventArgs e) {
            // The insert button stays disabled until a selection change enables it.
            _view.SetInsertMacroButtonEnabled(false);
            _view.CableConfigurations = _model.ValidSessionsConfigurations;
            _view.UpdateMacroManagerControlSize();
        }

        void _view_RemoveMacroFromListRequested(object sender, SelectionEventArgs e) {

            // The finally block resumes the retriever even if hiding or saving fails.
            _model.PauseCableConfigurationRetreiver();

            try {
                var configs = _view.CableConfigurations;
                CableConfiguration config;
                foreach (var i in e.SelectedIndicies) {
                    config = configs[i];
                    // Entries are hidden, not deleted; they are saved, and then the list is loaded
                    // again from the model.
                    config.VisibleInList = false;
                }
                _model.SaveCableConfigurations();
                _view.ClearSelection();
                _view.CableConfigurations = _model.ValidSessionsConfigurations;
            }
            finally {
                _model.ResumeCableConfigurationRetreiver();
            }



        }


        #region IDisposable Members

        /// <summary>
        /// The finalizer passes false and so skips detaching the events, since the view and model
        /// may already have been finalized.
        /// </summary>
        ~MacroManagerPresenter() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing) {
            // Set before anything else, so any event that fires during teardown returns early.
            _viewIsDisposed = true;
            if (disposing) {
                unwireEvents();
            }
            _model = null;
            _view = null;
        }
        #endregion
    }
}
