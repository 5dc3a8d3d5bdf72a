using Quadato.Core.DataBase.Mappings.Ordering;
using Quadato.Core.DataBase.Mappings.P8Addin;

namespace Quadato.Core.DataBase.BusinessRules
{
    /// <summary>
    /// Validates the assignment between a PlugConfiguration and a P8Session.
    /// If a P8Session is existing, so a ManufacturerUser is existing, too.
    /// The user is assigned to a configuration by the P8Session. 
    /// </summary>
    internal sealed class PlugConfigurationHasP8SessionValidator
    {
        /// <summary>
        /// Does the session id match to the session id of the configuration.
        /// </summary>
        /// <param name="hashedP8SessionId">The hashed session id.</param>
        public void CheckThatP8SessionMathesTheUser(PlugConfiguration plugConfiguration, string hashedP8SessionId)
        {
            // An empty or missing hash is allowed only when the configuration has no session user;
            // otherwise it falls through to the lookup below and fails the match.
            bool emptyP8Session = string.IsNullOrEmpty(hashedP8SessionId);

            P8AddinPlugConfiguration plug = P8AddinPlugConfiguration.FindById(plugConfiguration.IdPlugConfiguration);
            // A configuration without a session record or without a user may be used only without
            // a session id.
            if (plug == null || plug.User == null)
            {
                if (emptyP8Session) return;


                throw new BusinessRuleViolationException(
                    "Plug configuration is not related to p8session",
                    this, plugConfiguration);

                
            }

            // The user ids are compared, not the sessions, so any session of the same user is
            // accepted.
            P8AddinSession session = P8AddinSession.FindByHashedSessionId(hashedP8SessionId);
            // A session with no user counts as a mismatch, not as an open configuration.
            if (session == null || session.User == null || session.User.IdUser != plug.User.IdUser)
                throw new BusinessRuleViolationException(
                   "Session does not match the user.",
                   this, plugConfiguration);
        }
    }
}
