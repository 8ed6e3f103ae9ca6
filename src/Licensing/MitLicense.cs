/*
 * Decides whether a license is valid. A file with the entry assembly's name and the "license"
 * extension is loaded as an X.509 certificate. The license holds only when the MD5 hex of the
 * issuer equals a fixed digest and the expiry is later than today's midnight.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Fiskal.Licensing
{
    internal class MitLicense
    {
        public static bool HaveValidLicense()
        {
            //extension-a ...license
            var file = Path.ChangeExtension(Assembly.GetEntryAssembly().Location, "license");
            
            // A missing file counts as unlicensed rather than raising an error.
            if (!File.Exists(file))
                return false;
            
            var certificate = new X509Certificate(file);

            var licensePublicKeyHash = string.Empty;
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.ASCII.GetBytes(certificate.Issuer));

                var sb = new StringBuilder();
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }

                licensePublicKeyHash = sb.ToString();
            }

            // The expiry string is in local time and is parsed with the current culture.
            var expireTimestamp = DateTime.Parse(certificate.GetExpirationDateString());

            // Both conditions must hold; an expiry later on the current day still passes, because
            // Today is midnight.
            return licensePublicKeyHash == "f82905f212600a8f9a1f811a8772a4ca" && expireTimestamp > DateTime.Today;
        }
    }
}
