using System;

namespace Quadato.Core.DataBase.BusinessRules
{
    /// <summary>
    /// Thrown by a business rule validator when a record breaks its rule; names the validator and
    /// the record.
    /// </summary>
    public class BusinessRuleViolationException : Exception
    {
        public BusinessRuleViolationException(string message, object sender, object record)
            : base(message)
        {
            Sender = sender;
            Record = record;
        }

        public object Sender { get; private set; }

        public object Record { get; private set; }
    }
}
