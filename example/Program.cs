/*
 * Runs the library end to end: adds the certificate file in args[0] with the password in args[1],
 * prints its serial and expiry, then prints an interactively picked serial.
 */
using System;
using CertLib;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string serial;
            string date;
            Certificates.AddCertificate(args[0], args[1], out serial);
            Console.WriteLine("Added: " + serial);
            Certificates.GetExpireDate(serial, out date);
            Console.WriteLine("Expires: " + date);
            Certificates.SelectCert(out serial);
            Console.WriteLine("Selected: " + serial);
        }
    }
}
