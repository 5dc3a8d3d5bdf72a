// Stand-in for the platform's smaller interfaces that the utility library implements or calls:
// file loading, exception logging, services, settings, image folders and revisions.
using System;
using System.Drawing;

namespace Quadato.Api.Core.IO
{
  /// <summary>A loader made by a factory for one kind of file.</summary>
  public interface IFileLoader
  {
  }

  public interface IFileLoaderFactory
  {
    IFileLoader CreateLoader();
    Type LoaderType { get; }
  }

  public interface IFileTypeRecognizer
  {
    string DisplayName { get; }
    string[] FileExtensions { get; }
    Identifier FileType { get; }
    bool IsKnownFileType(string fileName);
    void Open(string fileName, string[] args);
  }
}

namespace Quadato.Api.Core.Exceptions
{
  public interface IExceptionLogger
  {
    void LogException(Exception exception);
  }
}

namespace Quadato.Api.Core.Services
{
  public interface IServiceRequester
  {
    void OnServiceStarted(object service, Type serviceType, object context);
    void OnBeforeServiceStoped(Type serviceType, object context);
  }

  public interface IGoliatServiceProvider
  {
    object GetService(Type serviceType, object context);
  }
}

namespace Quadato.Api.Core.Settings
{
  public interface ISettingsSerializable
  {
    /// <summary>Sets every setting back to its default.</summary>
    void Reset();
  }
}

namespace Quadato.Api.Core.Resources
{
  public interface IImageFolder
  {
    Image GetImage(string imageFileName);
    Icon GetIcon(string iconFileName);
    bool IsImage(string imageFileName);
    bool IsIcon(string iconFileName);
  }
}

namespace Quadato.Api.Core.Tools
{
  /// <summary>A changing object's change count, compared for equality only.</summary>
  public interface IRevision
  {
    uint Revision { get; }
  }
}
