using System;
using QPin.Diagnostics;
using Quadato.QuariLio.QuickPin.Infrastructure.Api;
using QPin.Api.P8Addin.Tools;
using System.Diagnostics;
using Quadato.Utils.Core.Diagnostics;
using QPin.Api.P8Addin.Connection;
using Quadato.QuariLio.QuickPin.Persistence.Api;

namespace Quadato.QuariLio.QuickPin.Infrastructure.Persistence
{
	using System.Windows.Forms;
	using QPin.Tools.P8Addin.Connection;

	///<summary>
	///Represents the thread that periodically retrieves cable configurations and macros from the server.
	///</summary>
	public class ThreadedCableConfigurationRetriever : IDisposable
	{
		///<summary>
		///Lock guarding access to the single instance.
		///</summary>
		private static object _lock = new object();

		#region Constants

		private const int TEN_SECONDS = 10*1000;

		#endregion

		private CableConfigurationRetrievingThread _checkingThread;

		private static ThreadedCableConfigurationRetriever _instance;

		#region Constructor

		///<summary>
		///Creates the retriever with the checking period read from the options.
		///</summary>
		private ThreadedCableConfigurationRetriever()
		{
			// Ten seconds is the fallback period when loading the options throws. The error is
			// logged and construction still completes.
			int webServiceCheckingPeriod = TEN_SECONDS;
			try
			{
				var optionsFormDao = new OptionsFormDao(new WindowsProxySettingsDao());
				webServiceCheckingPeriod = optionsFormDao.LoadOptions().
					WebServiceCheckingPeriod;
			}
			catch (Exception exception)
			{
				QPinLog.Error(
					"Exception thrown in the constructor of ThreadedCableConfigurationRetriever",
					exception);
			}
			_checkingThread = new CableConfigurationRetrievingThread(webServiceCheckingPeriod);
		}

		#endregion

		#region	Initialize()

		///<summary>
		///Initialize a new Instance of ThreadedCableConfigurationRetriever
		///</summary>
		public static void Initialize()
		{
			lock (_lock)
			{
				// Repeated calls are no-ops, so only one worker ever exists until Deinitialize
				// clears the instance.
				if (_instance != null)
				{
					return;
				}
				_instance = new ThreadedCableConfigurationRetriever();
				_instance.start();
			}
		}

		#endregion

		private void start()
		{
			// The handler is attached before Start so the worker never ticks without a handler.
			_checkingThread.OnCheckNow += retrieveChangesFromServer;
			_checkingThread.Start();
			// The worker is left paused, so periodic checks begin only after Resume. Pause takes
			// _lock again while Initialize already holds it; Monitor locks are reentrant on the
			// same thread.
			Pause();
		}

		private static void retrieveChangesFromServer()
		{
			var macroManagerFactory = new MacroManagerFactory();
			IMacroManager macroManager = macroManagerFactory.Create();

			//Read Parameters from Options
			var optionsFormDao = new OptionsFormDao(new WindowsProxySettingsDao());
			IQuariLioOptions options = optionsFormDao.LoadOptions();
			string webServiceUrl = options.P8AddinFileServiceUrl;

			// A failure here surfaces as WebRequestFailedException and is not caught in this
			// method, so neither configurations nor macros are processed.
			var helper = createConfigurationInfoCommunicationHelper(options, webServiceUrl);

			// Configurations are updated before macros are downloaded. A failed update is logged
			// and the download still runs.
			updateConfigurations(macroManager, helper);

			macroManager.DownloadMacros(helper);
		}

		private static ConfigurationInfoCommunicationHelper createConfigurationInfoCommunicationHelper(IQuariLioOptions options,
			string webServiceUrl)
		{
			try
			{
				// A proxy is passed only when the options require one; otherwise the connection
				// gets null.
				return new ConfigurationInfoCommunicationHelper(
					new P8AddinFileServiceConnection(
					webServiceUrl, options.IsProxyRequired ? WebProxyFactory.Create() : null));
			}
			catch (Exception exception)
			{
				throw new WebRequestFailedException(
					Tracer.FormatException(exception));
			}
		}

		private static void updateConfigurations(IMacroManager macroManager,
			ConfigurationInfoCommunicationHelper helper)
		{
			// Only these two web failures are logged and swallowed; any other exception propagates
			// to the caller.
			try
			{
				macroManager.UpdateConfigurations(helper.GetConfigurations(macroManager.UserId));
			}
			catch (System.Net.WebException webException)
			{
				QPinLog.Error("Unable to update configurations.\n\tException: {0}.", webException);
			}
			catch (WebRequestFailedException webException)
			{
				QPinLog.Error("Unable to update configurations.\n\tException: {0}.", webException);
			}
		}

		#region Pause(), Resume()

		///<summary>
		///Pauses the local query thread.
		///</summary>
		public static void Pause()
		{
			lock (_lock)
			{
				// Calls before Initialize or after Deinitialize are logged and ignored.
				if (_instance == null)
				{
					QPinLog.ForLocation(new StackTrace(), "_instance not initialized");
					return;
				}
				_instance._checkingThread.Pause();
			}
		}

		///<summary>
		///Resumes the local query thread.
		///</summary>
		public static void Resume()
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					QPinLog.ForLocation(new StackTrace(), "_instance not initialized");
					return;
				}
				_instance._checkingThread.Resume();
			}
		}

		#endregion

		///<summary>
		///Retrieves the changes from the server immediately on the calling thread.
		///</summary>
		public static void CheckNow()
		{
			// This needs no Initialize and does not go through the worker. Exceptions not handled
			// inside reach the caller.
			retrieveChangesFromServer();
		}

		#region Disposal

		///<summary>
		///Finalizes the ThreadedCableConfigurationRetriever
		///</summary>
		~ThreadedCableConfigurationRetriever()
		{
			Dispose(false);
		}

		///<summary>
		///Disposes the retriever.
		///</summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		///<summary>
		///Disposes the retriever. An instance of <see cref="ThreadedCableConfigurationRetriever"/>
		///becomes unusable after calling Dispose.
		///</summary>
		///<param name="disposing">Indicating whether called in Dispose or in the destructor.</param>
		private void Dispose(bool disposing)
		{
			// The thread object is disposed only from Dispose, never from the finalizer.
			if (disposing)
			{
				_checkingThread.Dispose();
			}
			_checkingThread = null;
		}

		///<summary>
		///Disposes all pertinent resources. 
		///</summary>
		public static void Deinitialize()
		{
			if (_instance == null)
			{
				// we're not initialized, so nothing to do.
				return;
			}
			_instance.Dispose();
			// Clearing the instance lets a later Initialize create a fresh worker.
			_instance = null;
		}

		#endregion
	}
}
