/*
 * Maps one plug ending row in the ordering schema through Castle ActiveRecord. A row holds the
 * ending type, shield length, coding and mount details, and whether the connection block is male.
 * It also links to the casing and connection block article infos, the pin wire assignments and the
 * extension article infos. The table is lazy-loaded, so all mapped properties are virtual for
 * NHibernate proxies. Deleting an ending cascades to the two article infos it belongs to and to
 * all three child collections.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Quadato.Core.DataBase.Mappings;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    /// <summary>
    /// Mapping class for table <see type="PlugEnding" />.
    /// </summary>
    [Serializable]
    [Castle.ActiveRecord.ActiveRecord("[ordering.ud_plug_ending]", Lazy = true)]
    public class PlugEnding : CopyableActiveRecord
    {
        public PlugEnding()
        {
        }

        /// <summary>
        /// Deserialization constructor that passes the data to the CopyableActiveRecord base.
        /// </summary>
        public PlugEnding(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The database generates the id natively on insert.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native,"id_plug_ending")]
        public virtual int IdPlugEnding
        {
            get
            {
                return _idPlugEnding;
            }
            set
            {
                _idPlugEnding = value;
            }
        }

        [Property("ending_type", NotNull = false)]
        public virtual int EndingType
        {
            get
            {
                return _endingType;
            }
            set
            {
                _endingType = value;
            }
        }

        [Property("shield_length", NotNull = false)]
        public virtual int ShieldLength
        {
            get
            {
                return _shieldLength;
            }
            set
            {
                _shieldLength = value;
            }
        }

        /// <summary>
        /// The coding type and the mount type are strings capped at 50 characters in the mapping.
        /// </summary>
        [Property("coding_type", NotNull = false, Length=50)]
        public virtual string CodingType
        {
            get
            {
                return _codingType;
            }
            set
            {
                _codingType = value;
            }
        }

        [Property("connection_block_mount_type", NotNull = false, Length=50)]
        public virtual string ConnectionBlockMountType
        {
            get
            {
                return _connectionBlockMountType;
            }
            set
            {
                _connectionBlockMountType = value;
            }
        }

        [Property("coding_variant", NotNull = false)]
        public virtual int CodingVariant
        {
            get
            {
                return _codingVariant;
            }
            set
            {
                _codingVariant = value;
            }
        }

        [Property("is_male_connection_block", NotNull = false)]
        public virtual bool IsMaleConnectionBlock
        {
            get
            {
                return _isMaleConnectionBlock;
            }
            set
            {
                _isMaleConnectionBlock = value;
            }
        }

        /// <summary>
        /// Delete cascades from the ending to its casing info, so removing an ending also deletes
        /// that PlugArticleInfo, also when another ending shares it.
        /// </summary>
        [BelongsTo("id_casing_info", Cascade = CascadeEnum.Delete)]
        public virtual PlugArticleInfo Casing
        {
            get
            {
                return _casing;
            }
            set
            {
                _casing = value;
            }
        }

        /// <summary>
        /// As with Casing, deleting this ending also deletes the connection block's
        /// PlugArticleInfo.
        /// </summary>
        [BelongsTo("id_connection_block_info", Cascade = CascadeEnum.Delete)]
        public virtual PlugArticleInfo ConnectionBlock
        {
            get
            {
                return _connectionBlock;
            }
            set
            {
                _connectionBlock = value;
            }
        }

        /// <summary>
        /// Inverse means the assignment's own reference to this ending decides the stored link, so
        /// adding to this list alone does not persist the relation. Deleting the ending also
        /// deletes these assignments.
        /// </summary>
        [HasMany(typeof(PinPoleWireAssignemnt), Inverse = true, Cascade = ManyRelationCascadeEnum.Delete)]
        public virtual IList PinPoleWireAssignments
        {
            get
            {
                return _pinPoleWireAssignments;
            }
            set
            {
                _pinPoleWireAssignments = value;
            }
        }

        /// <summary>
        /// Uses the same inverse, delete-cascading mapping as PinPoleWireAssignments, for the plain
        /// pin wire assignments.
        /// </summary>
        [HasMany(typeof(PinWireAssignemnt), Inverse = true, Cascade = ManyRelationCascadeEnum.Delete)]
        public virtual IList PinWireAssignments
        {
            get
            {
                return _pinWireAssignments;
            }
            set
            {
                _pinWireAssignments = value;
            }
        }

        /// <summary>
        /// Some objects has extensions. A extension is a relationship to a 
        /// alternativ ArticleNumber (add-on) of the casing.
        /// This relation is mapped by the ExtensionArticleInfo.
        /// </summary>
        [HasMany(typeof(ExtensionArticleInfo), Inverse = true, Cascade = ManyRelationCascadeEnum.Delete)]
        public virtual IList ExtensionArticleInfos
        {
            // The extension infos are deleted along with the ending, and, as with the pin lists,
            // the relation is stored from the extension's side.
            get
            {
                return _extensionArticleInfos;
            }
            set
            {
                _extensionArticleInfos = value;
            }
        }

       

        #region
        /// <summary>
        /// On a new ending the ints start at 0, the bool at false, the references and strings at
        /// null, and the three lists as empty ArrayLists.
        /// </summary>
        private int _idPlugEnding;
        private int _endingType;
        private PlugArticleInfo _casing;
        private PlugArticleInfo _connectionBlock;
        private bool _isMaleConnectionBlock;
        private string _codingType;
        private string _connectionBlockMountType;
        private int _codingVariant;
        private int _shieldLength;
        private IList _pinPoleWireAssignments = new ArrayList();
        private IList _pinWireAssignments = new ArrayList();
        private IList _extensionArticleInfos = new ArrayList();
        #endregion
    }
}
