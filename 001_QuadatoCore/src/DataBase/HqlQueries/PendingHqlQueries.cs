// Placeholders, so that the mappings compile until the HQL query classes are written (issue 10):
// each query with the parameters its callers set, but no HQL yet; Execute throws.
using System;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;
using Quadato.Hql.Api;

namespace Quadato.Hql.Api
{
    public class HqlQuery<T>
    {
        public int MaxResult { get; set; }

        public T[] Execute()
        {
            throw new NotImplementedException(GetType().Name + ": the HQL query classes are not written yet.");
        }
    }
}

namespace Quadato.Core.Api.QueryParams
{
    public class ConnectionBlockCasingArticles
    {
        public bool IsMaleConnectionCasing { get; set; }
        public ManufacturerPlugType ManufacturerPlugType { get; set; }
        public MaterialType MaterialType { get; set; }
        public CodingType CodingType { get; set; }
        public SizeType SizeType { get; set; }
        public CaseShapeType CaseShapeType { get; set; }
        public CaseType CaseType { get; set; }
        public PinAttachementType PinAttachementType { get; set; }
        public PoleCountType PoleCountType { get; set; }
        public int IdManufacturerPlugType { get; set; }
        public int IdMaterialType { get; set; }
        public int IdCodingType { get; set; }
        public int IdSizeType { get; set; }
        public int IdCaseShapeType { get; set; }
        public int IdCaseType { get; set; }
        public int IdPinAttachementType { get; set; }
    }
}

namespace Quadato.Core.DataBase.HqlQueries
{
    public class PlugTypeQuery : HqlQuery<object> { public ManufacturerPlugType ManufacturerPlugType { get; set; } }
    public class ForCaseShapeType : PlugTypeQuery { public CaseShapeType CaseShapeType { get; set; } }
    public class ForCodingType : PlugTypeQuery { public CodingType CodingType { get; set; } }
    public class ForIsMaleConnection : PlugTypeQuery { public bool IsMaleConnection { get; set; } }
    public class ForMaterialType : PlugTypeQuery { public MaterialType MaterialType { get; set; } }
    public class ForMountType : PlugTypeQuery { public MountType MountType { get; set; } }
    public class ForPinAttachementType : PlugTypeQuery { public PinAttachementType PinAttachementType { get; set; } }
    public class ForPoleCountType : PlugTypeQuery { public PoleCountType PoleCountType { get; set; } }
    public class ForSizeType : PlugTypeQuery { public SizeType SizeType { get; set; } }
    public class CaseShapeTypeAllQuery : PlugTypeQuery { }
    public class CaseShapeTypeForCodingTypeQuery : ForCodingType { }
    public class CaseShapeTypeForMaterialTypeQuery : ForMaterialType { }
    public class CaseShapeTypeForMountTypeQuery : ForMountType { }
    public class CaseShapeTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class CaseShapeTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class CaseShapeTypeForPinQuery : ForIsMaleConnection { }
    public class CaseShapeTypeForSizeTypeQuery : ForSizeType { }
    public class CaseTypeAllQuery : PlugTypeQuery { }
    public class CaseTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class CaseTypeForCodingTypeQuery : ForCodingType { }
    public class CaseTypeForMaterialTypeQuery : ForMaterialType { }
    public class CaseTypeForMountTypeQuery : ForMountType { }
    public class CaseTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class CaseTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class CaseTypeForPinQuery : ForIsMaleConnection { }
    public class CaseTypeForSizeTypeQuery : ForSizeType { }
    public class CasingIdByManufacturerPlugTypeQuery : PlugTypeQuery { }
    public class CodingTypeAllQuery : PlugTypeQuery { }
    public class CodingTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class CodingTypeForMaterialTypeQuery : ForMaterialType { }
    public class CodingTypeForMountTypeQuery : ForMountType { }
    public class CodingTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class CodingTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class CodingTypeForPinQuery : ForIsMaleConnection { }
    public class CodingTypeForSizeTypeQuery : ForSizeType { }
    public class GetCasingsForManufacturerPlugType : PlugTypeQuery { }
    public class GetConnectionBlockForCasing : HqlQuery<object> { public Casing Casing { get; set; } }
    public class GetMaxConnectionBlockThickness : HqlQuery<PoleType> { public int IdConnectionBlock { get; set; } }
    public class IsMaleConnectionCasingQuery : HqlQuery<object> { public Casing Casing { get; set; } public ConnectionBlock ConnectionBlock { get; set; } }
    public class MaterialTypeAllQuery : PlugTypeQuery { }
    public class MaterialTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class MaterialTypeForCodingTypeQuery : ForCodingType { }
    public class MaterialTypeForMountTypeQuery : ForMountType { }
    public class MaterialTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class MaterialTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class MaterialTypeForPinQuery : ForIsMaleConnection { }
    public class MaterialTypeForSizeTypeQuery : ForSizeType { }
    public class MountTypeAllQuery : PlugTypeQuery { }
    public class MountTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class MountTypeForCodingTypeQuery : ForCodingType { }
    public class MountTypeForMaterialTypeQuery : ForMaterialType { }
    public class MountTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class MountTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class MountTypeForPinQuery : ForIsMaleConnection { }
    public class MountTypeForSizeTypeQuery : ForSizeType { }
    public class NumberOfPolesForCaseShapeTypeQuery : ForCaseShapeType { }
    public class NumberOfPolesForCodingTypeQuery : ForCodingType { }
    public class NumberOfPolesForMaterialTypeQuery : ForMaterialType { }
    public class NumberOfPolesForMountTypeQuery : ForMountType { }
    public class NumberOfPolesForPinAttachementTypeQuery : ForPinAttachementType { }
    public class NumberOfPolesForPinQuery : ForIsMaleConnection { }
    public class NumberOfPolesForSizeTypeQuery : ForSizeType { }
    public class PinAllQuery : PlugTypeQuery { }
    public class PinAttachementTypeAllQuery : PlugTypeQuery { }
    public class PinAttachementTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class PinAttachementTypeForCodingTypeQuery : ForCodingType { }
    public class PinAttachementTypeForMaterialTypeQuery : ForMaterialType { }
    public class PinAttachementTypeForMountTypeQuery : ForMountType { }
    public class PinAttachementTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class PinAttachementTypeForPinQuery : ForIsMaleConnection { }
    public class PinAttachementTypeForSizeTypeQuery : ForSizeType { }
    public class PinTypeAllQuery : PlugTypeQuery { }
    public class PinTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class PinTypeForCodingTypeQuery : ForCodingType { }
    public class PinTypeForMaterialTypeQuery : ForMaterialType { }
    public class PinTypeForMountTypeQuery : ForMountType { }
    public class PinTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class PinTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class PinTypeForSizeTypeQuery : ForSizeType { }
    public class PoleCountTypeAllQuery : PlugTypeQuery { }
    public class SizeTypeAllQuery : PlugTypeQuery { }
    public class SizeTypeForCaseShapeTypeQuery : ForCaseShapeType { }
    public class SizeTypeForCodingTypeQuery : ForCodingType { }
    public class SizeTypeForMaterialTypeQuery : ForMaterialType { }
    public class SizeTypeForMountTypeQuery : ForMountType { }
    public class SizeTypeForNumberOfPolesQuery : ForPoleCountType { }
    public class SizeTypeForPinAttachementTypeQuery : ForPinAttachementType { }
    public class SizeTypeForPinQuery : ForIsMaleConnection { }
    public class TurnDirectionRightAllQuery : PlugTypeQuery { }
    public class TurnDirectionRightForCaseShapeTypeQuery : ForCaseShapeType { }
    public class TurnDirectionRightForCodingTypeQuery : ForCodingType { }
    public class TurnDirectionRightForMountTypeQuery : ForMountType { }
    public class TurnDirectionRightForNumberOfPolesQuery : ForPoleCountType { }
    public class TurnDirectionRightForPinQuery : ForIsMaleConnection { }
    public class TurnDirectionRightForSizeTypeQuery : ForSizeType { }
    public class ConnectionBlockCasingIdByManufacturerPlugTypeQuery : PlugTypeQuery { }
    public static class ArticlesThroughConnectionBlockCasingQueries
    {
        public class HqlAllCasingsQuery : ForCaseShapeType { public bool IsMaleConnectionCasing { get; set; } public MaterialType MaterialType { get; set; } public CodingType CodingType { get; set; } public SizeType SizeType { get; set; } public CaseType CaseType { get; set; } }
        public class HqlAllConnectionBlocksQuery : ForPinAttachementType { public bool IsMaleConnectionCasing { get; set; } public PoleCountType PoleCountType { get; set; } }
    }
}

namespace Quadato.Core.DataBase.Mappings.Ordering.HqlQueries
{
    public class GetArticlePrice2 : HqlQuery<int> { public string ArticleNumber { get; set; } public string MaterialNumber { get; set; } }
    public class GetConfigurationsWithRectanglePlugs : HqlQuery<PlugConfiguration> { }
    public class GetLastTwentyConfigurations : HqlQuery<PlugConfiguration> { }
    public class GetOldestForP8 : HqlQuery<PlugConfiguration> { }
    public class GetOldestForWorksheet : HqlQuery<PlugConfiguration> { }
}
