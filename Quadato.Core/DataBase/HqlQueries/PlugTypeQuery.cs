using Quadato.Core.DataBase.Mappings;
using Quadato.Hql.Api;

namespace Quadato.Core.DataBase.HqlQueries
{
    /// <summary>
    /// A query on the catalogue of one manufacturer plug type. The selection lists ask for the
    /// distinct values of a target among the catalogue entries of the plug type, the links of a
    /// casing (c) with a connection block (b) (ConnectionBlockCasing l), that match a source.
    /// </summary>
    public abstract class PlugTypeQuery : HqlQuery<object>
    {
        private const string Entries = "ConnectionBlockCasing l join l.Casing c join l.ConnectionBlock b";

        protected PlugTypeQuery(string hql) : base(hql) { }

        /// <summary>
        /// The target's values among the plug type's entries, of those that match the source
        /// condition if one is given.
        /// </summary>
        protected PlugTypeQuery(string target, string source)
            : base("select distinct " + string.Format(target, Entries)
                + " where c.ManufacturerPlugType.id = :ManufacturerPlugType" + (source == null ? "" : " and " + source))
        {
        }

        public ManufacturerPlugType ManufacturerPlugType { get; set; }
    }

    /// <summary>
    /// The targets of the selection lists: [id, name] rows, or one boolean a row.
    /// </summary>
    internal static class Target
    {
        internal const string CaseShapeType = "t.IdCaseShapeType, n from {0} join c.CaseShapeType t left join t.CaseShapeTypeName n";
        internal const string CaseType = "t.IdCaseType, n from {0} join c.CaseType t left join t.CaseTypeName n";
        internal const string CodingType = "t.IdCodingType, n from {0} join c.CodingType t left join t.CodingTypeName n";
        internal const string MaterialType = "t.IdMaterialType, n from {0} join c.MaterialType t left join t.MaterialTypeName n";
        internal const string MountType = "t.IdMountType, n from {0} join c.MountType t left join t.MountTypeName n";
        internal const string SizeType = "t.IdSizeType, n from {0} join c.SizeType t left join t.SizeTypeName n";
        internal const string NumberOfPoles = "t.IdPoleCountType, t.PoleCountTypeName from {0} join b.PoleCountType t";
        internal const string PinAttachementType = "t.IdPinAttachementType, n from {0} join b.PinAttachementType t left join t.PinAttachementTypeName n";
        /// <summary>True for a male connection casing.</summary>
        internal const string PinType = "l.IsMaleConnectionCasing from {0}";
        internal const string TurnDirectionRight = "b.TurnDirectionRight from {0}";
    }

    #region All values of the plug type

    public class CaseShapeTypeAllQuery : PlugTypeQuery
    {
        public CaseShapeTypeAllQuery() : base(Target.CaseShapeType, null) { }
    }

    public class CaseTypeAllQuery : PlugTypeQuery
    {
        public CaseTypeAllQuery() : base(Target.CaseType, null) { }
    }

    public class CodingTypeAllQuery : PlugTypeQuery
    {
        public CodingTypeAllQuery() : base(Target.CodingType, null) { }
    }

    public class MaterialTypeAllQuery : PlugTypeQuery
    {
        public MaterialTypeAllQuery() : base(Target.MaterialType, null) { }
    }

    public class MountTypeAllQuery : PlugTypeQuery
    {
        public MountTypeAllQuery() : base(Target.MountType, null) { }
    }

    public class SizeTypeAllQuery : PlugTypeQuery
    {
        public SizeTypeAllQuery() : base(Target.SizeType, null) { }
    }

    public class PoleCountTypeAllQuery : PlugTypeQuery
    {
        public PoleCountTypeAllQuery() : base(Target.NumberOfPoles, null) { }
    }

    public class PinAttachementTypeAllQuery : PlugTypeQuery
    {
        public PinAttachementTypeAllQuery() : base(Target.PinAttachementType, null) { }
    }

    public class PinTypeAllQuery : PlugTypeQuery
    {
        public PinTypeAllQuery() : base(Target.PinType, null) { }
    }

    public class TurnDirectionRightAllQuery : PlugTypeQuery
    {
        public TurnDirectionRightAllQuery() : base(Target.TurnDirectionRight, null) { }
    }

    /// <summary>
    /// The plug type's pins as [id, article number].
    /// </summary>
    public class PinAllQuery : PlugTypeQuery
    {
        public PinAllQuery()
            : base("select p.IdPin, p.ArticleNumber from Pin p where p.ManufacturerPlugType.id = :ManufacturerPlugType")
        {
        }
    }

    #endregion
}
