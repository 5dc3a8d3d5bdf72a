// Stand-in for the maker's application platform (its "Goliat" facade): one application object
// holding the managers, the image lists and the service registry; the static Goliat hands every
// call on to Goliat.Instance. Only what the utility library (Quadato.Utils.Core) calls, plus the few calls a host
// makes (publishing a service, undo/redo, opening and closing models).
using System;
using System.Collections.Generic;
using System.Drawing;
using Quadato.Api.Core.Actions;
using Quadato.Api.Core.Commandline;
using Quadato.Api.Core.Gui;
using Quadato.Api.Core.Host;
using Quadato.Api.Core.Model;
using Quadato.Api.Core.Model.Transaction;
using Quadato.Api.Core.Resources;
using Quadato.Api.Core.Services;
using Quadato.Api.Core.UndoRedo;

namespace Quadato.Api.Core
{
  /// <summary>An id; ToString gives the raw id, equal ids are equal.</summary>
  public class Identifier
  {
    public static readonly Identifier Empty = new Identifier(string.Empty);
    private readonly string _id;

    public Identifier(string id)
    {
      _id = id ?? string.Empty;
    }

    public override string ToString() { return _id; }
    public override bool Equals(object obj) { return obj is Identifier && ((Identifier)obj)._id == _id; }
    public override int GetHashCode() { return _id.GetHashCode(); }
  }

  public interface IIdentifiable
  {
    Identifier Id { get; }
  }

  public enum Locations
  {
    ShellCommonDocument
  }

  public interface IGoliat
  {
    IUndoRedoManager UndoRedoManager { get; }
    ITransactionManager TransactionManager { get; }
    ModelManager ModelManager { get; }
    GuiManager GuiManager { get; }
    LocationManager LocationManager { get; }
    CustomApplicationInfo CustomApplicationInfo { get; }
    IActionManager ActionManager { get; }
    IContextManager ContextManager { get; }
    ICmdlineActionManager CmdlineActionManager { get; }
    IIdentifiedImageList GetImageList(Size imageSize);
    object GetService(Type serviceType, object context);
    void AddServiceRequester(IServiceRequester requester, Type serviceType, object context);
    void RemoveServiceRequester(IServiceRequester requester, Type serviceType, object context);
  }

  /// <summary>The platform as seen through its static facade.</summary>
  public static class Goliat
  {
    public static IGoliat Instance { get; set; } = new GoliatApplication();

    public static IUndoRedoManager UndoRedoManager { get { return Instance.UndoRedoManager; } }
    public static ITransactionManager TransactionManager { get { return Instance.TransactionManager; } }
    public static ModelManager ModelManager { get { return Instance.ModelManager; } }
    public static GuiManager GuiManager { get { return Instance.GuiManager; } }
    public static LocationManager LocationManager { get { return Instance.LocationManager; } }
    public static CustomApplicationInfo CustomApplicationInfo { get { return Instance.CustomApplicationInfo; } }

    public static IIdentifiedImageList GetImageList(Size imageSize) { return Instance.GetImageList(imageSize); }
    public static object GetService(Type serviceType, object context) { return Instance.GetService(serviceType, context); }

    public static void AddServiceRequester(IServiceRequester requester, Type serviceType, object context)
    {
      Instance.AddServiceRequester(requester, serviceType, context);
    }

    public static void RemoveServiceRequester(IServiceRequester requester, Type serviceType, object context)
    {
      Instance.RemoveServiceRequester(requester, serviceType, context);
    }
  }
}

namespace Quadato.Api.Core.Host
{
  /// <summary>
  /// The application object: working undo/redo, transaction and model managers, one image list per
  /// image size, and services published by context (the context compared by reference).
  /// </summary>
  public class GoliatApplication : IGoliat
  {
    private readonly Dictionary<Size, IIdentifiedImageList> _imageLists = new Dictionary<Size, IIdentifiedImageList>();
    private readonly List<Tuple<Type, object, IGoliatServiceProvider>> _providers = new List<Tuple<Type, object, IGoliatServiceProvider>>();
    private readonly List<Tuple<Type, object, IServiceRequester>> _requesters = new List<Tuple<Type, object, IServiceRequester>>();

    public IUndoRedoManager UndoRedoManager { get; set; } = new UndoRedoManager();
    public ITransactionManager TransactionManager { get; set; } = new TransactionManager();
    public ModelManager ModelManager { get; } = new ModelManager();
    public GuiManager GuiManager { get; } = new GuiManager();
    public LocationManager LocationManager { get; } = new LocationManager();
    public CustomApplicationInfo CustomApplicationInfo { get; } = new CustomApplicationInfo();
    public IActionManager ActionManager { get; set; }
    public IContextManager ContextManager { get; set; }
    public ICmdlineActionManager CmdlineActionManager { get; set; }

    public IIdentifiedImageList GetImageList(Size imageSize)
    {
      IIdentifiedImageList list;
      if (!_imageLists.TryGetValue(imageSize, out list))
        _imageLists[imageSize] = list = new IdentifiedImageList(imageSize);
      return list;
    }

    public object GetService(Type serviceType, object context)
    {
      IGoliatServiceProvider provider = findProvider(serviceType, context);
      return provider == null ? null : provider.GetService(serviceType, context);
    }

    /// <summary>A requester gets the service at once if it is published already, else when it is.</summary>
    public void AddServiceRequester(IServiceRequester requester, Type serviceType, object context)
    {
      _requesters.Add(Tuple.Create(serviceType, context, requester));
      object service = GetService(serviceType, context);
      if (service != null)
        requester.OnServiceStarted(service, serviceType, context);
    }

    public void RemoveServiceRequester(IServiceRequester requester, Type serviceType, object context)
    {
      _requesters.RemoveAll(r => r.Item3 == requester && r.Item1 == serviceType && r.Item2 == context);
    }

    /// <summary>The host publishes a service; its requesters are told.</summary>
    public void PublishService(Type serviceType, IGoliatServiceProvider provider, object context)
    {
      _providers.Add(Tuple.Create(serviceType, context, provider));
      foreach (var r in _requesters.FindAll(r => r.Item1 == serviceType && r.Item2 == context))
        r.Item3.OnServiceStarted(provider.GetService(serviceType, context), serviceType, context);
    }

    /// <summary>The host withdraws a service; its requesters are told before it goes.</summary>
    public void UnpublishService(Type serviceType, object context)
    {
      foreach (var r in _requesters.FindAll(r => r.Item1 == serviceType && r.Item2 == context))
        r.Item3.OnBeforeServiceStoped(serviceType, context);
      _providers.RemoveAll(p => p.Item1 == serviceType && p.Item2 == context);
    }

    private IGoliatServiceProvider findProvider(Type serviceType, object context)
    {
      var entry = _providers.Find(p => p.Item1 == serviceType && p.Item2 == context);
      return entry == null ? null : entry.Item3;
    }
  }

  /// <summary>Where the application finds its images and which icon file is its own.</summary>
  public class CustomApplicationInfo
  {
    public IImageFolder ImageFolder { get; set; }
    public string ApplicationIcon { get; set; } = string.Empty;
  }

  /// <summary>The folders the platform knows by name.</summary>
  public class LocationManager
  {
    public string GetAbsoluteLocation(Locations location)
    {
      return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
    }
  }
}
