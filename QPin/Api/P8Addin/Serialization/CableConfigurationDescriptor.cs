using System;
using System.Collections.Generic;

namespace QPin.Api.P8Addin.Serialization
{
    /// <summary>
    /// The cable verification service's description of a configured cable: what the cable in the
    /// project must match.
    /// </summary>
    [Serializable]
    public class CableConfigurationDescriptor
    {
        public string MaterialNumber { get; set; }
        public string CableType { get; set; }
        public string CablePartNumber { get; set; }
        public string CableLength { get; set; }
        public int CableWireCount { get; set; }
        public List<PlugStripDescriptor> PlugStrips { get; set; } = new List<PlugStripDescriptor>();
    }

    /// <summary>A plug strip (connector housing) at the cable, with its plugs in wire order.</summary>
    [Serializable]
    public class PlugStripDescriptor
    {
        public string PartNumber { get; set; }
        public List<PlugDescriptor> Plugs { get; set; } = new List<PlugDescriptor>();
    }

    /// <summary>A plug of a strip, and the plugs its wire leads to.</summary>
    [Serializable]
    public class PlugDescriptor
    {
        public string Number { get; set; }
        public List<TargetPlugDescriptor> TargetPlugs { get; set; } = new List<TargetPlugDescriptor>();
    }

    [Serializable]
    public class TargetPlugDescriptor
    {
        public string Number { get; set; }
    }
}
