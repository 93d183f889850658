// Stand-in for the signature check that the service's machine provides: a file is trusted only
// when its SHA-256 is listed in TrustedHashes.txt beside this assembly (one hash a line).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Evritra.CertificateValidation
{
    public enum TrustStatus
    {
        Valid,
        NotTrusted
    }

    public static class FileValidator
    {
        public static TrustStatus GetTrustStatus(string path)
        {
            string list = Path.Combine(Path.GetDirectoryName(typeof(FileValidator).Assembly.Location), "TrustedHashes.txt");
            if (!File.Exists(path) || !File.Exists(list))
            {
                return TrustStatus.NotTrusted;
            }

            string hash;
            using (SHA256 sha = SHA256.Create())
            using (FileStream file = File.OpenRead(path))
            {
                hash = BitConverter.ToString(sha.ComputeHash(file)).Replace("-", string.Empty);
            }

            bool listed = File.ReadAllLines(list).Any(line => string.Equals(line.Trim(), hash, StringComparison.OrdinalIgnoreCase));
            return listed ? TrustStatus.Valid : TrustStatus.NotTrusted;
        }
    }
}
