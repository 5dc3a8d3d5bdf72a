/*
 * Serves as the abstract base for file type recognizers. Subclasses supply the display name,
 * extensions, type identifier, recognition and opening, while the base keeps a map from loader
 * type to factory. GetFileLoader creates a new loader from the registered factory on each call and
 * returns null for unknown types. Registration and removal are keyed only by the factory's
 * LoaderType.
 */
using Quadato.Api.Core;
using Quadato.Api.Core.IO;
using System;
using System.Collections.Generic;
using System.IO;

namespace Quadato.Utils.Core.IO
{
  /// <summary>
  /// Base implementation for a custom file type recognizer, providing append/read access to attributes
  /// within the registered context of the file type recognizer, meaning that it provides a context instance
  /// which is handled in the File/Open dialog.
  /// </summary>
  public abstract class FileTypeRecognizerBase : IFileTypeRecognizer
  {
		#region Member variables

    /// <summary>
    /// The map is keyed by each factory's LoaderType, so only one factory can exist per loader
    /// type.
    /// </summary>
    private readonly Dictionary<Type, IFileLoaderFactory> _loaderFactories = new Dictionary<Type, IFileLoaderFactory>();		
		#endregion


    #region Construction

    protected FileTypeRecognizerBase()
    {
    }
    #endregion


    #region IFileTypeRecognizer members

    public abstract string DisplayName { get; }


    public abstract string[] FileExtensions { get; }


    public abstract Identifier FileType { get; }


    public abstract bool IsKnownFileType(string fileName);


    public abstract void Open(string fileName, string[] args);
    #endregion


    #region File loader registration interface

    public virtual IFileLoader GetFileLoader(Type loaderType)
    {
      if (loaderType == null)
        throw new ArgumentNullException("loaderType");

      // An unregistered type gives null rather than an exception, so callers must check the
      // result.
      if (_loaderFactories.ContainsKey(loaderType))
        return _loaderFactories[loaderType].CreateLoader();
      else
        return null;
    }


    public virtual void RegisterFactory(IFileLoaderFactory fileLoaderFactory)
    {
      if (fileLoaderFactory == null)
        throw new ArgumentNullException();
      // Registering a second factory for the same LoaderType throws, even when it is the same
      // instance.
      if (_loaderFactories.ContainsKey(fileLoaderFactory.LoaderType))
        throw new InvalidOperationException("fileLoader is already registered.");
      _loaderFactories.Add(fileLoaderFactory.LoaderType, fileLoaderFactory);
    }


    public virtual void UnregisterFactory(IFileLoaderFactory fileLoaderFactory)
    {
      if (fileLoaderFactory == null)
        throw new ArgumentNullException();	
      if (!_loaderFactories.ContainsKey(fileLoaderFactory.LoaderType))
				throw new InvalidOperationException("fileLoader is not registered.");
      // Removal goes by key, so a different factory instance that reports the same LoaderType
      // removes the registered one.
      _loaderFactories.Remove(fileLoaderFactory.LoaderType);
    }
    #endregion


  }
}
