/*
 * Turns a configuration id into a fixed-length key: it appends a constant suffix, MD5-hashes the
 * UTF-8 bytes and returns the 16 hash bytes as 32 lowercase hex characters, two per byte because
 * of "x2".
 */
using System.Security.Cryptography;
using System.Text;

namespace Quadato.QuariLio.QuickPin.Helpers {
    static internal class Translator {

        private static readonly string STRING = "SALT_PLACEHOLDER"; 

        public static string Translate(string configurationId) {

            var md5 = new MD5CryptoServiceProvider();


            byte[] inputBytes = Encoding.UTF8.GetBytes(configurationId + STRING);
            byte[] hash = md5.ComputeHash(inputBytes);

            var sb = new StringBuilder();
            foreach (var b in hash)
                sb.Append(b.ToString("x2"));


            return sb.ToString();
        }

    }
}
