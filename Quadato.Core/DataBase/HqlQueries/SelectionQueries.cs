/*
 * Defines the catalogue's selection queries. Eight abstract bases each pair one filter condition
 * with a property that carries the filter's value. Each concrete class picks a target by passing a
 * Target value to one base, which hands PlugTypeQuery that target and its condition string.
 * Conditions under alias c compare properties that the importers set on Casing, those under b
 * compare properties set on ConnectionBlock, and the one under l reads the IsMaleConnectionCasing
 * flag of ConnectionBlockCasing. Class names give the target first and the filter second, and each
 * class holds only its constructor.
 */
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.HqlQueries
{
    #region Sources

    /// <summary>
    /// Catalogue entries whose casing has the case shape type.
    /// </summary>
    public abstract class ForCaseShapeType : PlugTypeQuery
    {
        /// <summary>
        /// Compares only the id of the casing's shape type with the named parameter :CaseShapeType,
        /// which is spelled exactly like the property below.
        /// </summary>
        protected ForCaseShapeType(string target) : base(target, "c.CaseShapeType.id = :CaseShapeType") { }

        /// <summary>
        /// The filter value is a whole entity, of which the condition reads only the id.
        /// </summary>
        public CaseShapeType CaseShapeType { get; set; }
    }

    /// <summary>
    /// Narrows a target to entries whose casing carries one coding type, matched by id.
    /// </summary>
    public abstract class ForCodingType : PlugTypeQuery
    {
        protected ForCodingType(string target) : base(target, "c.CodingType.id = :CodingType") { }

        /// <summary>
        /// The value for :CodingType, of which only the id is compared.
        /// </summary>
        public CodingType CodingType { get; set; }
    }

    /// <summary>
    /// Narrows a target by the casing's material type. ImportPowerSecond gives every casing it
    /// writes the same VirtualMaterial type, so this filter cannot tell those casings apart.
    /// </summary>
    public abstract class ForMaterialType : PlugTypeQuery
    {
        /// <summary>
        /// Compares c.MaterialType.id with the parameter :MaterialType, which shares its name with
        /// the property below.
        /// </summary>
        protected ForMaterialType(string target) : base(target, "c.MaterialType.id = :MaterialType") { }

        public MaterialType MaterialType { get; set; }
    }

    /// <summary>
    /// Narrows a target by the casing's mount type, compared by id with :MountType.
    /// </summary>
    public abstract class ForMountType : PlugTypeQuery
    {
        protected ForMountType(string target) : base(target, "c.MountType.id = :MountType") { }

        public MountType MountType { get; set; }
    }

    /// <summary>
    /// Narrows a target by the casing's size type, compared by id with :SizeType.
    /// </summary>
    public abstract class ForSizeType : PlugTypeQuery
    {
        protected ForSizeType(string target) : base(target, "c.SizeType.id = :SizeType") { }

        public SizeType SizeType { get; set; }
    }

    /// <summary>
    /// Catalogue entries whose connection block has the pin attachement type.
    /// </summary>
    public abstract class ForPinAttachementType : PlugTypeQuery
    {
        /// <summary>
        /// Unlike the casing filters, this condition reads alias b, the insert side.
        /// ImportPxcHtpPlug sets PinAttachementType on its connection blocks, while
        /// ImportPowerSecond sets none.
        /// </summary>
        protected ForPinAttachementType(string target) : base(target, "b.PinAttachementType.id = :PinAttachementType") { }

        public PinAttachementType PinAttachementType { get; set; }
    }

    /// <summary>
    /// Catalogue entries whose connection block has the number of poles.
    /// </summary>
    public abstract class ForPoleCountType : PlugTypeQuery
    {
        /// <summary>
        /// Also reads alias b: the insert's pole count type, by id. The importers fill it by name
        /// from the workbook's pole count text.
        /// </summary>
        protected ForPoleCountType(string target) : base(target, "b.PoleCountType.id = :PoleCountType") { }

        public PoleCountType PoleCountType { get; set; }
    }

    /// <summary>
    /// Catalogue entries of the pin's kind: male pins go with male connection casings.
    /// </summary>
    public abstract class ForIsMaleConnection : PlugTypeQuery
    {
        /// <summary>
        /// Compares the flag itself with no .id, because it is a bool on the casing-to-insert link
        /// that the importers copy from the workbook's insert.
        /// </summary>
        protected ForIsMaleConnection(string target) : base(target, "l.IsMaleConnectionCasing = :IsMaleConnection") { }

        /// <summary>
        /// A new query holds false until this is set, so a query left unset matches links whose
        /// IsMaleConnectionCasing is false.
        /// </summary>
        public bool IsMaleConnection { get; set; }
    }

    #endregion

    /// <summary>
    /// Target CaseShapeType gets seven queries, one for each filter except a filter on the shape
    /// itself.
    /// </summary>
    public class CaseShapeTypeForCodingTypeQuery : ForCodingType
    {
        /// <summary>
        /// Example: a CaseShapeTypeForCodingTypeQuery with CodingType set pairs
        /// Target.CaseShapeType with c.CodingType.id = :CodingType.
        /// </summary>
        public CaseShapeTypeForCodingTypeQuery() : base(Target.CaseShapeType) { }
    }

    public class CaseShapeTypeForMaterialTypeQuery : ForMaterialType
    {
        public CaseShapeTypeForMaterialTypeQuery() : base(Target.CaseShapeType) { }
    }

    public class CaseShapeTypeForMountTypeQuery : ForMountType
    {
        public CaseShapeTypeForMountTypeQuery() : base(Target.CaseShapeType) { }
    }

    public class CaseShapeTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public CaseShapeTypeForNumberOfPolesQuery() : base(Target.CaseShapeType) { }
    }

    public class CaseShapeTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public CaseShapeTypeForPinAttachementTypeQuery() : base(Target.CaseShapeType) { }
    }

    public class CaseShapeTypeForPinQuery : ForIsMaleConnection
    {
        public CaseShapeTypeForPinQuery() : base(Target.CaseShapeType) { }
    }

    public class CaseShapeTypeForSizeTypeQuery : ForSizeType
    {
        public CaseShapeTypeForSizeTypeQuery() : base(Target.CaseShapeType) { }
    }

    /// <summary>
    /// Target CaseType is the only target here that has a query for all eight filters, including
    /// the casing shape.
    /// </summary>
    public class CaseTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public CaseTypeForCaseShapeTypeQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForCodingTypeQuery : ForCodingType
    {
        public CaseTypeForCodingTypeQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForMaterialTypeQuery : ForMaterialType
    {
        public CaseTypeForMaterialTypeQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForMountTypeQuery : ForMountType
    {
        public CaseTypeForMountTypeQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public CaseTypeForNumberOfPolesQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public CaseTypeForPinAttachementTypeQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForPinQuery : ForIsMaleConnection
    {
        /// <summary>
        /// Example: with IsMaleConnection = true, this pairs Target.CaseType with
        /// l.IsMaleConnectionCasing = :IsMaleConnection and the value true.
        /// </summary>
        public CaseTypeForPinQuery() : base(Target.CaseType) { }
    }

    public class CaseTypeForSizeTypeQuery : ForSizeType
    {
        public CaseTypeForSizeTypeQuery() : base(Target.CaseType) { }
    }

    /// <summary>
    /// Target CodingType pairs with every filter except ForCodingType.
    /// </summary>
    public class CodingTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public CodingTypeForCaseShapeTypeQuery() : base(Target.CodingType) { }
    }

    public class CodingTypeForMaterialTypeQuery : ForMaterialType
    {
        public CodingTypeForMaterialTypeQuery() : base(Target.CodingType) { }
    }

    public class CodingTypeForMountTypeQuery : ForMountType
    {
        public CodingTypeForMountTypeQuery() : base(Target.CodingType) { }
    }

    public class CodingTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public CodingTypeForNumberOfPolesQuery() : base(Target.CodingType) { }
    }

    public class CodingTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public CodingTypeForPinAttachementTypeQuery() : base(Target.CodingType) { }
    }

    public class CodingTypeForPinQuery : ForIsMaleConnection
    {
        public CodingTypeForPinQuery() : base(Target.CodingType) { }
    }

    public class CodingTypeForSizeTypeQuery : ForSizeType
    {
        public CodingTypeForSizeTypeQuery() : base(Target.CodingType) { }
    }

    /// <summary>
    /// Target MaterialType pairs with every filter except ForMaterialType.
    /// </summary>
    public class MaterialTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public MaterialTypeForCaseShapeTypeQuery() : base(Target.MaterialType) { }
    }

    public class MaterialTypeForCodingTypeQuery : ForCodingType
    {
        public MaterialTypeForCodingTypeQuery() : base(Target.MaterialType) { }
    }

    public class MaterialTypeForMountTypeQuery : ForMountType
    {
        public MaterialTypeForMountTypeQuery() : base(Target.MaterialType) { }
    }

    public class MaterialTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public MaterialTypeForNumberOfPolesQuery() : base(Target.MaterialType) { }
    }

    public class MaterialTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public MaterialTypeForPinAttachementTypeQuery() : base(Target.MaterialType) { }
    }

    public class MaterialTypeForPinQuery : ForIsMaleConnection
    {
        public MaterialTypeForPinQuery() : base(Target.MaterialType) { }
    }

    public class MaterialTypeForSizeTypeQuery : ForSizeType
    {
        public MaterialTypeForSizeTypeQuery() : base(Target.MaterialType) { }
    }

    /// <summary>
    /// Target MountType pairs with every filter except ForMountType.
    /// </summary>
    public class MountTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public MountTypeForCaseShapeTypeQuery() : base(Target.MountType) { }
    }

    public class MountTypeForCodingTypeQuery : ForCodingType
    {
        public MountTypeForCodingTypeQuery() : base(Target.MountType) { }
    }

    public class MountTypeForMaterialTypeQuery : ForMaterialType
    {
        public MountTypeForMaterialTypeQuery() : base(Target.MountType) { }
    }

    public class MountTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public MountTypeForNumberOfPolesQuery() : base(Target.MountType) { }
    }

    public class MountTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public MountTypeForPinAttachementTypeQuery() : base(Target.MountType) { }
    }

    public class MountTypeForPinQuery : ForIsMaleConnection
    {
        public MountTypeForPinQuery() : base(Target.MountType) { }
    }

    public class MountTypeForSizeTypeQuery : ForSizeType
    {
        public MountTypeForSizeTypeQuery() : base(Target.MountType) { }
    }

    /// <summary>
    /// Target NumberOfPoles pairs with every filter except ForPoleCountType. The class names say
    /// NumberOfPoles where the base says PoleCount.
    /// </summary>
    public class NumberOfPolesForCaseShapeTypeQuery : ForCaseShapeType
    {
        public NumberOfPolesForCaseShapeTypeQuery() : base(Target.NumberOfPoles) { }
    }

    public class NumberOfPolesForCodingTypeQuery : ForCodingType
    {
        public NumberOfPolesForCodingTypeQuery() : base(Target.NumberOfPoles) { }
    }

    public class NumberOfPolesForMaterialTypeQuery : ForMaterialType
    {
        public NumberOfPolesForMaterialTypeQuery() : base(Target.NumberOfPoles) { }
    }

    public class NumberOfPolesForMountTypeQuery : ForMountType
    {
        public NumberOfPolesForMountTypeQuery() : base(Target.NumberOfPoles) { }
    }

    public class NumberOfPolesForPinAttachementTypeQuery : ForPinAttachementType
    {
        public NumberOfPolesForPinAttachementTypeQuery() : base(Target.NumberOfPoles) { }
    }

    public class NumberOfPolesForPinQuery : ForIsMaleConnection
    {
        public NumberOfPolesForPinQuery() : base(Target.NumberOfPoles) { }
    }

    public class NumberOfPolesForSizeTypeQuery : ForSizeType
    {
        public NumberOfPolesForSizeTypeQuery() : base(Target.NumberOfPoles) { }
    }

    /// <summary>
    /// Target PinAttachementType pairs with every filter except ForPinAttachementType.
    /// </summary>
    public class PinAttachementTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public PinAttachementTypeForCaseShapeTypeQuery() : base(Target.PinAttachementType) { }
    }

    public class PinAttachementTypeForCodingTypeQuery : ForCodingType
    {
        public PinAttachementTypeForCodingTypeQuery() : base(Target.PinAttachementType) { }
    }

    public class PinAttachementTypeForMaterialTypeQuery : ForMaterialType
    {
        public PinAttachementTypeForMaterialTypeQuery() : base(Target.PinAttachementType) { }
    }

    public class PinAttachementTypeForMountTypeQuery : ForMountType
    {
        public PinAttachementTypeForMountTypeQuery() : base(Target.PinAttachementType) { }
    }

    public class PinAttachementTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public PinAttachementTypeForNumberOfPolesQuery() : base(Target.PinAttachementType) { }
    }

    public class PinAttachementTypeForPinQuery : ForIsMaleConnection
    {
        public PinAttachementTypeForPinQuery() : base(Target.PinAttachementType) { }
    }

    public class PinAttachementTypeForSizeTypeQuery : ForSizeType
    {
        public PinAttachementTypeForSizeTypeQuery() : base(Target.PinAttachementType) { }
    }

    /// <summary>
    /// Target PinType takes the casing and insert filters but has no ForIsMaleConnection query.
    /// </summary>
    public class PinTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public PinTypeForCaseShapeTypeQuery() : base(Target.PinType) { }
    }

    public class PinTypeForCodingTypeQuery : ForCodingType
    {
        public PinTypeForCodingTypeQuery() : base(Target.PinType) { }
    }

    public class PinTypeForMaterialTypeQuery : ForMaterialType
    {
        public PinTypeForMaterialTypeQuery() : base(Target.PinType) { }
    }

    public class PinTypeForMountTypeQuery : ForMountType
    {
        public PinTypeForMountTypeQuery() : base(Target.PinType) { }
    }

    public class PinTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public PinTypeForNumberOfPolesQuery() : base(Target.PinType) { }
    }

    public class PinTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public PinTypeForPinAttachementTypeQuery() : base(Target.PinType) { }
    }

    public class PinTypeForSizeTypeQuery : ForSizeType
    {
        public PinTypeForSizeTypeQuery() : base(Target.PinType) { }
    }

    /// <summary>
    /// Target SizeType pairs with every filter except ForSizeType.
    /// </summary>
    public class SizeTypeForCaseShapeTypeQuery : ForCaseShapeType
    {
        public SizeTypeForCaseShapeTypeQuery() : base(Target.SizeType) { }
    }

    public class SizeTypeForCodingTypeQuery : ForCodingType
    {
        public SizeTypeForCodingTypeQuery() : base(Target.SizeType) { }
    }

    public class SizeTypeForMaterialTypeQuery : ForMaterialType
    {
        public SizeTypeForMaterialTypeQuery() : base(Target.SizeType) { }
    }

    public class SizeTypeForMountTypeQuery : ForMountType
    {
        public SizeTypeForMountTypeQuery() : base(Target.SizeType) { }
    }

    public class SizeTypeForNumberOfPolesQuery : ForPoleCountType
    {
        public SizeTypeForNumberOfPolesQuery() : base(Target.SizeType) { }
    }

    public class SizeTypeForPinAttachementTypeQuery : ForPinAttachementType
    {
        public SizeTypeForPinAttachementTypeQuery() : base(Target.SizeType) { }
    }

    public class SizeTypeForPinQuery : ForIsMaleConnection
    {
        public SizeTypeForPinQuery() : base(Target.SizeType) { }
    }

    /// <summary>
    /// Target TurnDirectionRight has six queries; no ForMaterialType or ForPinAttachementType
    /// variant is declared for it.
    /// </summary>
    public class TurnDirectionRightForCaseShapeTypeQuery : ForCaseShapeType
    {
        public TurnDirectionRightForCaseShapeTypeQuery() : base(Target.TurnDirectionRight) { }
    }

    public class TurnDirectionRightForCodingTypeQuery : ForCodingType
    {
        public TurnDirectionRightForCodingTypeQuery() : base(Target.TurnDirectionRight) { }
    }

    public class TurnDirectionRightForMountTypeQuery : ForMountType
    {
        public TurnDirectionRightForMountTypeQuery() : base(Target.TurnDirectionRight) { }
    }

    public class TurnDirectionRightForNumberOfPolesQuery : ForPoleCountType
    {
        public TurnDirectionRightForNumberOfPolesQuery() : base(Target.TurnDirectionRight) { }
    }

    public class TurnDirectionRightForPinQuery : ForIsMaleConnection
    {
        public TurnDirectionRightForPinQuery() : base(Target.TurnDirectionRight) { }
    }

    public class TurnDirectionRightForSizeTypeQuery : ForSizeType
    {
        public TurnDirectionRightForSizeTypeQuery() : base(Target.TurnDirectionRight) { }
    }
}
