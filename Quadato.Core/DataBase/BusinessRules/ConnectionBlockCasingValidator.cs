using System.Diagnostics;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.BusinessRules
{
    /// <summary>
    /// Check the valid of a connectionblock to casing assignment.
    /// So the casing and the connectionblock require the same plugtype.
    /// </summary>
    internal sealed class ConnectionBlockCasingValidator
    {
        /// <summary>
        /// One shared instance serves as the sender passed to the violation exception; the class
        /// keeps no state.
        /// </summary>
        private static ConnectionBlockCasingValidator _instance = new ConnectionBlockCasingValidator();
        private ConnectionBlockCasingValidator() { }

        /// <summary>
        /// Validate the assignemnt and throw an exception iff the casing and
        /// and connectionblock does not match the same plugtype.
        /// </summary>
        internal static void OnSave(ConnectionBlockCasing record)
        {
            _instance.onSave(record);
        }

        /// <summary>
        /// The record's Casing and ConnectionBlock and their plug types must be set.
        /// </summary>
        private void onSave(ConnectionBlockCasing record)
        {
            Debug.Assert(record != null);

            // Plug types are compared by id, so two loaded copies of the same type still match.
            if (record.Casing.ManufacturerPlugType.IdManufacturerPlugType !=
                record.ConnectionBlock.ManufacturerPlugType.IdManufacturerPlugType)
                throw new BusinessRuleViolationException(
                    "ManufacturerPlugType mismatch", this, record
                    );
        }
    }
}
