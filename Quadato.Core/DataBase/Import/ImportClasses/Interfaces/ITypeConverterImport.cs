/*
 * Converts a coding text from an import into a PinAttachementType record.
 */
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Interfaces
{
    public interface ITypeConverterImport
    {
        PinAttachementType GetPinAttachmentType(string aCodingText);
    }
}
