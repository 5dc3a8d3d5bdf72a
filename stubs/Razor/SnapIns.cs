// Stand-in for the Razor snap-in framework: the hosting engine with its common and local user
// configurations, which starts snap-ins (install, read options, start) and stops them (write
// options, stop); and the snap-in base with the events and virtuals its subclasses use.
using System;
using System.Collections.Generic;
using Razor.Configuration;

namespace Razor.SnapIns
{
  public class SnapIn
  {
    public event EventHandler Start;
    public event EventHandler Stop;
    public event EventHandler InstallCommonOptions;
    public event EventHandler InstallLocalUserOptions;
    public event EventHandler ReadCommonOptions;
    public event EventHandler ReadLocalUserOptions;
    public event EventHandler WriteCommonOptions;
    public event EventHandler WriteLocalUserOptions;
    public event EventHandler UpgradeCommonOptions;
    public event EventHandler UpgradeLocalUserOptions;

    /// <summary>The snap-in's own services; the base has none.</summary>
    protected virtual void StartMyServices()
    {
    }

    protected virtual void StopMyServices()
    {
    }

    internal void RaiseStart()
    {
      raise(InstallCommonOptions);
      raise(InstallLocalUserOptions);
      raise(ReadCommonOptions);
      raise(ReadLocalUserOptions);
      raise(Start);
    }

    internal void RaiseStop()
    {
      raise(WriteCommonOptions);
      raise(WriteLocalUserOptions);
      raise(Stop);
    }

    private void raise(EventHandler handler)
    {
      if (handler != null)
        handler(this, EventArgs.Empty);
    }
  }

  /// <summary>The one engine of a run; Instance is null until the host creates it.</summary>
  public class SnapInHostingEngine
  {
    private readonly List<SnapIn> _snapIns = new List<SnapIn>();

    public SnapInHostingEngine()
    {
      Instance = this;
    }

    public static SnapInHostingEngine Instance { get; private set; }

    public XmlConfiguration CommonConfiguration { get; } = new XmlConfiguration();
    public XmlConfiguration LocalUserConfiguration { get; } = new XmlConfiguration();

    public void StartSnapIn(SnapIn snapIn)
    {
      _snapIns.Add(snapIn);
      snapIn.RaiseStart();
    }

    /// <summary>Stops the started snap-ins, the last started first.</summary>
    public void StopSnapIns()
    {
      for (int i = _snapIns.Count - 1; i >= 0; i--)
        _snapIns[i].RaiseStop();
      _snapIns.Clear();
    }
  }
}
