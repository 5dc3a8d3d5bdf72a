/*
 * Starts a dedicated background thread that runs a Windows Forms message loop for the add-in. Init
 * runs on the calling thread: it forces a Windows Forms synchronization context there, captures it
 * with that thread's id, and hands both to the new thread. That thread builds the GuiSynchronizer,
 * initializes the threaded retriever, creates a macro manager and then pumps messages.
 * Synchronizer stays null until the new thread has assigned it.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure.Synchronization
{
    using System.Threading;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;
    using Quadato.QuariLio.QuickPin.Infrastructure.Persistence;
    using System.Windows.Forms;

    public static class GuiSynchronization
    {
        /// <summary>
        /// Reads the static field directly, so it can still be null right after Init returns.
        /// </summary>
        public static IGuiSynchronizer Synchronizer { get { return _synchronizer; } }

        public static void Init()
        {
            var thread = new Thread(startAddinMessagePump);
            thread.Name = "QuickPin.AddIn";
            thread.IsBackground = true;
            thread.Priority = ThreadPriority.BelowNormal;
            // Must precede reading SynchronizationContext.Current, since creating a control
            // installs a Windows Forms context on a thread that has none.
            forceSynchronizationContextCreation();
            var synchronizationContext = SynchronizationContext.Current;
            var synchronizationContextData =
                new SynchronizationContextData(Thread.CurrentThread.ManagedThreadId, synchronizationContext);
            thread.Start(synchronizationContextData);
        }

        private static void startAddinMessagePump(object synchronizationContextDataObject)
        {
            // Singleton
            if (_synchronizer != null)
            {
                // A second Init still starts a thread, but that thread ends here without running a
                // message loop.
                return;
            }
            _synchronizer = new GuiSynchronizer((SynchronizationContextData)synchronizationContextDataObject);
            ThreadedCableConfigurationRetriever.Initialize();
            forceNotificationIconCreation();
            // Runs a message loop with no main form on this thread; being a background thread, it
            // does not keep the process alive.
            Application.Run();
        }

        private static void forceSynchronizationContextCreation()
        {
            var dummyForm = new Form();
            dummyForm.CreateControl();
        }

        private static void forceNotificationIconCreation()
        {
            var macroManagerFactory = new MacroManagerFactory();
            macroManagerFactory.Create();
        }

        private static IGuiSynchronizer _synchronizer;
    }
}
