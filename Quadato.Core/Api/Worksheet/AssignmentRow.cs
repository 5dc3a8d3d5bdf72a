/*
 * One worksheet assignment row: a left ending, cable information and a right ending as strings,
 * plus an integer id.
 */
using System;

namespace Quadato.Core.Api.Worksheet
{
    [Serializable]
    public class AssignmentRow
    {
        /// <summary>
        /// The id defaults to 0 and neither constructor sets it, so it must be assigned through Id.
        /// </summary>
        private int _id = 0;
        private string _leftEnding;
        private string _cableInformation;
        private string _rightEnding;

        /// <summary>
        /// Leaves all three strings null.
        /// </summary>
        public AssignmentRow() { }
        /// <summary>
        /// The parameter order is left, right, cable, which differs from the field order.
        /// </summary>
        public AssignmentRow(string aLeftEnding, string aRightEnding,string aCableInformation) 
        {
            _leftEnding = aLeftEnding;
            _cableInformation = aCableInformation;
            _rightEnding = aRightEnding;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string LeftEnding
        {
            get { return _leftEnding; }
            set { _leftEnding = value; }
        }
        
        public string CableInformation
        {
            get { return _cableInformation; }
            set { _cableInformation = value; }
        }

        public string RightEnding
        {
            get { return _rightEnding; }
            set { _rightEnding = value; }
        }

    }
}
