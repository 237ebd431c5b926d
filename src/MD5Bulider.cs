using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VersionControl
{
    /// <summary>
    /// MD5 sums as 32 lower-case hex digits, of a text (its UTF-8 bytes) or of a file.
    /// </summary>
    public static class MD5Bulider
    {
        public static string MDString(string text)
        {
            return MDBytes(Encoding.UTF8.GetBytes(text));
        }

        public static string MDFile(string path)
        {
            return MDBytes(File.ReadAllBytes(path));
        }

        public static string MDBytes(byte[] data)
        {
            byte[] hash = MD5.HashData(data);
            StringBuilder sb = new StringBuilder(32);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
