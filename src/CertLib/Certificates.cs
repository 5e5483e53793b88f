/*
 * Wraps certificate lookup, selection and import for interop callers, passing strings as BStr and
 * reporting failure or no result as an empty out string. GetCertificate normalises a serial number
 * and either loads the match or falls back to the selection dialog. GetExpireDate builds on
 * GetCertificate.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
namespace CertLib
{
    public static class Certificates
    {
        public static X509Certificate2 GetCertificate(String serialnumber, StoreLocation location)
        {
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-fA-F0-9]");
            // Strips every non-hex character and upper-cases, e.g. "01:ab cd" becomes "01ABCD".
            String szSn = rgx.Replace(serialnumber, String.Empty).ToUpper();

            // Empty or all-separator input opens the interactive dialog instead of a lookup.
            if (String.IsNullOrEmpty(szSn)) return CertStore.SelectCert(location);
            return CertStore.LoadCert(szSn, location);
        }

        public static void AddCertificate([MarshalAs(UnmanagedType.BStr)] string filename, [MarshalAs(UnmanagedType.BStr)] string password, [MarshalAs(UnmanagedType.BStr)] out string serialnumber)
        {
            try
            {
                // PersistKeySet keeps the private key in its key container after this object is
                // gone, so the stored certificate stays usable.
                X509Certificate2 cert = new X509Certificate2(filename, password, X509KeyStorageFlags.PersistKeySet);
                serialnumber = cert.SerialNumber;
                X509Store store = new X509Store(StoreName.My);
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
            }
            catch
            {
                // Any failure in loading, opening or adding yields an empty serial.
                serialnumber = "";
            }
        }

        public static void SelectCert([MarshalAs(UnmanagedType.BStr)] out string serialnumber)
        {
            try
            {
                X509Certificate2 cert = CertStore.SelectCert(StoreLocation.CurrentUser);
                serialnumber = cert.SerialNumber;
            }
            catch (Exception)
            {
                // Covers a cancelled or empty selection, whose index access in
                // CertStore.SelectCert throws.
                serialnumber = "";
            }
        }

        public static void GetExpireDate([MarshalAs(UnmanagedType.BStr)] string serialnumber, [MarshalAs(UnmanagedType.BStr)] out string result)
        {
            X509Certificate2 cert = GetCertificate(serialnumber, StoreLocation.CurrentUser);
            // An empty serial here opens the selection dialog.
            result = cert == null ? "" : cert.GetExpirationDateString();
        }
    }
}
