/*
 * Maps a joined subclass of PlugConfiguration onto the p8addin.ud_macro_file_info table through
 * Castle ActiveRecord, loaded lazily and linked to its base row by id_macro_file_info. It adds an
 * owning user, nullable file-generation and last-download times and a download counter, plus
 * static lookups by id and by user.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Expression;

namespace Quadato.Core.DataBase.Mappings.P8Addin
{
    [Serializable]
    [ActiveRecord("[p8addin.ud_macro_file_info]", Lazy = true)]
    public class P8AddinPlugConfiguration : Quadato.Core.DataBase.Mappings.Ordering.PlugConfiguration
    {
        private int _idMacroFileInfo;

        private DateTime? _timeFileGenerated;

        private DateTime? _timeFileLastDownloaded;

        private int _downloadTime;

        private P8AddinUser _user;


        public P8AddinPlugConfiguration()
        { }

        /// <summary>
        /// Deserialization constructor, which hands the stored state to the base class.
        /// </summary>
        public P8AddinPlugConfiguration(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        [JoinedKey("id_macro_file_info")]
        public virtual int IdMacroFileInfo
        {
            get { return _idMacroFileInfo; }
            set { _idMacroFileInfo = value; }
        }

        /// <summary>
        /// A user must be set before saving, and saving or updating this record also saves or
        /// updates that user.
        /// </summary>
        [BelongsTo("id_p8_user", NotNull = true, Cascade = CascadeEnum.SaveUpdate)]
        public virtual P8AddinUser User
        {
            get { return _user; }
            set { _user = value; }
        }

        [Property("time_file_generated", NotNull = false)]
        public virtual DateTime? TimeFileGenerated
        {
            get { return _timeFileGenerated; }
            set { _timeFileGenerated = value; }
        }

        [Property("time_file_last_downloaded", NotNull = false)]
        public virtual DateTime? TimeFileLastDownloaded
        {
            get { return _timeFileLastDownloaded; }
            set { _timeFileLastDownloaded = value; }
        }

        /// <summary>
        /// Backed by _downloadTime, so a new instance starts at zero.
        /// </summary>
        [Property("download_count", NotNull = false)]
        public virtual int DownloadCount
        {
            get { return _downloadTime; }
            set { _downloadTime = value; }
        }


        /// <summary>
        /// Hides the base FindById. The Exists check costs an extra query, but it makes a missing
        /// id return null instead of leaving that case to FindByPrimaryKey.
        /// </summary>
        public new static P8AddinPlugConfiguration FindById(int id)
        {
            if (Exists(typeof(P8AddinPlugConfiguration), id))
                return FindByPrimaryKey(typeof(P8AddinPlugConfiguration), id) as P8AddinPlugConfiguration;
            else
                return null;
        }
        
        public static P8AddinPlugConfiguration[] FindAllByUserId(int userId)
        {
            P8AddinUser user = P8AddinUser.Find(userId);

            // The user entity is loaded first because the criterion compares the User association
            // against an entity, not against the raw id.
            ICriterion[] matchingUsers = { new EqExpression("User", user) };

            return (P8AddinPlugConfiguration[])FindAll(typeof(P8AddinPlugConfiguration), matchingUsers);
        }
    }
}
