/*
 * Keeps a serializable list of assignment rows: AddRow numbers rows 0, 1, 2 in the order they are
 * added, while the Rows setter swaps in new rows and keeps the ids they already carry.
 */
using System;
using System.Collections.Generic;

namespace Quadato.Core.Api.Worksheet
{
    [Serializable]
    public class AssignmentRowsCollection
    {
        private List<AssignmentRow> _assignmentRows = new List<AssignmentRow>();

        public AssignmentRow[] Rows
        {
            get {
                // Builds a new array on each call.
                return _assignmentRows.ToArray();
            }
            set {
                _assignmentRows.Clear();
                _assignmentRows.AddRange(value);
            }
        }

        public void AddRow(AssignmentRow aRow)
        {
            aRow.Id = _assignmentRows.Count;
            _assignmentRows.Add(aRow);
        }
    }
}
