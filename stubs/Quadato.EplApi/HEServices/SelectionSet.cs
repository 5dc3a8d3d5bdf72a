// Stand-in for the CAD host's selection: the open project, the objects the user selected (set by
// the host with Select) and the pages open in the editor.
using System.Linq;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.Graphics;

namespace Quadato.EplApi.HEServices
{
    public class SelectionSet
    {
        private static StorableObject[] _selection = new StorableObject[0];

        /// <summary>The host's side: the user selects these objects (none clears the selection).</summary>
        public static void Select(params StorableObject[] selection)
        {
            _selection = selection;
        }

        /// <summary>The selected objects of the open project.</summary>
        public StorableObject[] Selection
        {
            get
            {
                var project = ProjectManager.Current;
                return _selection.Where(s => project != null && s.Project == project).ToArray();
            }
        }

        public Project GetCurrentProject(bool askUser)
        {
            return ProjectManager.Current;
        }

        /// <summary>The pages of the selected objects, else the open project's first page (open in the editor).</summary>
        public Page[] GetSelectedPages()
        {
            var project = ProjectManager.Current;
            if (project == null) return new Page[0];
            var pages = Selection.Select(s => s as Page ?? (s is Function ? ((Function)s).Page : null)).Where(p => p != null).Distinct().ToArray();
            return pages.Length > 0 ? pages : project.Pages.Take(1).ToArray();
        }
    }
}
