/*
 * Holds the current choices for a plug as mapping objects. Every choice except the pole count is
 * also exposed as an id read from its object, which turns null into 0, so query code can work with
 * numbers.
 */
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Api.QueryParams
{
    /// <summary>
    /// The choices made for a plug, by which ConnectionBlockCasing.GetCasings and
    /// GetConnectionBlocks find the articles that fit them. An Id is 0 while its choice is unset.
    /// </summary>
    public class ConnectionBlockCasingArticles
    {
        /// <summary>
        /// A plain bool, so it has no unset state and defaults to false, meaning female.
        /// </summary>
        public bool IsMaleConnectionCasing { get; set; }
        public ManufacturerPlugType ManufacturerPlugType { get; set; }
        public MaterialType MaterialType { get; set; }
        public CodingType CodingType { get; set; }
        public SizeType SizeType { get; set; }
        public CaseShapeType CaseShapeType { get; set; }
        public CaseType CaseType { get; set; }
        public PinAttachementType PinAttachementType { get; set; }
        /// <summary>
        /// It has no Id property. HqlAllConnectionBlocksQuery takes the object itself and drops its
        /// pole count condition when it is null.
        /// </summary>
        public PoleCountType PoleCountType { get; set; }

        public int IdManufacturerPlugType
        {
            // For example, with no plug type chosen this gives 0, and with one whose
            // IdManufacturerPlugType is 7 it gives 7.
            get { return ManufacturerPlugType == null ? 0 : ManufacturerPlugType.IdManufacturerPlugType; }
        }

        public int IdMaterialType
        {
            get { return MaterialType == null ? 0 : MaterialType.IdMaterialType; }
        }

        public int IdCodingType
        {
            get { return CodingType == null ? 0 : CodingType.IdCodingType; }
        }

        public int IdSizeType
        {
            get { return SizeType == null ? 0 : SizeType.IdSizeType; }
        }

        public int IdCaseShapeType
        {
            get { return CaseShapeType == null ? 0 : CaseShapeType.IdCaseShapeType; }
        }

        public int IdCaseType
        {
            get { return CaseType == null ? 0 : CaseType.IdCaseType; }
        }

        public int IdPinAttachementType
        {
            get { return PinAttachementType == null ? 0 : PinAttachementType.IdPinAttachementType; }
        }
    }
}
