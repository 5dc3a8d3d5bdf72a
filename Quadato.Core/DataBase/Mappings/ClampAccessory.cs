using System;
using System.Runtime.Serialization;
using Castle.ActiveRecord;
using NHibernate;
using System.Collections.Generic;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Class describe a clamp accesory.
    /// </summary>    
    [Serializable]
    [ActiveRecord("[sd_accessory]", Lazy = false)]
    public class ClampAccessory : CopyableActiveRecord
    {
        private int _idClampAccessory;
        private string _articleNumber;
        private string _materialNumber = null;
        private System.Collections.IList _clamps = new System.Collections.ArrayList();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClampAccessory() { }  // Constructor

        /// <summary>
        /// Constructor for serialization purpose
        /// Called when transferring objects to another AppDomain, or into
        /// the managed memory of COM objects
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ClampAccessory(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Primary key of the ClampAccessory class
        /// </summary>                
        [PrimaryKey(PrimaryKeyType.Native, "id_accessory")]
        public virtual int IdClampAccessory
        {
            get { return _idClampAccessory; }
            set { _idClampAccessory = value; }
        }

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
        /// This side owns the sx_clamp_accessory join table (Inverse=false), so changes to Clamps
        /// are written when the accessory is saved.
        /// </summary>
        [HasAndBelongsToMany(typeof(Clamp), Lazy = true, Table = "[sx_clamp_accessory]",
            ColumnKey = "id_accessory",
            ColumnRef = "id_clamp",
            Inverse = false)]
        public virtual System.Collections.IList Clamps
        {
            get { return _clamps; }
            set { _clamps = value; }
        }
    }
}
