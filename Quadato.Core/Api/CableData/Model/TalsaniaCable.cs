namespace Quadato.Core.Api.CableData.Model
{
    /// <summary>
    /// TALSANIA cable: its diameter, whether it has an overall shield, and its wires in order
    /// </summary>
    public class TalsaniaCable
    {
        private float _diameter = -1;
        private bool _isShielded = false;
        private TalsaniaWire[] _wires = new TalsaniaWire[0];

        public float Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }

        public bool IsShielded
        {
            get { return _isShielded; }
            set { _isShielded = value; }
        }

        public TalsaniaWire[] Wires
        {
            get { return _wires; }
            set { _wires = value; }
        }
    }
}
