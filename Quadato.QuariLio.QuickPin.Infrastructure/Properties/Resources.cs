namespace Quadato.QuariLio.QuickPin.Infrastructure.Properties
{
    using System.IO;

    /// <summary>
    /// The add-in's embedded resources: the key and initialisation vector with which the options
    /// keep the proxy password (the add-in's own resources hold the same two).
    /// </summary>
    internal static class Resources
    {
        internal static byte[] SymmetricIv
        {
            get { return read("SymmetricIv.bin"); }
        }

        internal static byte[] SymmetricKey
        {
            get { return read("SymmetricKey.bin"); }
        }

        private static byte[] read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name))
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
