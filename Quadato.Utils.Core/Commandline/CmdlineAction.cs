using System;
using Quadato.Api.Core.Commandline;


namespace Quadato.Utils.Core.Commandline
  {
  //<summary>Implementation of ICmdlineAction interface abstractions from Quadato Api.</summary>
  public class CmdlineAction : ICmdlineAction, Quadato.Api.Core.IIdentifiable
    {
    //<summary>Storage for delegate instance.</summary>
    Quadato.Api.Core.Commandline.ICmdlineActionDelegate _delegate;
    //<summary>Unique identifier.</summary>
    Quadato.Api.Core.Identifier _id;
    //<summary>Command line arguments.</summary>
    Quadato.Api.Core.Commandline.RequiredArgs _params = new Quadato.Api.Core.Commandline.RequiredArgs();
    //<summary>Label - abstraction of human readable string.</summary>
    string _label = "No name command line";
    //<summary>Constructor.</summary>
    public CmdlineAction ( Quadato.Api.Core.Commandline.ICmdlineActionDelegate aDelegate )
      {
      // Qualifier keeps its default empty RequiredArgs and Label its default text; only the
      // delegate is set.
      _delegate = aDelegate;
      }
    //<summary>Constructor.</summary>
    public CmdlineAction ( Quadato.Api.Core.Commandline.ICmdlineActionDelegate  aDelegate , Quadato.Api.Core.Commandline.RequiredArgs aParams )
      {
      _delegate = aDelegate;
      // Replaces the empty default argument set; a null passed here is stored as is, so Qualifier
      // can then return null.
      _params = aParams;
      }
    //<summary>Default constructor.</summary>
    public CmdlineAction()
      {
      }
    //<summary>Property is to get label.</summary>
    public string Label
      {
      get { return _label;}
      set {_label = value;}
      }
    //<summary>Get accessible service type or null if action cannot be associated with service.</summary>
    public virtual Type AccessibleThroughService
      {
      // Null means this action is never tied to a service; derived classes may override to name
      // one.
      get {return null;}
      }
    //<summary>Define trigger event on start service.</summary>
    public bool OnServiceStarted(object service)
      {
      // Always returns false; the start of a service never triggers this action.
      return false;
      }
    //<summary>Define trigger event on stop service.</summary>
    public bool OnServiceStopped(object service)
      {
      // Always returns false, matching OnServiceStarted.
      return false;
      }
    //<summary>Property is to get delegate instance.</summary>
    public Quadato.Api.Core.Commandline.ICmdlineActionDelegate ActionDelegate
      {
      get {return _delegate ;}
      set {_delegate = value;}
      }
    //<summary>Property is to get arguments.</summary>
    public Quadato.Api.Core.Commandline.RequiredArgs Qualifier
      {
      get { return _params; }
      set { _params = value; }
      }
    //<summary>Property is to get uniq identifier in the system.</summary>
    public Quadato.Api.Core.Identifier Id 
      {
      // Stays at its default value until assigned; no constructor sets it.
      get { return _id; }
      set { _id = value; }
      }
    }
  }
