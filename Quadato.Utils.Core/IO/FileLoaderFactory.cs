using System;
using Quadato.Api.Core.IO;
using Quadato.Api.Core;

namespace Quadato.Utils.Core.IO
{
  /// <summary>
  /// Factory for creating an IFileLoader of type <typeparamref name="TLoader"/> to create file loaders. 
  /// </summary>
  /// <typeparam name="TLoaderType">Interface defining the services of the loader.</typeparam>
  /// <typeparam name="TLoader">Class to create for file loading.</typeparam>
  public class FileLoaderFactory<TLoaderType, TLoader> : IFileLoaderFactory
		where TLoader : class, IFileLoader, new()
	{
		#region IFileLoaderFactory Members

		/// <summary>
		/// <see cref="Quadato.Api.Core.IO.IFileLoaderFactory.CreateLoader">see
		/// Quadato.Api.Core.IO.IFileLoaderFactory.CreateLoader()</see>
		/// </summary>
		/// <returns>created file loader</returns>
		public IFileLoader CreateLoader()
		{
			// The new() constraint requires a public parameterless constructor. Every call returns
			// a fresh loader.
			return new TLoader();
		}

		/// <summary>
		/// <see cref="Quadato.Api.Core.IO.IFileLoaderFactory.LoaderType">see
		/// Quadato.Api.Core.IO.IFileLoaderFactory.LoaderType</see>
		/// </summary>
		public Type LoaderType
		{
      // Registration is keyed by TLoaderType, not TLoader. Nothing here checks that TLoader
      // implements TLoaderType.
      get { return typeof(TLoaderType); }
		}

		#endregion
	}
}
