/*
 * Opens the options dialog as a modal window owned by the host's main window. The background cable
 * configuration retriever is paused while the dialog is open, and the view is disposed afterwards.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Quadato.QuariLio.QuickPin.Gui;
using Quadato.QuariLio.QuickPin.Infrastructure;
using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
using Quadato.QuariLio.QuickPin.Options;

namespace Quadato.QuariLio.QuickPin.Helpers {
    static class OptionFormHelper {
        public static void OpenOptionDialog() {
            var view = new OptionsForm();
            var model = new OptionsModel(new OptionsFormDao(new WindowsProxySettingsDao()));
            var pres = new OptionsPresenter(view, model);
            // Pause and Resume surround the blocking ShowDialog call, so the retriever only runs
            // again after the dialog has closed.
            ThreadedCableConfigurationRetriever.Pause();
            view.ShowDialog(NativeWindow.FromHandle(Process.GetCurrentProcess().MainWindowHandle));
            ThreadedCableConfigurationRetriever.Resume();
            view.Dispose();
        }
    }
}
