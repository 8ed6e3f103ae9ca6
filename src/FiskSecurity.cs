/*
 * Locates the signing certificate named by the static CertificateName and CertificatePassword,
 * which must be set before FetchCertificate runs, and checks its validity dates. A name that is an
 * existing file is loaded as a certificate file with the password. Any other name is matched
 * against subjects in the current user's personal store. Each step is written to
 * Program.DebugLines, including a dump of the chosen certificate's fields. FetchCertificate
 * returns null when nothing matches or the file cannot be read, and CheckIfCertificateIsValid
 * turns a null or out-of-period certificate into a FiskException.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Fiskal.Enums;
using System;

namespace Fiskal
{
    static class FiskSecurity
    {
        private static string _certificateName = null;

        /// <summary>
        /// Every assignment also writes a debug line, so the name in use appears in the debug
        /// output.
        /// </summary>
        public static string CertificateName
        {
            private get
            {
                return _certificateName;
            }
            set
            {
                _certificateName = value;
                Program.DebugLines.Add(String.Format("DEBUG0010 ({0:HH.mm.ss}): Certificate name/path = {1}", DateTime.Now, _certificateName));
            }
        }
        public static string CertificatePassword { private get; set; }

        internal static void CheckIfCertificateIsValid(X509Certificate2 cert)
        {
            if (cert == null)
            {
                string msg = "Certifikat nije pronađen.";
                FiskException ex = new FiskException(msg);
                ex.AddError(ErrorCodes.NoCertificate, msg);
                throw ex;
            }
            else
            {
                // Validity is strict at both ends: a certificate whose NotAfter equals the current
                // time counts as expired.
                if (cert.NotAfter <= DateTime.Now || cert.NotBefore >= DateTime.Now)
                {
                    string msg = "Certifikat '" + CertificateName + "' je istekao ili još nije stupio na snagu.";
                    FiskException ex = new FiskException(msg);
                    ex.AddError(ErrorCodes.InvalidSignature, msg);
                    throw ex;
                }
            }
        }

        static string ExtensionsToCSVString(X509ExtensionCollection x509ExtensionCollection)
        {
            StringBuilder sb = new StringBuilder();
            X509ExtensionEnumerator xe = x509ExtensionCollection.GetEnumerator();
            while (xe.MoveNext())
            {
                X509Extension ext = xe.Current;
                // Each extension is written as "(FriendlyName=OID),", which leaves a trailing
                // comma after the last one.
                sb.Append("(" + ext.Oid.FriendlyName + "=" + ext.Oid.Value + "),");
            }
            return sb.ToString();
        }

        public static X509Certificate2 FetchCertificate()
        {
            X509Certificate2 cert = null;

            // A path to an existing file takes priority over a store search by subject name.
            if (File.Exists(CertificateName))
            {
                try
                {
                    cert = new X509Certificate2(CertificateName, CertificatePassword);
                }
                catch (Exception ex)
                {
                    // When the low 16 bits of HResult equal 86, an extra debug line reports a
                    // wrong password before the general failure line.
                    if ((ex.HResult & 0xFFFF) == 86)
                    {
                        Program.DebugLines.Add(String.Format("DEBUG0026 ({0:HH.mm.ss}): Certificate password is not correct.", DateTime.Now));
                    }
                    Program.DebugLines.Add(String.Format("DEBUG0026 ({0:HH.mm.ss}): Could not get certificate data from file: '{1}'.", DateTime.Now, CertificateName));
                }
            }
            else
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                bool expired = false;

                foreach (X509Certificate2 c in store.Certificates)
                {
                    // This is a prefix match on the subject, so a name of ABC also matches a
                    // subject starting with CN=ABC2.
                    if (c.Subject.StartsWith("CN=" + CertificateName))
                    {
                        // The first currently valid match is taken, and it also replaces any
                        // out-of-date placeholder held with expired set to true.
                        if ((cert == null || expired) && c.NotBefore <= DateTime.Now && c.NotAfter >= DateTime.Now)
                        {
                            expired = false;
                            cert = c;
                            Program.DebugLines.Add(String.Format("DEBUG0026 ({0:HH.mm.ss}): Certificate '{1}' found", DateTime.Now, CertificateName));
                        }
                        else if ((cert != null && cert.NotBefore < c.NotBefore || expired) && c.NotBefore <= DateTime.Now && c.NotAfter >= DateTime.Now)
                        {
                            expired = false;

                            cert = c;
                            Program.DebugLines.Add(String.Format("DEBUG0036 ({0:HH.mm.ss}): Newer certificate '{1}' found", DateTime.Now, CertificateName));
                        }
                        else if (cert == null)
                        {
                            expired = true;

                            cert = c;
                            Program.DebugLines.Add(String.Format("DEBUG0036 ({0:HH.mm.ss}): Expired or ineffective certificate '{1}' found", DateTime.Now, CertificateName));
                        }
                    }
                }
            }
            if (cert == null)
            {
                Program.DebugLines.Add(String.Format("DEBUG0028 ({0:HH.mm.ss}): Certificate '{1}' not found", DateTime.Now, CertificateName));
            }
            else
            {
                Program.DebugLines.Add(String.Format("DEBUG0027 ({0:HH.mm.ss}): Certificate info begin", DateTime.Now));
                Program.DebugLines.Add(GetCertificateInfo(cert));
                Program.DebugLines.Add(String.Format("DEBUG0027 ({0:HH.mm.ss}): Certificate info end", DateTime.Now));
            }
            return cert;
        }

        /// <summary>
        /// Builds a multi-line text dump of the certificate's fields for the debug log.
        /// </summary>
        internal static string GetCertificateInfo(X509Certificate2 cer)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Format("Archived = {0}", cer.Archived));
            sb.AppendLine("Extensions = " + ExtensionsToCSVString(cer.Extensions));
            sb.AppendLine("FriendlyName = " + cer.FriendlyName);
            sb.AppendLine("IssuerName.Name = " + cer.IssuerName.Name);
            sb.AppendLine("IssuerName.Oid = " + cer.IssuerName.Oid.FriendlyName + "=" + cer.IssuerName.Oid.Value);
            sb.AppendLine(String.Format("NotBefore = {0}", cer.NotBefore));
            sb.AppendLine(String.Format("NotAfter = {0}", cer.NotAfter));
            sb.AppendLine("SerialNumber = " + cer.SerialNumber);
            sb.AppendLine("Subject = " + cer.Subject);
            sb.AppendLine("SubjectName = " + cer.SubjectName.Oid.FriendlyName + "=" + cer.SubjectName.Oid.Value);
            return sb.ToString();
        }
    }
}
