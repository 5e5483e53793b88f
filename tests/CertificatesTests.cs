/*
 * Exercises Certificates against PFX files opened with the password "test": adding returns a
 * serial, lookup finds it by serial, selection follows console input and expiry follows the given
 * serial. Add and Select wrap the out-parameter calls so their results can be asserted directly.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Xunit;

namespace CertLib.Tests
{
    public class CertificatesTests
    {
        private static String Add(String file, String password = "test")
        {
            String serial;
            Certificates.AddCertificate(file, password, out serial);
            return serial;
        }

        private static String Select(String answer)
        {
            String serial;
            // SelectCert reads the picked number from standard input, so the answer is supplied
            // before the call.
            Console.SetIn(new StringReader(answer));
            Certificates.SelectCert(out serial);
            return serial;
        }

        [Fact]
        public void AddCertificateGivesSerialThatGetCertificateFinds()
        {
            String serial = Add("first.pfx");
            Assert.Equal(new X509Certificate2("first.pfx", "test").SerialNumber, serial);
            // Rewrites the serial as lowercase colon-separated pairs, e.g. 0A1B2C becomes
            // 0a:1b:2c; the lookahead stops a colon after the last pair.
            String written = Regex.Replace(serial.ToLower(), "(..)(?!$)", "$1:");
            Assert.Equal(serial, Certificates.GetCertificate(written, StoreLocation.CurrentUser).SerialNumber);
            Assert.Null(Certificates.GetCertificate("01:23", StoreLocation.CurrentUser));
            // A wrong password is expected to give an empty serial rather than an exception.
            Assert.Equal("", Add("first.pfx", "wrong"));
        }

        [Fact]
        public void GetCertificateOnLocalMachineFindsTrustedPeople()
        {
            X509Certificate2 cert = new X509Certificate2("second.pfx", "test");
            X509Store store = new X509Store(StoreName.TrustedPeople, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            try
            {
                Assert.Equal(cert.SerialNumber, Certificates.GetCertificate(cert.SerialNumber, StoreLocation.LocalMachine).SerialNumber);
            }
            finally
            {
                // Removes the added certificate from the machine store even when the assertion
                // fails.
                store.Remove(cert);
            }
        }

        [Fact]
        public void SelectCertGivesThePickedCertificate()
        {
            String[] added = { Add("first.pfx"), Add("second.pfx") };
            Assert.Equivalent(added, new[] { Select("1\n"), Select("2\n") });
            // 3 lies outside the listed range, so nothing is picked.
            Assert.Equal("", Select("3\n"));
        }

        [Fact]
        public void GetExpireDateGivesTheDateOfThatSerial()
        {
            // Adding first.pfx beforehand checks that the date comes from the requested serial.
            Add("first.pfx");
            String date;
            Certificates.GetExpireDate(Add("second.pfx"), out date);
            Assert.Contains("2040", date);
            Certificates.GetExpireDate("01:23", out date);
            Assert.Equal("", date);
        }
    }
}
