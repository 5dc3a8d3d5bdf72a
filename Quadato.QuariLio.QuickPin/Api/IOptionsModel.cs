/*
 * Declares a contract for editing settings, with read-write properties for download path, taskbar
 * notification, proxy connection and marking, plus methods that save them and load them as an
 * IQuariLioOptions.
 */
using Quadato.QuariLio.QuickPin.Domain;
using Quadato.QuariLio.QuickPin.Persistence.Api;

namespace Quadato.QuariLio.QuickPin.Api
{
    public interface IOptionsModel
    {
        #region Methods

        void SaveOptionsSettings();
        IQuariLioOptions LoadOptionsSettings();

        #endregion // Methods

        #region Properties

        string MacroDownloadPath { get; set; }
        bool TaskbarNotificationChecked { get; set; }
        string Proxy { get; set; }
        /// <summary>
        /// ProxyPort is a plain int, so this contract sets no port range.
        /// </summary>
        int ProxyPort { get; set; }
        string ProxyUser { get; set; }
        string ProxyPassword { get; set; }
        bool ProxyRequired { get; set; }
        char MarkingSeparator { get; set; }
        MarkingGenerationMode MarkingGenerationMode { get; set; }

        #endregion // Properties
    }
}
