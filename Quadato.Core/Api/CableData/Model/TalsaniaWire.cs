/*
 * Holds one wire's color, diameter, shield count and twisting as plain settable values, with no
 * persistence or validation. Unset fields keep marker defaults: color "?", diameter -1 and shield
 * count -1.
 */
namespace Quadato.Core.Api.CableData.Model
{
    /// <summary>
    /// Wire that is in TALSANIA cable
    /// </summary>
    public class TalsaniaWire
    {
        private string _color = "?";
        private float _diameter = -1;
        /// <summary>
        /// The -1 default is the value IsShield tests for; any other count, including 0, makes the
        /// wire report as a shield.
        /// </summary>
        private int _shieldedCableCount = -1;

        private int _twistedCount = 0;


        public TalsaniaWire()
        {
        }


        public TalsaniaWire(string aColor, float aDiameter, int aShieldForNextCableCount)
        {
            _color = aColor;
            _diameter = aDiameter;
            // Twisting is not a parameter here, so TwistedCount stays 0 until its setter is
            // called.
            _shieldedCableCount = aShieldForNextCableCount;
        }


        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }


        public float Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }


        public bool IsShield
        {
            get { return _shieldedCableCount != -1; }
        }


        public int ShieldCountForNextCables
        {
            get { return _shieldedCableCount; }
            set { _shieldedCableCount = value; }
        }

        /// <summary>
        /// How is wire twisted
        /// 0 - no twisting
        /// n - n-wire twisted cable
        /// </summary>
        public int TwistedCount
        {
            get { return _twistedCount; }
            set { _twistedCount = value; }
        }
    }
}
