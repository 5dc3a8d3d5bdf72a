// Stand-in for the platform's model layer: models and their items, the model manager that tells
// its listeners of the active model and of closing, and the transaction manager that keeps which
// models are in a transaction and tells its listeners of begin, commit and rollback.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quadato.Api.Core.Model
{
  public interface IModel
  {
    string Name { get; }
    bool SupportsTransaction { get; }
  }

  public interface IModelItem : IDisposable
  {
    ulong InstanceId { get; }
  }

  public interface IModelManagerListener
  {
    void OnBeforeActiveModelChanged(IModel model);
    void OnActiveModelChanged(IModel model);
    void OnBeforeModelCreate(Identifier modelId, CancelEventArgs e);
    void OnModelClosing(IModel model, CancelEventArgs e);
    void OnModelClosed(IModel model);
  }
}

namespace Quadato.Api.Core.Model.Transaction
{
  public interface ITransactionData
  {
    IModel Model { get; }
    string Name { get; }
  }

  public class TransactionData : ITransactionData
  {
    public IModel Model { get; set; }
    public string Name { get; set; }
  }

  public interface ITransactionListener
  {
    void OnBegin(ITransactionData transactionData);
    void OnBeginFailure(ITransactionData transactionData);
    void OnBeginSuccess(ITransactionData transactionData);
    void OnCommit(ITransactionData transactionData);
    void OnCommitFailure(ITransactionData transactionData);
    void OnCommitSuccess(ITransactionData transactionData);
    void OnRollback(ITransactionData transactionData);
    void OnRollbackFailure(ITransactionData transactionData);
    void OnRollbackSuccess(ITransactionData transactionData);
  }

  public interface ITransactionManager
  {
    void AddListener(ITransactionListener listener);
    bool IsInTransaction(IModel model);
    void BeginTransaction(ITransactionData transactionData);
    void CommitTransaction(ITransactionData transactionData);
    void RollbackTransaction(ITransactionData transactionData);
  }
}

namespace Quadato.Api.Core.Host
{
  using Quadato.Api.Core.Model;
  using Quadato.Api.Core.Model.Transaction;

  public class ModelManager
  {
    private readonly List<IModelManagerListener> _listeners = new List<IModelManagerListener>();
    private IModel _activeModel;

    public void AddListener(IModelManagerListener listener) { _listeners.Add(listener); }
    public void RemoveListener(IModelManagerListener listener) { _listeners.Remove(listener); }

    public IModel ActiveModel
    {
      get { return _activeModel; }
      set
      {
        foreach (IModelManagerListener listener in _listeners.ToArray())
          listener.OnBeforeActiveModelChanged(value);
        _activeModel = value;
        foreach (IModelManagerListener listener in _listeners.ToArray())
          listener.OnActiveModelChanged(value);
      }
    }

    /// <summary>Closes a model unless a listener cancels; false when cancelled.</summary>
    public bool CloseModel(IModel model)
    {
      CancelEventArgs e = new CancelEventArgs();
      foreach (IModelManagerListener listener in _listeners.ToArray())
        listener.OnModelClosing(model, e);
      if (e.Cancel)
        return false;
      if (_activeModel == model)
        ActiveModel = null;
      foreach (IModelManagerListener listener in _listeners.ToArray())
        listener.OnModelClosed(model);
      return true;
    }
  }

  /// <summary>
  /// One transaction per model at a time. Begin on a model already in one, and commit or rollback
  /// on a model in none, tell the listeners of the failure and throw.
  /// </summary>
  public class TransactionManager : ITransactionManager
  {
    private readonly List<ITransactionListener> _listeners = new List<ITransactionListener>();
    private readonly HashSet<IModel> _modelsInTransaction = new HashSet<IModel>();

    public void AddListener(ITransactionListener listener) { _listeners.Add(listener); }

    public bool IsInTransaction(IModel model)
    {
      return model != null && _modelsInTransaction.Contains(model);
    }

    public void BeginTransaction(ITransactionData data)
    {
      tell(l => l.OnBegin(data));
      if (!_modelsInTransaction.Add(data.Model))
        fail(l => l.OnBeginFailure(data), data);
      tell(l => l.OnBeginSuccess(data));
    }

    public void CommitTransaction(ITransactionData data)
    {
      tell(l => l.OnCommit(data));
      if (!_modelsInTransaction.Remove(data.Model))
        fail(l => l.OnCommitFailure(data), data);
      tell(l => l.OnCommitSuccess(data));
    }

    public void RollbackTransaction(ITransactionData data)
    {
      tell(l => l.OnRollback(data));
      if (!_modelsInTransaction.Remove(data.Model))
        fail(l => l.OnRollbackFailure(data), data);
      tell(l => l.OnRollbackSuccess(data));
    }

    private void tell(Action<ITransactionListener> call)
    {
      foreach (ITransactionListener listener in _listeners.ToArray())
        call(listener);
    }

    private void fail(Action<ITransactionListener> call, ITransactionData data)
    {
      tell(call);
      throw new InvalidOperationException(string.Format("Transaction '{0}': wrong transaction state of model {1}.", data.Name, data.Model.Name));
    }
  }
}
