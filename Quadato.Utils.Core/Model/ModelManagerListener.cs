using System;
using System.ComponentModel;
using Quadato.Api.Core;
using Quadato.Api.Core.Model;


namespace Quadato.Utils.Core.Model
{
  /// <summary>
  /// Typed model manager listener.
  /// </summary>
  /// <typeparam name="T">Type of the model to provide.</typeparam>
  public class ModelManagerListener<T> : Disposable, Quadato.Api.Core.Model.IModelManagerListener where T : class, IModel
  {
    /// <summary>
    /// Connects the listener object to the model manager.
    /// </summary>
    public ModelManagerListener()
    {
      // Registers in the base constructor, so callbacks can arrive before a derived constructor
      // body has run.
      Goliat.ModelManager.AddListener(this);
    }

    public void OnBeforeActiveModelChanged(IModel model)
    {
      // The 'as' cast yields null when the model is null or is not a T, so overrides must accept
      // null.
      OnBeforeActiveModelChanged(model as T);
    }

    /// <summary>
    /// Called just before an model becomes active.
    /// </summary>
    /// <param name="model">model which will become active</param>
    protected virtual void OnBeforeActiveModelChanged(T model)
		{}

    public void OnActiveModelChanged(IModel model)
    {
      OnActiveModelChanged(model as T);
    }

    /// <summary>
    /// Called when an model has become active.
    /// </summary>
    /// <param name="model">model which has become active</param>
    protected virtual void OnActiveModelChanged(T model)
		{}

    /// <summary>
    /// Not typed, because no model instance exists yet, only its identifier.
    /// </summary>
    public virtual void OnBeforeModelCreate(Identifier modelId, CancelEventArgs e) {}


    public void OnModelClosing(IModel model, CancelEventArgs e)
    {
      OnModelClosing(model as T, e);
    }

    /// <summary>
    /// Called when an model is closing by the end user if <b>not</b> by an API call.
    /// </summary>
    /// <param name="model">model which will be closed</param>
    /// <param name="e">cancellable arguments to optionally abort closing</param>
    protected virtual void OnModelClosing(T model, CancelEventArgs e)
		{}

    public void OnModelClosed(IModel model)
    {
      OnModelClosed(model as T);
    }

    /// <summary>
    /// Called after an model has been closed.
    /// </summary>
    /// <param name="model">closed model</param>
    protected virtual void OnModelClosed(T model)
		{}

    /// <summary>
    ///  lightweight destruction (unregisters the model manager listener)
    ///	 <br>This function should not be called more than once.</br>
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        // The listener is removed only on an explicit Dispose. The finalizer path leaves the model
        // manager untouched.
        Goliat.ModelManager.RemoveListener(this);
      }
    }
  }
}
