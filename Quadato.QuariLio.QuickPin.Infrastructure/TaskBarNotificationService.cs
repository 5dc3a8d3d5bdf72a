/*
 * Shows a taskbar balloon tip when the macro manager reports downloaded macros and the user's
 * options enable it; a click on the balloon runs the host action that opens the macro manager. The
 * constructor wires both handlers, so the service is active as soon as it is built. The NotifyIcon
 * stays hidden until the first notification is shown, and HideNotifications hides it again.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;
    using Quadato.Utils.Resources;

    /// <summary>
    /// Shows a notification in the taskbar when macros were downloaded and the options ask for it;
    /// clicking it opens the macro manager.
    /// </summary>
    public class TaskBarNotificationService : ITaskBarNotificationService
    {
        /// <summary>
        /// Converting a ResourceString to string gives the localised text for its id, or the
        /// English default given here when there is no translation.
        /// </summary>
        private static readonly ResourceString TXT_MACROS_DOWNLOADED_TITLE =
            new ResourceString("quadato.quarilio.quickpin.notification.macrosdownloaded.title", "QuickPin");
        private static readonly ResourceString TXT_MACROS_DOWNLOADED =
            new ResourceString("quadato.quarilio.quickpin.notification.macrosdownloaded",
                               "New cable macros were downloaded. Click here to open the macro manager.");

        private readonly NotifyIcon _notifyIcon;
        private readonly IOptionsFormDao _optionsDao;

        public TaskBarNotificationService(IMacroManager macroManager, IP8Service p8Service, IOptionsFormDao optionsDao)
        {
            // p8Service is not stored in a field; the click handler's closure captures it.
            if (macroManager == null) throw new ArgumentNullException("macroManager");
            if (p8Service == null) throw new ArgumentNullException("p8Service");
            if (optionsDao == null) throw new ArgumentNullException("optionsDao");

            _optionsDao = optionsDao;
            // The implicit conversion localises the tooltip title once, at this point, so a later
            // change of language does not update it.
            _notifyIcon = new NotifyIcon { Icon = SystemIcons.Information, Text = TXT_MACROS_DOWNLOADED_TITLE };
            _notifyIcon.BalloonTipClicked += delegate { p8Service.ExecuteAction("OpenMacroManagerAction"); };
            macroManager.MacroDownloaded += macroManager_MacroDownloaded;
        }

        private void macroManager_MacroDownloaded(object sender, EventArgs e)
        {
            // The options are reloaded on every download instead of being cached, so switching the
            // setting off takes effect for the next download.
            if (!_optionsDao.LoadOptions().TaskbarNotificationEnabled)
            {
                return;
            }

            // The icon has to be visible for its balloon to appear. The 10000 is the requested
            // display time in milliseconds, which the system may override.
            _notifyIcon.Visible = true;
            _notifyIcon.ShowBalloonTip(10000, TXT_MACROS_DOWNLOADED_TITLE, TXT_MACROS_DOWNLOADED, ToolTipIcon.Info);
        }

        public void HideNotifications()
        {
            // Hides the icon and any balloon with it. The icon is not disposed, so a later
            // download can show it again.
            _notifyIcon.Visible = false;
        }
    }
}
