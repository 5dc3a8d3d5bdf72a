/*
 * Maps a stored add-in session row to an ActiveRecord entity that can be looked up by primary key,
 * web service Guid or the hashed form of that Guid. Create fills in a fresh Guid, a keyed hash of
 * its bytes stored as a string, and the creation time before the base insert, so values set on
 * those properties beforehand are replaced. Expiry is worked out on read: IsExpired compares
 * elapsed time with a two hour window and, once past it, stores the flag and saves the row.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Security.Cryptography;


using ExcelAPI = Microsoft.Office.Interop.Excel;
using System.Xml.Serialization;

using Castle.ActiveRecord;
using NHibernate;
using System.Web;
using NHibernate.Expression;
using Castle.ActiveRecord.Framework;
using QPin.Import.Normalize.Types;
using QPin.Common;

namespace Quadato.Core.DataBase.Mappings.P8Addin
{	
	[Serializable]
	[ActiveRecord( "[p8addin.ud_session]", Lazy = true)]
	public class P8AddinSession : CopyableActiveRecord
	{
			
		private int 			_idSession;	
		private Guid 			_sessionIdForWs;
		private string			_hashedSessionIdForWs;
		private P8AddinUser			_user;
		private bool			_isValidated;
		private bool			_isExpired;
		private DateTime 		_timeCreated;
		
		/// <summary>
		/// Session lifetime; the comparison is strict, so a session read exactly two hours after
		/// creation still counts as live.
		/// </summary>
		private static readonly TimeSpan TWO_HOURS = new TimeSpan(2, 0, 0);
		
		
		#region KONSTRUKTOREN
		public P8AddinSession() {}
		public P8AddinSession(SerializationInfo info, StreamingContext context) : base(info, context) {}
		#endregion
		#region OVERRIDE
		public override void Create()
		{
			_sessionIdForWs = Guid.NewGuid();			
			// The parameterless HMACRIPEMD160 picks a random key for each instance, so the hash
			// can't be recomputed from the Guid later; lookups by hash must match the stored
			// string.
			using( HMACRIPEMD160 hmac = new HMACRIPEMD160() )
			{
				_hashedSessionIdForWs = UTF7Encoding.UTF7.GetString( hmac.ComputeHash( _sessionIdForWs.ToByteArray() ) );
			}
			// Local clock time, the same clock IsExpired later reads.
			_timeCreated = DateTime.Now;			
			base.Create();
		}
		
		#endregion
		#region PROPERTIES

		[PrimaryKey(PrimaryKeyType.Native, "id_session")]
		public virtual int IdSession
		{
			get { return _idSession; }
			set { _idSession = value; }
		}
		
		/// <summary>
		/// Deleting a session leaves its user row, with the user's other sessions and macro files.
		/// </summary>
		[BelongsTo("id_p8_user", NotNull = true)]
		public virtual P8AddinUser User
		{
			get { return _user; }
			set { _user = value; }
		}
			
		[Property("id_session_for_ws", NotNull = true)]
		public virtual Guid SessionIdForWs
		{
			get { return _sessionIdForWs; }
			set { _sessionIdForWs = value; }
		}
			
		[Property("hashed_id_session_for_ws", NotNull = true)]
		public virtual string HashedSessionIdForWs
		{
			get { return _hashedSessionIdForWs; }
			set { _hashedSessionIdForWs = value; }
		}

		[Property("time_created", NotNull = true)]
		public virtual DateTime TimeCreated
		{
			get { return _timeCreated; }
			set { _timeCreated = value; }
		}
		
		
		[Property("is_validated")]
		public virtual bool IsValidated
		{
			get { return _isValidated; }
			set { _isValidated = value; }
		}
		
		[Property("is_expired")]
		public virtual bool IsExpired
		{
			get {
				if( _isExpired ) return true;			
				// Example: created at 10:00 and read at 12:01 gives 2:01, over the limit, so the
				// flag is set and the row saved; later reads return at the first check without
				// saving.
				if( DateTime.Now - _timeCreated > TWO_HOURS )
				{
					_isExpired = true;
					Save();
				}
				return _isExpired; 
			}			
			set { _isExpired = value; }
		}
		#endregion
		#region CUSTOM QUERIES
		public static P8AddinSession[] FindAll()
		{ 
			return (P8AddinSession[]) FindAll( typeof(P8AddinSession) );
		}

		public static P8AddinSession FindBySessionId( Guid sessionIdForWs )
		{ 
			// The criterion names the mapped property, not the column.
			ICriterion[] expressions = { new EqExpression("SessionIdForWs", sessionIdForWs ) };
			return (P8AddinSession) FindOne( typeof(P8AddinSession), expressions );
		}

		public static P8AddinSession FindByHashedSessionId( string hashedSessionIdForWs )
		{ 
			ICriterion[] expressions = { new EqExpression("HashedSessionIdForWs", hashedSessionIdForWs ) };
			return (P8AddinSession) FindOne( typeof(P8AddinSession), expressions );
		}

		public static P8AddinSession Find( int sessionId )
		{ 
			return (P8AddinSession) FindByPrimaryKey( typeof(P8AddinSession), sessionId );
		}
		
		
		#endregion
	}
	
	

}
