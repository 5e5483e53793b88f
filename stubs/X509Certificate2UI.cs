// Stands in for Windows' certificate selection dialog (System.Security.dll) where there is none:
// it lists the certificates on the console and reads the chosen number from standard input.
namespace System.Security.Cryptography.X509Certificates
{
    public enum X509SelectionFlag
    {
        /// <summary>
        /// Unlike the real enum, this stub defines no MultiSelection value.
        /// </summary>
        SingleSelection
    }

    public static class X509Certificate2UI
    {
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag)
        {
            Console.WriteLine(title);
            Console.WriteLine(message);
            for (int i = 0; i < certificates.Count; i++)
            {
                Console.WriteLine("{0}. {1} ({2})", i + 1, certificates[i].Subject, certificates[i].SerialNumber);
            }
            X509Certificate2Collection selected = new X509Certificate2Collection();
            int number;
            if (int.TryParse(Console.ReadLine(), out number) && number >= 1 && number <= certificates.Count)
            {
                selected.Add(certificates[number - 1]);
            }
            return selected;
        }
    }
}
