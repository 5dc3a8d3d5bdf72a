/*
 * Wraps one model transaction run through TransactionManager: call Begin, then Commit or Rollback.
 * Disposing while still active rolls back. If the model is already in a transaction, Begin joins
 * it by default, and Commit and Rollback then only reset this object's flags, leaving the outer
 * transaction to its owner. Passing allowOuterTransaction as false makes that case throw. Begin
 * may be called once per instance. Unless a subclass or the setter supplies TransactionData first,
 * it is built at Begin from the model and name.
 */
using System;
using Quadato.Api.Core;
using Quadato.Api.Core.Model;
using Quadato.Api.Core.Model.Transaction;
using static Quadato.Api.Core.Goliat;
using Quadato.Utils.Resources;

namespace Quadato.Utils.Core.Model.Transaction
{
	public class GoliatTransaction : Disposable
	{
        private IModel _model;
        private ITransactionData _transactionData;

        private bool _isInOuterTransaction;
        private bool _isInTransaction;
        private bool _wasBeginCalled;

        /// <summary>
        /// Readonly with a default of true, so only the constructors can switch joining off.
        /// </summary>
        private readonly bool _allowOuterTransaction = true;
        private readonly string _transactionName = "";

		public GoliatTransaction(IModel model)
		{
			if(model == null) throw new ArgumentNullException("model");
			if(model.SupportsTransaction == false) throw new InvalidOperationException("transaction required model wich supports transaction");
			
            _model = model;
		}

        public GoliatTransaction(IModel model, bool allowOuterTransaction)
            : this(model)
        {
            _allowOuterTransaction = allowOuterTransaction;
        }

        public GoliatTransaction(IModel model, string transactionName)
            :this(model)
        {
            _transactionName = transactionName;
        }

        public GoliatTransaction(IModel model, string transactionName,bool allowOuterTransaction)
            :this(model,allowOuterTransaction)
        {
            _transactionName = transactionName;
        }


        /// <summary>
        /// Allow to sub-class to initialize _transactionData manually.
        /// </summary>
        protected virtual void InitializeTransactionData()
        {
            if (_transactionData != null)
                return;

            // The name is an empty string when no constructor supplied one.
            _transactionData = new TransactionData()
            {
                Model = _model,
                Name = _transactionName
            };           
        }

        public override string ToString()
        {
            if (_model != null)
            {
                if (_transactionName.Length > 0)
                    return string.Format("{0} for model: {1} in transaction '{2}'", GetType().Name, _model.Name,_transactionName);
                else
                    return string.Format("{0} for model: {1}", GetType().Name, _model.Name);
            }
            return base.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing == true)
            {
                // Rolls back only if this object began or joined a transaction it has not yet
                // ended, and the manager still reports the model as in a transaction.
                if( _isInTransaction == true )
                {
                    if( TransactionManager.IsInTransaction(_model) == true )
                        this.Rollback();
                }
            }
            _model = null;
            _transactionData = null;
        }

        public ITransactionData TransactionData
        {
            get 
            {
                CheckNotDisposed();
                return _transactionData; 
            }
            set 
            {
                CheckNotDisposed();
                if (_isInTransaction)
                    throw new InvalidOperationException("TransactionData cannot be changed while transaction is running.");

                if (value == _transactionData)
                    return;
                _transactionData = value; 
            }
        }

        public bool IsInTransaction
        {
            get 
            {
                CheckNotDisposed();
                return _isInTransaction; 
            }
        }

        public void Begin()
        {
            CheckNotDisposed();
            // An instance cannot be reused after Commit or Rollback; a new one is needed for each
            // transaction.
            if (_wasBeginCalled)
                throw new InvalidOperationException("Begin was already called on this instance.");

            InitializeTransactionData();

            if (_transactionData == null)
                throw new ArgumentNullException("TransactionData not supplied by InitializeTransactionData");

            // Checked when Begin runs, not at construction, so it reflects the model's state at
            // that moment.
            _isInOuterTransaction = TransactionManager.IsInTransaction(_model);
            if(_isInOuterTransaction && _allowOuterTransaction == false ) 
                throw new InvalidOperationException("Begin was called on a model that is already in transaction.");

            if(_isInOuterTransaction == false)
                TransactionManager.BeginTransaction(_transactionData);

            _isInTransaction = true;
            _wasBeginCalled = true;
        }

        public void Commit()
        {
            CheckNotDisposed();
            if (!_isInTransaction)
                throw new InvalidOperationException("Object not in transaction.");

            // When this object joined an outer transaction, committing is left to that
            // transaction's owner.
            if(_isInOuterTransaction == false)
			    TransactionManager.CommitTransaction(_transactionData);
            _isInTransaction = false;
            _isInOuterTransaction = false;
        }

        public void Rollback()
        {
            CheckNotDisposed();
            if (!_isInTransaction)
                throw new InvalidOperationException("Object not in transaction.");

			if(_isInOuterTransaction == false)
				TransactionManager.RollbackTransaction(_transactionData);
            _isInTransaction = false;
            _isInOuterTransaction = false;
        }        

        #region IDisposable Members

        /// <summary>
        /// Hides the base member with new, making IsDisposed public on this type; callers holding
        /// the base type still reach the base member.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed; }
        }

        #endregion
    }
}
