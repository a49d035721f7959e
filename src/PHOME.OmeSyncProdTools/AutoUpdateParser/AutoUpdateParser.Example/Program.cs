/*
 * Command-line example that asks the parser which catalog release fits the installed OME version,
 * then reads that release's entry and prints each bundle and target OS, optionally checking a
 * downloaded file's MD5. GetDSAVersion must run first because its result is the version Parse
 * looks up, and a null result ends the run before Parse is ever called.
 */
using System;

namespace Torritix.Services.PHome.AutoUpdateParser.Example
{
    /// <summary>
    /// Picks the release to install for an OME version and prints its details.
    /// Arguments: catalog folder, catalog file name, installed OME version (dotted), optionally a downloaded file.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var version = new AutoUpdateMetaDataParser().GetDSAVersion(args[0], args[1], args[2].Split('.'));
            if (version == null)
            {
                Console.WriteLine("No release in the catalog supports OME version " + args[2]);
                return;
            }
            Console.WriteLine("Version to install: " + string.Join(".", version));

            // Parse gets exactly the parts GetDSAVersion returned, so the lookup is for the chosen
            // release.
            var software = new AutoUpdateMetaDataParser().Parse(args[0], args[1], version);
            foreach (var bundle in software.SoftwareBundles)
            {
                var product = bundle.product;
                Console.WriteLine("Base location: " + bundle.BaseLocation);
                Console.WriteLine("Product: " + product.ID + " (" + product.DisplayName + ") " + string.Join(".",
                    product.version.MajorVersion, product.version.MinorVersion, product.version.BuildNumber, product.version.Revision));
                foreach (var tgtOS in product.tgtOSType)
                {
                    Console.WriteLine("  " + tgtOS.OSCode + " (" + tgtOS.Display + ", " + tgtOS.Architecture + ") released " + tgtOS.releaseDate
                        + ", criticality " + tgtOS.Criticality.Display + ": " + tgtOS.DownloadPathURL);
                    // The file is checked only when a fourth argument is given, and then against
                    // every target OS entry's hash in turn.
                    if (args.Length > 3)
                    {
                        Console.WriteLine("    downloaded file matches its MD5: " + FilesHashTool.VerifyFilesHash(args[3], tgtOS.DownloadFilehashMD5));
                    }
                }
            }
        }
    }
}
