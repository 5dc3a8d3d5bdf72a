/*
 * Maps a plug insert to sd_connection_block: its article and material numbers, its required plug
 * family, optional references to pole count, pin attachment, pole data and picture files, and its
 * turn direction. Two static lookups read it. One finds blocks by both numbers through criteria.
 * The other runs an HQL query for one plug family and turns its boolean results into right or left
 * items, querying anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Castle.ActiveRecord;
using NHibernate.Expression;
using Quadato.Core.Api;
using Quadato.Core.Resources;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Insert of a plug (the block that holds its pins), mapped to sd_connection_block. It belongs to
    /// a manufacturer plug type and is linked to casings through ConnectionBlockCasing.
    /// </summary>
    [Serializable]
    [ActiveRecord("[sd_connection_block]", Lazy = true)]
    public class ConnectionBlock : CopyableActiveRecord
    {
        private int _idConnectionBlock;
        private string _articleNumber;
        private string _materialNumber;
        private ManufacturerPlugType _manufacturerPlugType;
        private PoleCountType _poleCountType;
        private PinAttachementType _pinAttachementType;
        private FileName _poleDataFile;
        private FileName _pictureFileName;
        private bool _turnDirectionRight;

        public ConnectionBlock() { }

        /// <summary>
        /// Deserialization constructor; it leaves restoring the state to the base class.
        /// </summary>
        public ConnectionBlock(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        [PrimaryKey(PrimaryKeyType.Native, "id_connection_block")]
        public virtual int IdConnectionBlock
        {
            get { return _idConnectionBlock; }
            set { _idConnectionBlock = value; }
        }

        /// <summary>
        /// Required and limited to 50 characters in the column mapping; the material number below
        /// has the same length but may be null.
        /// </summary>
        [Property("article_number", NotNull = true, Length = 50)]
        public virtual string ArticleNumber
        {
            get { return _articleNumber; }
            set { _articleNumber = value; }
        }

        [Property("material_number", NotNull = false, Length = 50)]
        public virtual string MaterialNumber
        {
            get { return _materialNumber; }
            set { _materialNumber = value; }
        }

        /// <summary>
        /// The only required reference: a block must belong to a plug family before it is saved,
        /// while the four references below may stay null.
        /// </summary>
        [BelongsTo("id_manufacturer_plug_type", NotNull = true)]
        public virtual ManufacturerPlugType ManufacturerPlugType
        {
            get { return _manufacturerPlugType; }
            set { _manufacturerPlugType = value; }
        }

        [BelongsTo("id_pole_count_type", NotNull = false)]
        public virtual PoleCountType PoleCountType
        {
            get { return _poleCountType; }
            set { _poleCountType = value; }
        }

        [BelongsTo("id_pin_attachement_type", NotNull = false)]
        public virtual PinAttachementType PinAttachementType
        {
            get { return _pinAttachementType; }
            set { _pinAttachementType = value; }
        }

        [BelongsTo("id_pole_data_file_name", NotNull = false)]
        public virtual FileName PoleDataFile
        {
            get { return _poleDataFile; }
            set { _poleDataFile = value; }
        }

        [BelongsTo("id_picture_file_name", NotNull = false)]
        public virtual FileName PictureFileName
        {
            get { return _pictureFileName; }
            set { _pictureFileName = value; }
        }

        /// <summary>
        /// True if the block turns right, false if left.
        /// </summary>
        [Property("is_turn_direction_right", NotNull = true)]
        public virtual bool TurnDirectionRight
        {
            get { return _turnDirectionRight; }
            set { _turnDirectionRight = value; }
        }

        /// <summary>
        /// All blocks with both numbers; empty when none has them.
        /// </summary>
        public static ConnectionBlock[] FindByArtikelMaterialNumber(string aArticleNumber, string aMaterialNumber)
        {
            // Both numbers must match exactly, and nothing here makes the pair unique, so several
            // blocks can come back.
            ICriterion[] criterion = new ICriterion[] {
                new EqExpression("ArticleNumber", aArticleNumber),
                new EqExpression("MaterialNumber", aMaterialNumber) };
            // FindAll builds its array with ConnectionBlock as the element type, which lets this
            // cast hold.
            return (ConnectionBlock[])ActiveRecordBase.FindAll(typeof(ConnectionBlock), criterion);
        }

        /// <summary>
        /// The turn directions of the plug family's blocks as right or left items, like
        /// Pin.GetPinTypesAll.
        /// </summary>
        public static List<Item> GetTurnDirectionRightsAll(ManufacturerPlugType manufacturerPlugType)
        {
            HqlQueries.TurnDirectionRightAllQuery query = new HqlQueries.TurnDirectionRightAllQuery();
            // The family is bound by its key alone. Unlike CaseType.ItemsAll, nothing is cached
            // here, so every call queries the database again.
            query.ManufacturerPlugType = manufacturerPlugType;
            return new List<Item>(Item.CreateItemsFromBool(query.Execute(), true,
                Strings.STR_TURN_DIRECTION_RIGHT, Strings.STR_TURN_DIRECTION_LEFT));
        }
    }
}
