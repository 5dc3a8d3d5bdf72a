/*
 * Chooses how markings are generated: none, each separately, or only the first.
 */
namespace Quadato.QuariLio.QuickPin.Domain
{
    public enum MarkingGenerationMode
    {
        None = 0,
        AllSeparated = 1,
        OnlyFirst = 2
    }
}
