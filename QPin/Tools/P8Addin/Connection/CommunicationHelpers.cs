/*
 * Thin wrappers, one per service connection, that turn each operation into a Call with its name
 * and name/value pairs. The connection is checked for null once, at construction. The file helpers
 * swap a null answer for an empty array, while the id helpers return the answer as it comes.
 * Transport failures and unreadable answers pass through to the caller, except in
 * CanAccessWebService.
 */
using System;
using QPin.Api.P8Addin.Connection;
using QPin.Api.P8Addin.Serialization;

namespace QPin.Tools.P8Addin.Connection
{
    /// <summary>The file service's operations.</summary>
    public class ConfigurationInfoCommunicationHelper
    {
        private readonly P8AddinFileServiceConnection _connection;

        public ConfigurationInfoCommunicationHelper(P8AddinFileServiceConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            _connection = connection;
        }

        public bool CanAccessWebService()
        {
            // Never throws for a service that is down, because IsAvailable turns a WebException
            // into false.
            return _connection.IsAvailable();
        }

        /// <summary>The configurations the user made in the configurator.</summary>
        public IConfigurationInfoWebContract[] GetConfigurations(Guid userId)
        {
            // A null result becomes an empty array, so callers can loop over it without checking.
            // A failed request still throws.
            return _connection.Call<ConfigurationInfoWebContract[]>("GetConfigurations", "userId", userId)
                   ?? new ConfigurationInfoWebContract[0];
        }

        /// <summary>The macro file's content; empty while it is not generated yet.</summary>
        public byte[] GetMacroFile(string fileName, Guid userId)
        {
            // The empty array stands for "not generated yet", so a caller tells that case from a
            // real file by its length, 0.
            return _connection.Call<byte[]>("GetMacroFile", "fileName", fileName, "userId", userId) ?? new byte[0];
        }
    }

    /// <summary>The user id service's operations.</summary>
    public class UserIdCommunicationHelper
    {
        private readonly P8AddinUserIdServiceConnection _connection;

        public UserIdCommunicationHelper(P8AddinUserIdServiceConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            _connection = connection;
        }

        public Guid GetNewUserId()
        {
            // No parameters, so the URL is just the service address with "/GetNewUserId".
            return _connection.Call<Guid>("GetNewUserId");
        }

        /// <summary>The server's hash of a user id it gave out; empty when it doesn't know it.</summary>
        public string ValidateUserId(Guid userId)
        {
            // Unlike the file helpers, nothing is put in place of a null answer.
            return _connection.Call<string>("ValidateUserId", "userId", userId);
        }
    }

    /// <summary>The session id service's operations.</summary>
    public class SessionIdCommunicationHelper
    {
        private readonly P8AddinSessionIdServiceConnection _connection;

        public SessionIdCommunicationHelper(P8AddinSessionIdServiceConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            _connection = connection;
        }

        public Guid GetNewSessionId(Guid userId)
        {
            // The Guid goes into the query in its default hyphenated form, since Call formats it
            // with the invariant culture.
            return _connection.Call<Guid>("GetNewSessionId", "userId", userId);
        }

        /// <summary>The hashed session id that the configurator URL carries.</summary>
        public string ValidateSessionId(Guid sessionId, Guid userId)
        {
            // The pairs keep their order in the URL, giving
            // "…/ValidateSessionId?sessionId=…&userId=…".
            return _connection.Call<string>("ValidateSessionId", "sessionId", sessionId, "userId", userId);
        }
    }

    /// <summary>The cable verification service's operations.</summary>
    public class CableVerificationCommunicationHelper
    {
        private readonly P8AddinCableVerificationConnection _connection;

        public CableVerificationCommunicationHelper(P8AddinCableVerificationConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            _connection = connection;
        }

        public CableConfigurationDescriptor GetCableConfigurationDescriptor(string configurationId, Guid userId)
        {
            // configurationId is escaped with Uri.EscapeDataString, and a null one is sent as an
            // empty value.
            return _connection.Call<CableConfigurationDescriptor>("GetCableConfigurationDescriptor",
                                                                  "configurationId", configurationId, "userId", userId);
        }
    }
}
