using System;
using System.Collections.Generic;

namespace Quadato.Utils.Core.Mvp
{
  /// <summary>
  /// Guards the execution of events used in the MVP design pattern to prevent
  /// circular event handling and to allow for executing event logic while guaranteeing
  /// GUI responsiveness.
  /// 
  /// The important thing is to inform the interface about the fact that something
  /// it is about to be changed. Once indicated the EventGuard blocks already pending
  /// events. INotifyPropertyChanged notifies the interface with PropertyChanged (which
  /// it does automatically) only for changing values in setters. In all other cases you
  /// have to notify about it by yourself.
  /// Whenever you begin changing the contents of a property (aka objects) you should
  /// notify the interface with PropertyChanged. The object is locked until it`s released,
  /// because the next event transmits only the information that the property has changed and
  /// not what has changed. If it would be possible to change the data property after the guard
  /// is released the interface could ask for data which is not updated. This algorithm only pre-releases
  /// the guard to avoid unnecessary query requests to the server.
  /// 
  /// It will be stored in a list to ensure that you are never to able request the same object
  /// twice. It will be removed from the list as soon as it is off the scene (using dispose).
  /// </summary>
  public class MvpEventGuard : Disposable
  {
    private static readonly object s_lock = new object();
    /// <summary>
    /// Shared by all instances and threads. Contains uses Equals, so two distinct objects that are
    /// equal block each other.
    /// </summary>
    private static readonly List<object> s_guardedObjects = new List<object>();

    private object _guardedObject;

    /// <summary>
    ///Insert an object to guard in order to check if events are guarded.
    /// The object is stored in a list and will be removed as soon as <see cref="Disposable"/>
    /// is triggered.
    /// </summary>
    /// <param name="objectToGuard"></param>
    public MvpEventGuard(object objectToGuard)
    {
      if (objectToGuard == null)
        throw new ArgumentNullException("objectToGuard");

      _guardedObject = objectToGuard;
      // Throws InvalidOperationException if the object is already guarded, so a re-entrant event
      // for the same object stops here until the outer guard is disposed.
      beginGuarding();
    }


    private void beginGuarding()
    {
      lock (s_lock)
      {
        if (s_guardedObjects.Contains(_guardedObject))
          throw new InvalidOperationException(
                          string.Format("Object {0} is already in an event.", _guardedObject));
        s_guardedObjects.Add(_guardedObject);
      }
    }


    private void endGuarding()
    {
      lock (s_lock)
      {
        object guard = _guardedObject;
        // The field is cleared before the membership check, so the instance drops its reference
        // even when the check throws.
        _guardedObject = null;
        if (s_guardedObjects.Contains(guard) == false)
          throw new InvalidOperationException(
                          string.Format("Object {0} is not in an event.", guard));

        s_guardedObjects.Remove(guard);
      }
    }

    /// <summary>
    /// Cleanup. The Disposable object is removed from the list.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The object is released only by an explicit Dispose. An undisposed guard leaves its object
      // blocked for the life of the process, because the list is static.
      if (disposing)
        endGuarding();
    }
  }
}
