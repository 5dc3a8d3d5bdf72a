/*
 * Maps an add-in user record through ActiveRecord, holding a web-service GUID, a hashed form of
 * it, a user name, a validation flag and cascading lists of sessions and plug configurations.
 * Create fills in the GUID and its hash before inserting. The static finders look users up by
 * either form of that id, by user name or by primary key.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

using Castle.ActiveRecord;

using NHibernate.Expression;


namespace Quadato.Core.DataBase.Mappings.P8Addin
{

	#region P8AddinUser

  [Serializable, ActiveRecord("[p8addin.ud_p8_user]", Lazy = true)]
  public class P8AddinUser : CopyableActiveRecord
  {
    private int _idUser;
    private Guid _userIdForWs;
    private string _hashedUserIdForWs;
    private string _userName;
    private bool _isValidated;
    private IList _userSessions = new ArrayList();
    private IList _macroFileInfos = new ArrayList();

    public P8AddinUser()
    {
    }

    public P8AddinUser(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Both not-null columns are set before base.Create inserts the row. The HMACRIPEMD160 instance
    /// gets a fresh random key and is disposed at the end of the using block, so the hash cannot be
    /// recomputed from the GUID later. It can only be matched through the stored HashedUserIdForWs
    /// value, as FindByHashedUserId does. The hash bytes become a string through UTF-7 decoding.
    /// </summary>
    public override void Create()
    {
      _userIdForWs = Guid.NewGuid();
			using (HMACRIPEMD160 hmac = new HMACRIPEMD160())
			{
				_hashedUserIdForWs = Encoding.UTF7.GetString(hmac.ComputeHash(_userIdForWs.ToByteArray()));
			}
      base.Create();
    }
		#region Navigation

		/// <summary>
		/// Cascade All with Inverse true: session rows follow this user on save and delete, while
		/// the session side maintains the foreign key column.
		/// </summary>
		[HasMany(typeof(P8AddinSession), "id_p8_user", "[p8addin.ud_p8_user", Cascade = ManyRelationCascadeEnum.All, Inverse = true)]
    public virtual IList UserSessions
    {
      get { return _userSessions; }
      set { _userSessions = value; }
    }

    [HasMany(typeof(P8AddinPlugConfiguration), "id_p8_user", "[p8addin.ud_macro_file_info", Cascade = ManyRelationCascadeEnum.All, Inverse = true)]
    public virtual IList MacroFileInfos
    {
      get { return _macroFileInfos; }
      set { _macroFileInfos = value; }
    }

		#endregion Navigation

		#region Attributes
    
    [PrimaryKey(PrimaryKeyType.Native, "id_p8_user")]
    public virtual int IdUser
    {
      get { return _idUser; }
      set { _idUser = value; }
    }

    [Property("id_p8_user_for_ws", NotNull=true)]
    public virtual Guid UserIdForWs
    {
      get { return _userIdForWs; }
      set { _userIdForWs = value; }
    }

    [Property("hashed_id_p8_user_for_ws", NotNull = true)]
    public virtual string HashedUserIdForWs
    {
      get { return _hashedUserIdForWs; }
      set { _hashedUserIdForWs = value; }
    }

    [Property("user_name")]
    public virtual string UserName
    {
      get { return _userName; }
      set { _userName = value; }
    }

    [Property("is_validated")]
    public virtual bool IsValidated
    {
      get { return _isValidated; }
      set { _isValidated = value; }
    }



		#endregion Attributes

		#region ActiveRecord methods

		public static P8AddinUser[] FindAll()
    {
      return (P8AddinUser[])FindAll(typeof(P8AddinUser));
    }

		public static P8AddinUser FindByUserId(Guid userIdForWs)
    {
      ICriterion[] critera = new ICriterion[] { new NHibernate.Expression.EqExpression("UserIdForWs", userIdForWs) };
      return (P8AddinUser)FindOne(typeof(P8AddinUser), critera);
    }
		
    public static P8AddinUser FindByHashedUserId(string hashedUserIdForWs)
    {
			ICriterion[] critera = new ICriterion[] { new NHibernate.Expression.EqExpression("HashedUserIdForWs", hashedUserIdForWs) };
      return (P8AddinUser)FindOne(typeof(P8AddinUser), critera);
    }

    public static P8AddinUser FindByUserName(string userName)
    {
      ICriterion[] critera = new ICriterion[] { new NHibernate.Expression.EqExpression("UserName", userName) };
      return (P8AddinUser)FindOne(typeof(P8AddinUser), critera);
    } 
    public static P8AddinUser Find(int userId)
    {
      return (P8AddinUser)FindByPrimaryKey(typeof(P8AddinUser), userId);
    }
		#endregion ActiveRecord methods

	}
	
	#endregion

}
