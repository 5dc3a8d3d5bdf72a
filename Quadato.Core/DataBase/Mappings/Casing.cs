/*
 * Maps one casing row of the [sd_casing] table as a lazily loaded ActiveRecord entity. It links
 * the casing to its plug type, size, material, shape and other lookup rows, and to the connection
 * blocks it fits. Static finders wrap ActiveRecord lookups and HQL queries, and several of them
 * turn an id of 0 into a null result without touching the database. Queries by id build an unsaved
 * Casing or ManufacturerPlugType that carries only the key. Binary serialization goes through the
 * base class, which restores fields through this type's serialization constructor.
 */
using System;
using Castle.ActiveRecord;
using System.Collections;
using NHibernate.Expression;
using Quadato.Hql.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// Tubus
    /// </summary>
    [Serializable]
    [ActiveRecord("[sd_casing]", Lazy = true)]
    public class Casing:CopyableActiveRecord<Casing>
    {
        private int _idCasing;
        private ManufacturerPlugType _manufacturerPlugType;
        private SizeType _sizeType;
        private CaseType _caseType;
        private MaterialType _materialType;
        private CaseShapeType _caseShapeType;
        private CodingType _codingType;
        private FileName _pictureFileName;
        private HoleSizeType holeSizeType;
        private MountType _mountType;
        private string _articleNumber;

        private string _materialNumber;

        /// <summary>
        /// Both collections start empty, so links can be added to a new casing before it is saved.
        /// </summary>
        private IList _connectionBlock = new ArrayList();
        private IList _connectionBlockCasings = new ArrayList();

        public Casing() { }

        /// <summary>
        /// Creates an unsaved instance that carries only the key; GetConnectionBlockForCasing
        /// passes it as a query parameter, and no other property is set.
        /// </summary>
        public Casing(int id)
        {
            _idCasing = id;
        }

        /// <summary>
        /// Needed for ISerializable: the base constructor fills the fields back from the serialized
        /// data, so this body stays empty.
        /// </summary>
        public Casing(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }


        /// <summary>
        /// Native lets the database generate the key when a new casing is saved; until then it is
        /// 0, which the finders below treat as no casing.
        /// </summary>
        [PrimaryKey(PrimaryKeyType.Native, Column = "id_casing")]
		public virtual int IdCasing
		{
			get { return _idCasing; }
			set { _idCasing = value; }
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

        [BelongsTo("id_picture_file_name", NotNull = false)]
        public virtual FileName PictureFileName
        {
            get { return _pictureFileName; }
            set { _pictureFileName = value; }
        }


        /// <summary>
        /// The plug type must be set before saving because the column is not null; no cascade is
        /// given, so saving a casing does not save the plug type.
        /// </summary>
        [BelongsTo("id_manufacturer_plug_type", NotNull = true)]
        public virtual ManufacturerPlugType ManufacturerPlugType
        {
            get { return _manufacturerPlugType; }
            set { _manufacturerPlugType = value; }
        }

        /// <summary>
        /// Rozmiar tuby
        /// </summary>
        [BelongsTo("id_size_type", NotNull = true, Cascade = CascadeEnum.None)]
        public virtual SizeType SizeType
        {
            // Size, material and shape use no cascade, so saving or deleting a casing leaves those
            // rows alone; all three are required.
            get { return _sizeType; }
            set { _sizeType = value; }
        }

        /// <summary>
        /// Rodzaj obudowy
        /// </summary>
        [BelongsTo("id_case_type", NotNull = false,
            Cascade = CascadeEnum.Delete)]
        public virtual CaseType CaseType
        {
            // Cascade Delete means deleting this casing also deletes the referenced case type row.
            get { return _caseType; }
            set { _caseType = value; }
        }

        /// <summary>
        /// Materiał
        /// </summary>
        [BelongsTo("id_material_type", NotNull = true, Cascade = CascadeEnum.None)]
        public virtual MaterialType MaterialType
        {
            get { return _materialType; }
            set { _materialType = value; }
        }

        /// <summary>
        /// Kształt obudowy
        /// </summary>
        [BelongsTo("id_case_shape_type", NotNull = true, Cascade = CascadeEnum.None)]
        public virtual CaseShapeType CaseShapeType
        {
            get { return _caseShapeType; }
            set { _caseShapeType = value; }
        }


        /// <summary>
        /// Kodowanie sygnału
        /// </summary>
        [BelongsTo("id_coding_type", NotNull = false, Cascade = CascadeEnum.Delete)]
        public virtual CodingType CodingType
        {
            // Coding, hole size and mount type cascade Delete as the case type does, so removing a
            // casing removes these referenced rows too.
            get { return _codingType; }
            set { _codingType = value; }
        }

        /// <summary>
        /// Wielkość otworu montażowego
        /// </summary>
        [BelongsTo("id_whole_size_type", NotNull = false, Cascade = CascadeEnum.Delete)]
        public virtual HoleSizeType HoleSizeType
        {
            get { return holeSizeType; }
            set { holeSizeType = value; }
        }

        /// <summary>
        /// Typ montażu tuby (kątowy, prosty, ...)
        /// </summary>
        [BelongsTo("id_mount_type", NotNull = false, Cascade = CascadeEnum.Delete)]
        public virtual MountType MountType
        {
            get { return _mountType; }
            set { _mountType = value; }
        }

        /// <summary>
        /// One-to-many to the ConnectionBlockCasing entity, while ConnectionBlocks below reaches
        /// the blocks directly through [sx_connection_block_casing]; both load on first access.
        /// </summary>
        [HasMany(typeof(ConnectionBlockCasing), Lazy = true)]
        public virtual IList ConnectionBlockCasings
        {
            get { return _connectionBlockCasings; }
            set { _connectionBlockCasings = value; }
        }

        //Nazwy zestawu
        [HasAndBelongsToMany(typeof(ConnectionBlock), Lazy = true,
         Table = "[sx_connection_block_casing]", ColumnKey = "id_casing",
            ColumnRef = "id_connection_block")]
        public virtual IList ConnectionBlocks
        {
            get { return _connectionBlock; }
            set { _connectionBlock = value; }
        }

        public static Casing[] FindAll()
        {
            return (Casing[])ActiveRecordBase.FindAll(typeof(Casing));
        }

        public static Casing Find(int id)
        {
            // An id of 0 returns null without a database query.
            if (id == 0)
                return null;
            return (Casing)ActiveRecordBase
                .FindByPrimaryKey(typeof(Casing), id);
        }

        /// <summary>
        /// Pobiera zestawy dla tuby.
        /// </summary>
        /// <param name="aCasingId"></param>
        /// <returns></returns>
        public static object[] GetConnectionBlockForCasing(int aCasingId)
        {
            if (aCasingId == 0)
                return null;
            // The query is given a Casing that holds only the id, so the casing itself need not be
            // loaded first.
            HqlQueries.GetConnectionBlockForCasing query = new HqlQueries.GetConnectionBlockForCasing();
            query.Casing = new Casing(aCasingId);
            return query.Execute();
        }

        /// <summary>
        /// Pobiera tuby dla typu połączeń(np centronics 505 2)
        /// </summary>
        /// <param name="aManufacturerPlugId"></param>
        /// <returns></returns>
        public static object[] GetCasingsForManufacturerPlugId(int aManufacturerPlugId)
        {
            if (aManufacturerPlugId == 0)
                return null;
            HqlQueries.GetCasingsForManufacturerPlugType query = new HqlQueries.GetCasingsForManufacturerPlugType();
            query.ManufacturerPlugType = new ManufacturerPlugType(aManufacturerPlugId);
            return query.Execute();
        }

        public static Casing FindFirstForManufacturerPlugType(ManufacturerPlugType aManufacturerPlugType)
        {
            // Asks for ids only, capped at one row, then loads the full casing by that id; which
            // casing comes first depends on the query.
            HqlQueries.CasingIdByManufacturerPlugTypeQuery query = new HqlQueries.CasingIdByManufacturerPlugTypeQuery();
            query.ManufacturerPlugType = aManufacturerPlugType;
            query.MaxResult = 1;
            object[] result = query.Execute();
            if (result.Length == 0)
                return null;
            return Casing.Find((int)result[0]);
        }

        public static Casing FindArticleMaterialNumber(string aArticleNumber, string aMaterialNumber)
        {
            // Both values are used as given, so without wildcard characters this is an exact match
            // on article and material number together; the first matching row is returned.
            ICriterion[] sc = new ICriterion[] {
                 new LikeExpression("ArticleNumber", aArticleNumber),
                 new LikeExpression("MaterialNumber", aMaterialNumber)
            };
            return ActiveRecordBase.FindFirst(typeof(Casing), sc) as Casing;
        }
    }
}
