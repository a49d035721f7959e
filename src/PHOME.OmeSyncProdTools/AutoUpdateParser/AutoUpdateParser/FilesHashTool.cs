/*
 * Computes the MD5 digest of a file and compares it with an expected hash string, ignoring case,
 * so the expected value must be the hex form of the digest.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Torritix.Services.PHome.AutoUpdateParser
{
    public class FilesHashTool
    {
        public static bool VerifyFilesHash(string file, string hashValue)
        {
            return String.Equals(hashValue, GetFilesHash(file), StringComparison.OrdinalIgnoreCase);
        }

        private static String GetFilesHash(string file)
        {
            var md5Provider = new MD5CryptoServiceProvider();

            var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            md5Provider.ComputeHash(stream);
            stream.Close();

            var hash = md5Provider.Hash;
            var sb = new StringBuilder();

            foreach (byte b in hash)
            {
                // Each byte becomes two uppercase hex digits.
                sb.Append(string.Format("{0:X2}", b));
            }

            return sb.ToString();
        }
    }
}
