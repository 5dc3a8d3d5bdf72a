/*
 * Declares the contracts through which the add-in's infrastructure reaches its collaborators: the
 * macro manager, the host, the options and proxy-settings stores, the cable configuration
 * descriptors, taskbar notifications, the saved session list and the GUI thread. Among the classes
 * that follow, TaskBarNotificationService subscribes to IMacroManager.MacroDownloaded, reads
 * IOptionsFormDao.LoadOptions on each such event and calls IP8Service.ExecuteAction when its
 * balloon is clicked. SessionListSerializer implements ISessionListSerializer, and GuiSynchronizer
 * implements IGuiSynchronizer.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure.Api
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using QPin.Api.P8Addin.Connection;
    using QPin.Api.P8Addin.Serialization;
    using QPin.Tools.P8Addin.Connection;
    using Quadato.QuariLio.QuickPin.Persistence.Api;
    using Quadato.QuariLio.QuickPin.Persistence.ConfigurationData;

    /// <summary>
    /// Callback with no arguments, used by IMacroManager.OnConfigurationListChanged, so a handler
    /// that needs the new list has to read it again from the manager.
    /// </summary>
    public delegate void ConfigurationListChanged();

    /// <summary>
    /// The user's list of cable configurations, kept in step with the server, and the macros
    /// downloaded for them.
    /// </summary>
    public interface IMacroManager
    {
        List<CableConfiguration> ValidSessionsConfigurations { get; }
        bool CanAccessWebServices { get; }
        Guid UserId { get; }
        void DownloadMacros(ConfigurationInfoCommunicationHelper communicationHelper);
        string GetHashedSessionId();
        string CreateNewSessionId();
        bool IsKnownConfiguration(string configurationId);
        bool RemoveCableConfiguration(CableConfiguration cableConfiguration);
        void SaveCableConfigurations();
        void HelpRequested();
        bool IsP8ProjectOpened();
        void PauseCableConfigurationRetreiver();
        void ResumeCableConfigurationRetreiver();
        void UpdateConfigurations(IConfigurationInfoWebContract[] configurationsFromWeb);
        void InsertCableConfigurationMacro(CableConfiguration cableConfiguration);
        /// <summary>
        /// TaskBarNotificationService subscribes to this in its constructor and shows a balloon tip
        /// each time it is raised, if the options allow it.
        /// </summary>
        event EventHandler MacroDownloaded;
        event ConfigurationListChanged OnConfigurationListChanged;
    }

    /// <summary>
    /// The add-in's access to the host. The objects are the host's; a wrong kind gives an
    /// ArgumentException.
    /// </summary>
    public interface IP8Service
    {
        bool SuppressConsoleMessages { get; set; }
        int PrintMessageRequestesCount { get; set; }
        void ClearConsoleMessages(object project, int messageId);
        void ExecuteAction(string actionName);
        string GetCableOuterDiameter(object cable);
        int GetConnectionDefinitionIndex(object connectionDefinitionPoint);
        void InsertMacro(string macroFilePath);
        bool IsConnectionDefinitionIndexAvailable(object connectionDefinitionPoint);
        bool IsProjectPageOpened();
        string GetTalsaniaConfigurationId(object function);
        string GetTalsaniaMaterialNumber(object function);
        string GetSynchronizationData(object cable);
        object GetOpenedProject();
        object GetSelectedTalsaniaCable();
        void SetSynchronizationData(object cable, string synchronizationData);
        bool SomeSchemeElementsAreSelected();
        void PrintConsoleMessage(object project, int errorNumber, string message, object messageOwner);
        void RemoveTalsaniaMetadataFromCable(object cable);
        bool WasQuickPinSchemaSelected(object project);
    }

    /// <summary>
    /// TaskBarNotificationService calls LoadOptions afresh on every macro download, so a changed
    /// setting applies to the next download.
    /// </summary>
    public interface IOptionsFormDao
    {
        IQuariLioOptions LoadOptions();
        void SaveOptions(IQuariLioOptions optionsSettings);
    }

    public interface IWindowsProxySettingsDao
    {
        WindowsProxySettingsDescriptor Load();
    }

    public interface ICableConfigurationDescriptorProvider
    {
        void CheckService();
        bool IsCableValidationAllowed(string configurationId);
        CableConfigurationDescriptor GetDescriptor(string configurationId);
    }

    public interface ITaskBarNotificationService
    {
        void HideNotifications();
    }

    /// <summary>
    /// SessionListSerializer implements this; its Load returns an empty UserConfigurations when
    /// nothing was saved, and its Save rejects null.
    /// </summary>
    public interface ISessionListSerializer
    {
        UserConfigurations Load();
        void Save(UserConfigurations userConfigurations);
    }

    /// <summary>Runs code on the host's GUI thread.</summary>
    public interface IGuiSynchronizer
    {
        /// <summary>
        /// GuiSynchronizer runs the delegate inline when called on the GUI thread. From any other
        /// thread it blocks the caller until the GUI thread has run the delegate, so the caller
        /// must not hold anything the GUI thread is waiting on.
        /// </summary>
        void Invoke(MethodInvoker method);
    }
}
