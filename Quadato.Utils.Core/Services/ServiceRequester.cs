using System;

using Quadato.Api.Core;
using Quadato.Api.Core.Services;

namespace Quadato.Utils.Core.Services
{
	/// <summary>
	/// Base class for service requesters
	/// </summary>
	/// <remarks>
	/// Derive from this class and implement <see cref="OnServiceStarted"/> and <see cref="OnBeforeServiceStopped"/>.
	/// </remarks>
	public abstract class ServiceRequester<T> : Disposable
	{
		#region Type definitions
		private class PrivateServiceRequester : IServiceRequester
		{
			private ServiceRequester<T>  _owner;
			private readonly object      _context;
			private T _service;

			public PrivateServiceRequester(ServiceRequester<T> serviceRequester)
			{
				_owner = serviceRequester;
				// Registration takes place in the constructor, so the service may arrive before
				// the derived class's constructor has run.
				Goliat.AddServiceRequester(this, typeof(T), null);
			}

			public PrivateServiceRequester(ServiceRequester<T> serviceRequester, object context)
			{
				if (context == null) {
					throw new ArgumentNullException("context");
				}
				_owner  = serviceRequester;
				_context = context;
				Goliat.AddServiceRequester(this, typeof(T), _context);
			}

			public void Unregister()
			{
				Goliat.RemoveServiceRequester(this, typeof(T), _context);
				// Sends the stop notification itself so the owner drops the service and gets
				// OnBeforeServiceStopped before its link is cut.
				OnBeforeServiceStoped(typeof(T), _context);
				_owner  = null;
			}

			public void OnServiceStarted(object service, Type serviceType, object context)
			{
				// Compared by reference, so only the exact context object given at registration
				// matches; with no context only null matches.
				if (context != _context) return;
				_service  = (T)service;  
				_owner.Service = _service;
			}

			public void OnBeforeServiceStoped(Type serviceType, object context)
			{
				if (context != _context) return;
				_service  = default(T);
				_owner.Service = _service;
			}
		}
		#endregion Type definintions

		#region Private area
		private T _service;
		private PrivateServiceRequester _privateServiceRequester;
		#endregion Private area

		#region Public area
		/// <summary>
		/// On Service started.
		/// </summary>
		/// <remarks>
		/// This can be implemented by derived classes.
		/// It is called if the requested service has been started.
		/// </remarks>
		protected abstract void OnServiceStarted();

		/// <summary>
		/// On Service stopped.
		/// </summary>
		/// <remarks>
		/// This can be implemented by derived classes.
		/// It is called if the requested service is about to be stopped.
		/// </remarks>
		protected abstract void OnBeforeServiceStopped();
		#endregion Public area

		#region Constructor/Destructor
		/// <summary>
		/// Ctor
		/// </summary>
		protected ServiceRequester()
		{
			_privateServiceRequester = new PrivateServiceRequester(this);
		}

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="context"> Use context if the service is specified to be
		/// used in a bounded manner. This would mean that the context is specified
		/// as well when publishing the service. </param>
		protected ServiceRequester(object context)
		{
			_privateServiceRequester = new PrivateServiceRequester(this, context);
		}

		/// <summary>
		/// Interface IDisposable implementation.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Unregistration only happens on an explicit Dispose; a finalizer path just drops the
			// references.
			if (disposing)
			{
				_privateServiceRequester.Unregister();
			}
			_privateServiceRequester = null;
			_service = default(T);
		}
		#endregion

		/// <summary>
		/// The requested service
		/// </summary>
		/// <remarks>
		/// <para>WARNING!!! Do not just react on different services coming and going to the service consumer.
		/// You have to check if the actual valid service is none or it's already another one. Or in other words, 
		/// you only have the information that an update happens, but you don't get 
		/// informed if the value changed. "None" means that there is no service request possible at all. 
		/// So this means that in most of the cases you can react on publishing a new correct service.</para>
		/// <para>Furthermore be aware that if you received a valid service at first after application start,
		/// this does not mean that the service is valid forever. It may happen (even if it is very unusual) that 
		/// another application will provide the service on publishing and the original service will go away on unpublishing.
		/// So the service consumer has to keep watch of this, especially in the <see cref="OnBeforeServiceStopped"/>
		/// method.</para></remarks>
		protected T Service 
		{ 
			get
			{
				return _service;
			}
			private set
			{
				// Passing the same service again, or default while none is held, does nothing, so
				// each callback fires once per change.
				if ( object.Equals( value, _service ) )
					return;

				// Default(T) means the service is going away: the handler runs while the old
				// service is still readable and only then is it cleared.
				if ( object.Equals( value, default(T) ) ) 
				{
					OnBeforeServiceStopped();
					_service = value;
				}
				else
				{
					// The new service is stored before the handler runs so that it can use it.
					_service = value;
					OnServiceStarted();
				}
			}
		}
	}
}
