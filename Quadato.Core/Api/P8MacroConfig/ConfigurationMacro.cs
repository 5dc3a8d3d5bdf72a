/*
 * Holds a serializable cable configuration: its length, material and article numbers, description,
 * wires, left and right terminals and bridges, and left and right plug articles with a shopping
 * cart id. Wires, terminals and bridges live in private lists. Their array properties copy the
 * list out on get and replace the whole list on set, while the Add methods append one item at a
 * time. The plug article properties instead hand out and keep the arrays themselves. So a caller
 * changes a configuration through the setters or Add methods, not by editing an array it got back,
 * except for the plug arrays.
 */
using System;
using System.Collections.Generic;
using Quadato.Core.Api.P8;

namespace Quadato.Core.Api.P8MacroConfig
{
    [Serializable]
    public class ConfigurationMacro
    {
        private double _cableLength = 0;
        /// <summary>
        /// gets or sets the cable length in mm
        /// </summary>
        public double CableLength
        {
            get { return _cableLength; }
            set { _cableLength = value; }
        }

        /// <summary>
        /// The cable material and article numbers and the description start with placeholder text
        /// rather than null, but their setters store any value, null included.
        /// </summary>
        private string _cableMatNumber = "MatUnknow";
        public string CableMatNumber
        {
            get { return _cableMatNumber; }
            set { _cableMatNumber = value; }
        }

        private string _cableArtNumber = "ArtUnknow";
        public string CableArtNumber
        {
            get { return _cableArtNumber; }
            set { _cableArtNumber = value; }
        }

        private string _configurationDescription = "Description Unknown";

        public string ConfigurationDescription
        {
            get { return _configurationDescription; }
            set { _configurationDescription = value; }
        }

        private string _configurationMaterialNumber = "";

        public string ConfigurationMaterialNumber
        {
            get { return _configurationMaterialNumber; }
            // Null is turned into an empty string, so this getter never returns null, unlike the
            // other string properties.
            set { if (value == null) _configurationMaterialNumber = "";
            else _configurationMaterialNumber = value; }
        }

        private List<MacroWire> _wires = new List<MacroWire>();
        public MacroWire[] Wires
        {
            // Returns a fresh array on each call, so writing into it leaves the stored wires
            // unchanged.
            get { return _wires.ToArray(); }
            set
            {
                // Replaces the whole wire list. A null value makes AddRange throw after the list
                // was already cleared, leaving it empty; the terminal and bridge setters behave
                // the same way.
                _wires.Clear();
                _wires.AddRange(value);
            }
        }

        public void AddWire(MacroWire aWire)
        {
            _wires.Add(aWire);
        }

        private List<Terminal> _leftTerminals = new List<Terminal>();
        private List<Terminal> _rightTerminals = new List<Terminal>();

        /// <summary>
        /// A list of terminals on the right side of the wire.
        /// </summary>
        public Terminal[] RightTerminals
        {
            get { return _rightTerminals.ToArray(); }
            set
            {
                _rightTerminals.Clear();
                _rightTerminals.AddRange(value);
            }
        }

        /// <summary>
        /// A list of terminals on the left side of the wire.
        /// </summary>
        public Terminal[] LeftTerminals
        {
            get { return _leftTerminals.ToArray(); }
            set
            {
                _leftTerminals.Clear();
                _leftTerminals.AddRange(value);
            }
        }
        
        /// <summary>
        /// Add a terminal to the left side
        /// </summary>
        public void AddTerminal(Terminal t)
        {
            // The side defaults to the left, so this is the same as AddTerminal(t, false).
            AddTerminal(t, false);
        }

        /// <summary>
        /// Add a terminal 
        /// </summary>
        public void AddTerminal(Terminal t, bool toRightSide)
        {
            if (toRightSide)
            {
                _rightTerminals.Add(t);
            }
            else
            {
                _leftTerminals.Add(t);
            }
        }

        /// <summary>
        /// Bridges follow the same copy-on-get, replace-on-set pattern as the wires and terminals,
        /// and AddBridge also defaults to the left side.
        /// </summary>
        private List<Bridge> _rightPlugBridges = new List<Bridge>();
        private List<Bridge> _leftPlugBridges = new List<Bridge>();


        /// <summary>
        /// gets or sets the right bridges.
        /// </summary>
        public Bridge[] RightBridges
        {
            get { return _rightPlugBridges.ToArray(); }
            set
            {
                _rightPlugBridges.Clear();
                _rightPlugBridges.AddRange(value);
            }
        }

        /// <summary>
        /// gets or sets the left bridges.
        /// </summary>
        public Bridge[] LeftBridges
        {
            get { return _leftPlugBridges.ToArray(); }
            set
            {
                _leftPlugBridges.Clear();
                _leftPlugBridges.AddRange(value);
            }
        }

        /// <summary>
        /// Add a bridge to the left side
        /// </summary>
        public void AddBridge(Bridge t)
        {
            AddBridge(t, false);
        }

        /// <summary>
        /// Add a bridge 
        /// </summary>
        public void AddBridge(Bridge t, bool toRightSide)
        {
            if (toRightSide)
            {
                _rightPlugBridges.Add(t);
            }
            else
            {
                _leftPlugBridges.Add(t);
            }
        }

        #region Variablen für das 2-Stufen-Verfahren
        private string _shoppingCartId = "12051977";
        private PlugArticle[] _leftPlug = new PlugArticle[0];
        private PlugArticle[] _rightPlug = new PlugArticle[0];

        public string ShoppingCartId
        {
            get { return _shoppingCartId; }
            set { _shoppingCartId = value; }
        }

        public PlugArticle[] LeftPlug
        {
            // Unlike the list-backed properties, the plug arrays are stored and returned as they
            // are, so a caller holding one shares it with this object.
            get { return _leftPlug; }
            set { _leftPlug = value; }
        }

        public PlugArticle[] RightPlug
        {
            get { return _rightPlug; }
            set { _rightPlug = value; }
        }
        #endregion 
        
    }
}
