/*
 * Declares a class with no state and no behavior beyond an empty constructor.
 */
namespace Quadato.Utils.Core.Collections.Delegates
{
    public class UndoRedoPerformedDelegate
    {
        public UndoRedoPerformedDelegate()
        {
        }
    }
}
