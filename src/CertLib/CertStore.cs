/*
 * Finds an X.509 certificate in a Windows certificate store for the given location, either by
 * showing a selection dialog or by matching a serial number. SelectCert offers only time-valid
 * certificates from the personal store. LoadCert searches the personal store for CurrentUser but
 * the trusted people store for LocalMachine. Each method opens and closes its store within the
 * call.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace CertLib
{
    public static class CertStore
    {
        public static X509Certificate2 SelectCert(StoreLocation location)
        {
            X509Store store = new X509Store(StoreName.My, location);
            // OpenExistingOnly makes the open fail instead of creating a missing store.
            store.Open(OpenFlags.OpenExistingOnly);
            // Keeps only certificates whose validity period contains the current local time; false
            // skips chain validation.
            X509Certificate2Collection collection   
                      = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
            X509Certificate2Collection signer = X509Certificate2UI.SelectFromCollection(collection, "Izbira certifikata", "Izberi certifikat za podpisati dokument", X509SelectionFlag.SingleSelection);
            store.Close();
            // If the user picks nothing, the collection is empty and this index throws.
            return signer[0];
        }

        public static X509Certificate2 LoadCert(String serialNumber, StoreLocation location)
        {
            StoreName storename = StoreName.My;
            if (location == StoreLocation.LocalMachine)
            {
                storename = StoreName.TrustedPeople;
            }
            X509Store store = new X509Store(storename, location);
            store.Open(OpenFlags.ReadOnly);

            X509Certificate2 cert = null;

            foreach (X509Certificate2 c in store.Certificates)
            {
                // Exact, case-sensitive match, so callers must pass the upper-case hex form that
                // GetCertificate produces.
                if (c.SerialNumber == serialNumber)
                {
                    cert = c;
                    break;
                }

            }
            store.Close();

            // Null when no serial matched.
            return cert;
        }
    }
}
