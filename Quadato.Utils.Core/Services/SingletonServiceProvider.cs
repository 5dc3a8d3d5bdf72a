using System;
using Quadato.Api.Core.Services;

namespace Quadato.Utils.Core.Services
{
	/// <summary>
	/// Singleton provider implementation
	/// </summary>
	/// <remarks><para>This class takes a service in the ctor and return it for any request</para>
	/// <para>See also <see cref="IGoliatServiceProvider"/>, <see cref="IServiceRequester"/> and <see cref="Goliat"/></para></remarks>
	public class SingletonServiceProvider : IGoliatServiceProvider
	{
		/// <summary>
		/// Returns the same instance for every type and context, so one provider must not be
		/// registered for services of different kinds.
		/// </summary>
		private object _service;

		/// <summary>
		/// ctor
		/// </summary>
		/// <exception cref="System.ArgumentNullException">If service is null</exception>
		public SingletonServiceProvider(object service)
		{
			if (service == null)
				throw new ArgumentNullException ("service");
			_service = service;
		}

		/// <summary>
		/// Provides the service.
		/// </summary>
		/// <param name="context"> Could be <c>null</c> if there is no bounded service context. </param>
		public object GetService(Type serviceType, object context)
		{
			return _service;
		}
	}
}
