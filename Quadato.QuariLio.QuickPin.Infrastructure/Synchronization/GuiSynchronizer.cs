/*
 * Captures the host's GUI thread as a thread id paired with its SynchronizationContext, and uses
 * that pair to run delegates on it. GuiSynchronizer compares the calling thread's id with the
 * stored id: on a match the delegate runs inline, and otherwise SynchronizationContext.Send
 * dispatches it and blocks the caller until it has finished. Both values have to come from the GUI
 * thread itself for the inline path to be taken there.
 */
namespace Quadato.QuariLio.QuickPin.Infrastructure.Synchronization
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using Quadato.QuariLio.QuickPin.Infrastructure.Api;

    /// <summary>
    /// The host's GUI thread: its id and its synchronization context.
    /// </summary>
    public class SynchronizationContextData
    {
        private readonly int _managedThreadId;
        private readonly SynchronizationContext _synchronizationContext;

        public SynchronizationContextData(int managedThreadId, SynchronizationContext synchronizationContext)
        {
            // Only the context is checked; any int is accepted as the thread id.
            if (synchronizationContext == null)
            {
                throw new ArgumentNullException("synchronizationContext");
            }

            _managedThreadId = managedThreadId;
            _synchronizationContext = synchronizationContext;
        }

        public int ManagedThreadId
        {
            get { return _managedThreadId; }
        }

        public SynchronizationContext SynchronizationContext
        {
            get { return _synchronizationContext; }
        }
    }

    /// <summary>
    /// Runs code on the host's GUI thread: directly when called there, else through its
    /// synchronization context, waiting until it has run.
    /// </summary>
    public class GuiSynchronizer : IGuiSynchronizer
    {
        private readonly SynchronizationContextData _data;

        public GuiSynchronizer(SynchronizationContextData synchronizationContextData)
        {
            if (synchronizationContextData == null)
            {
                throw new ArgumentNullException("synchronizationContextData");
            }

            _data = synchronizationContextData;
        }

        public void Invoke(MethodInvoker method)
        {
            // On the GUI thread the delegate runs synchronously on the caller's own stack, without
            // going through the context.
            if (Thread.CurrentThread.ManagedThreadId == _data.ManagedThreadId)
            {
                method();
                return;
            }

            // Send blocks until the delegate has run. The anonymous method adapts the
            // MethodInvoker to SendOrPostCallback, and the null is the unused state argument.
            _data.SynchronizationContext.Send(delegate { method(); }, null);
        }
    }
}
