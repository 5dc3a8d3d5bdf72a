/*
 * Pairs an Excel interop Comment with its column and row. Empty is the default value, with a null
 * Comment and a zero column and row.
 */
using Microsoft.Office.Interop.Excel;

namespace Quadato.Core.Tools
{
    public struct CommentCell
    {
        public static readonly CommentCell Empty = new CommentCell();
        
        public Comment Comment;
        public int Column;
        public int Row;
    }
}
