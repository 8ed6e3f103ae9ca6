/*
 * Computes a 32-character lowercase hex protection code. Six fields are joined with no separators,
 * the ASCII bytes are signed with SHA-1 and RSA using the certificate from FiskSecurity, and the
 * signature is hashed with MD5. The certificate is fetched and validated on every call.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Fiskal.Helpers
{
    internal static class ZkiGenerator
    {
        public static string GenerateZki(string oib, DateTime datum, string brojcanaOznakaDokumenta,
            string oznakaPoslovnogProstora, string oznakaNaplatnogUredjaja, string iznosUkupno)
        {
            var sb = new StringBuilder();

            sb.Append(oib);
            // The fixed pattern gives, for example, "05.03.2013 14:07:09", with a 24-hour clock.
            sb.Append(datum.ToString("dd.MM.yyyy HH:mm:ss"));
            sb.Append(brojcanaOznakaDokumenta);
            sb.Append(oznakaPoslovnogProstora);
            sb.Append(oznakaNaplatnogUredjaja);
            sb.Append(iznosUkupno);

            var certifikat = FiskSecurity.FetchCertificate();
            FiskSecurity.CheckIfCertificateIsValid(certifikat);

            // A direct cast, so a key of another type throws InvalidCastException rather than
            // yielding null.
            RSACryptoServiceProvider key = (RSACryptoServiceProvider) certifikat.PrivateKey;

            // ASCII encoding turns any non-ASCII character in the fields into '?' before signing.
            byte[] data = Encoding.ASCII.GetBytes(sb.ToString());

            using (var sha1 = new SHA1CryptoServiceProvider())
                return GetMd5(key.SignData(data, sha1));
        }

        private static string GetMd5(byte[] sign)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
                hash = md5.ComputeHash(sign);
         

            var sb = new StringBuilder();

            // Each of the 16 MD5 bytes becomes two lowercase hex digits, for example 10 becomes
            // "0a".
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
