/*
 * Describes a price file's sheet columns for files it reports it can handle.
 */
using System.Collections.Generic;

namespace Quadato.Core.DataBase.Import.Price
{
    public interface IPriceDataStructureProvider
    {
        bool CanHandle(string aFileName);
        List<SheetColumnPriceInfo> Tab { get; }
    }
}
