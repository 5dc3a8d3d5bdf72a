/*
 * Lists the article groups that make up a plug: casing, connection block, pins and any other
 * article.
 */
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;
using QPin.Diagnostics;
using Enums=Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.Api
{
    #region PlugArticleType
    public enum PlugArticleType 
    {
        Casing,
        ConnectionBlock,
        Pins,
        OtherArticles
    }
    #endregion
}
