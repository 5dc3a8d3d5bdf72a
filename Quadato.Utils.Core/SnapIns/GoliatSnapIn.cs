using System;
using System.Drawing;

using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using Quadato.Api.Core.Commandline;
using Quadato.Api.Core.Gui;

using Razor.SnapIns;

namespace Quadato.Utils.Core.SnapIns
{

	/// <summary>
	/// GoliatSnapIn.
	/// </summary>
	public class GoliatSnapIn : SnapIn
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public GoliatSnapIn()
		{
			// The Start and Stop events are routed to StartMyServices and StopMyServices, so
			// derived classes override those or the virtual register methods rather than
			// subscribing themselves.
			Start += new EventHandler(OnSnapInStart);
			Stop += new EventHandler(OnSnapInStop);

			// The option events are bound once in the constructor to virtual no-op handlers, so a
			// derived class only overrides the handler it needs.
			InstallCommonOptions += new EventHandler(InstallCommonOptionsSnapIn);
			InstallLocalUserOptions += new EventHandler(InstallLocalUserOptionsSnapIn);

			ReadCommonOptions += new EventHandler(ReadCommonOptionsSnapIn);
			ReadLocalUserOptions += new EventHandler(ReadLocalUserOptionsSnapIn);

			WriteCommonOptions += new EventHandler(WriteCommonOptionsSnapIn);
			WriteLocalUserOptions += new EventHandler(WriteLocalUserOptionsSnapIn);

			UpgradeCommonOptions += new EventHandler(UpgradeCommonOptionsSnapIn);
			UpgradeLocalUserOptions += new EventHandler(UpgradeLocalUserOptionsSnapIn);
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Returns the goliat interface.
		/// </summary>
		public static IGoliat Goliat
		{
			get
			{
				return Quadato.Api.Core.Goliat.Instance;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Regsters a image using a id.
		/// </summary>
		/// <param name="image">Image, that shall be registered.</param>
		/// <param name="id">Vcl identifier.</param>
		/// <param name="imageSize">Size of the image</param>
		public static void RegisterImage(Image image, Quadato.Api.Core.Identifier id, System.Drawing.Size imageSize)
		{
			// A null image is ignored, so a file that GetImage cannot load registers nothing
			// instead of throwing.
			if (null == image)
				return;

			IIdentifiedImageList list = Goliat.GetImageList(imageSize);
			list.Add(image, id);
		}

		/// <summary>
		/// Registers a image with a specific file name in the Goliat image collection.
		/// </summary>
		/// <param name="fileName">Name of the image file (absolut or relative path).</param>
		/// <param name="id">Id to register</param>
		/// <param name="imageSize">Size of the image</param>
		public static void RegisterImage(string fileName, Quadato.Api.Core.Identifier id, System.Drawing.Size imageSize)
		{
			// The file name is resolved through the application's image folder, so relative paths
			// are taken from that folder.
			RegisterImage(Goliat.CustomApplicationInfo.ImageFolder.GetImage(fileName), id, imageSize);
		}

		/// <summary>
		/// Registers all action managers.
		/// </summary>
		/// <param name="manager">The loc manager instance</param>    
		virtual protected void RegisterActions(IActionManager manager)
		{
		}

		/// <summary>
		/// Unregisters all action managers.
		/// </summary>
		/// <param name="manager">The loc manager instance</param>    
		virtual protected void UnregisterActions(IActionManager manager)
		{
		}

		/// <summary>
		/// Registers all commandline action managers.
		/// </summary>
		/// <param name="manager">The ICmdlineActionManager instance</param>    
		virtual protected void RegisterCommandlineActions(ICmdlineActionManager manager)
		{
		}

		/// <summary>
		/// Unregisters all commandline action managers.
		/// </summary>
		/// <param name="manager">The ICmdlineActionManager instance</param>    
		virtual protected void UnregisterCommandlineActions(ICmdlineActionManager manager)
		{
		}

		/// <summary>
		/// Registers all VCL library interfaces.
		/// </summary>
		/// <param name="manager">The IContextManager instance</param>    
		virtual protected void RegisterGuiManagers(IContextManager manager)
		{
		}

		/// <summary>
		/// Unregisters all VCL library interfaces.
		/// </summary>
		/// <param name="manager">The IContextManager instance</param>    
		virtual protected void UnregisterGuiManagers(IContextManager manager)
		{
		}

		/// <summary>
		/// Called when saving the administration options to the common configuration file
		/// is requested.
		/// </summary>
		virtual protected void InstallCommonOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when saving the administration options to the local user configuration file
		/// is requested.
		/// </summary>
		virtual protected void InstallLocalUserOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when reading the administration options from the common configuration file
		/// is requested.
		/// </summary>
		virtual protected void ReadCommonOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when reading the administration options from the local user configuration file
		/// is requested.
		/// </summary>
		virtual protected void ReadLocalUserOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when saving the administration options to the common configuration file
		/// is requested.
		/// </summary>
		virtual protected void WriteCommonOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when saving the administration options to the local user configuration file
		/// is requested.
		/// </summary>
		virtual protected void WriteLocalUserOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when upgrading the administration options from the common configuration file
		/// to the current version is requested.
		/// </summary>
		virtual protected void UpgradeCommonOptionsSnapIn(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when upgrading the administration options from the local user configuration file
		/// to the current version is requested.
		/// </summary>
		virtual protected void UpgradeLocalUserOptionsSnapIn(Object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Invokes all methods used to execute own administration functionality.
		/// </summary>
		override protected void StartMyServices()
		{
			// The base services are started before the registrations, so they are available while
			// actions, context handlers and commands register.
			base.StartMyServices();

			IGoliat goliat = GoliatSnapIn.Goliat;
			// Registration order is actions, then context handlers, then command-line actions.
			RegisterActions(goliat.ActionManager);
			RegisterGuiManagers(goliat.ContextManager);
			RegisterCommandlineActions(goliat.CmdlineActionManager);
		}

		/// <summary>
		/// Invokes all methods used to shut down own administration functionality.
		/// </summary>
		override protected void StopMyServices()
		{
			IGoliat goliat = GoliatSnapIn.Goliat;
			// Context handlers are unregistered before actions, and command-line actions last,
			// which is not the exact reverse of registration.
			UnregisterGuiManagers(goliat.ContextManager);
			UnregisterActions(goliat.ActionManager);
			UnregisterCommandlineActions(goliat.CmdlineActionManager);

			// The base services are stopped only after all unregistrations, mirroring the start,
			// where they come first.
			base.StopMyServices();
		}

		/// <summary>
		/// Is called when the snap-in is started.
		/// </summary>
		private void OnSnapInStart(Object sender, EventArgs e)
		{
			StartMyServices();
		}

		/// <summary>
		/// Is called when the snap-in is stopped.
		/// </summary>
		private void OnSnapInStop(Object sender, EventArgs e)
		{
			StopMyServices();
		}
		#endregion Methods;
	}
}
