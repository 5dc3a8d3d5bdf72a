// Stand-in for the CAD host's menu and toolbars: what the add-in adds is kept in Items and
// Toolbars, for the host to show.
using System.Collections.Generic;

namespace Quadato.EplApi.Gui
{
    public class Menu
    {
        /// <summary>The menu items as "id parent text -> action".</summary>
        public static readonly List<string> Items = new List<string>();

        public uint AddPopupMenuItem(string popupName, string itemName, string action, string statusText, uint parentId,
                                     int position, bool separatorBefore, bool separatorAfter)
        {
            uint popupId = Add(0, popupName, "");
            Add(popupId, itemName, action);
            return popupId;
        }

        public uint AddMenuItem(string itemName, string action, string statusText, uint parentId, int position,
                                bool separatorBefore, bool separatorAfter)
        {
            return Add(parentId, itemName, action);
        }

        private static uint Add(uint parentId, string name, string action)
        {
            uint id = (uint)Items.Count + 1;
            Items.Add(id + " " + parentId + " " + name + " -> " + action);
            return id;
        }
    }

    public class Toolbar
    {
        public enum ToolBarDockPos
        {
            TOP_23,
        }

        /// <summary>The toolbars by name, each its buttons by position as "action (image) tooltip".</summary>
        public static readonly Dictionary<string, SortedDictionary<int, string>> Toolbars = new Dictionary<string, SortedDictionary<int, string>>();

        public bool ExistsToolbar(string name, ref bool created)
        {
            return Toolbars.ContainsKey(name);
        }

        public void CreateCustomToolbar(string name, ToolBarDockPos position, int row, int column, bool show)
        {
            Toolbars[name] = new SortedDictionary<int, string>();
        }

        public void RemoveCustomToolbar(string name)
        {
            Toolbars.Remove(name);
        }

        public void AddButton(string name, int position, string action, string image, string tooltip)
        {
            if (!Toolbars.ContainsKey(name)) CreateCustomToolbar(name, ToolBarDockPos.TOP_23, 1, 1, true);
            Toolbars[name][position] = action + " (" + image + ") " + tooltip;
        }

        public void RemoveButton(string name, int position)
        {
            SortedDictionary<int, string> buttons;
            if (Toolbars.TryGetValue(name, out buttons)) buttons.Remove(position);
        }
    }
}
