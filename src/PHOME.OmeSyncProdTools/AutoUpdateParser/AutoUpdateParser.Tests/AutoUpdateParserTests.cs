/*
 * xUnit tests that run GetDSAVersion, Parse, VerifyFilesHash and isHigherVersion against the
 * sample catalog, then cover broken, missing and unmatched input. xUnit builds a new instance for
 * each test, so each test gets its own temp folder from the field initializer, and Dispose removes
 * it afterwards. Files a test writes go through WriteTempFile so that cleanup covers them.
 */
using System;
using System.IO;
using Xunit;

namespace Torritix.Services.PHome.AutoUpdateParser.Tests
{
    /// <summary>
    /// The library's jobs on the example's sample catalog, then their error paths.
    /// </summary>
    public class AutoUpdateParserTests : IDisposable
    {
        private const string CatalogFileName = "catalog.xml";
        /// <summary>
        /// Expected MD5 of the text "abc", which the hash tests write to their file.
        /// </summary>
        private const string AbcMD5 = "900150983cd24fb0d6963f7d28e17f72";
        /// <summary>
        /// The sample catalog is read from beside the test assembly, so catalog.xml has to be in
        /// the build output.
        /// </summary>
        private static readonly string catalogFolder = AppContext.BaseDirectory;
        private readonly string tempFolder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // Deletes recursively, because the folder still holds the files the test wrote.
            Directory.Delete(tempFolder, true);
        }

        private static string Dotted(Model.Version version)
        {
            return string.Join(".", version.MajorVersion, version.MinorVersion, version.BuildNumber, version.Revision);
        }

        private string WriteTempFile(string name, string text)
        {
            var path = Path.Combine(tempFolder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void GetDSAVersion_GivesHighestReleaseThatSupportsTheOmeVersion()
        {
            var parser = new AutoUpdateMetaDataParser();

            Assert.Equal(new[] { "2", "0", "0", "0" }, parser.GetDSAVersion(catalogFolder, CatalogFileName, new[] { "3", "0", "0", "0" }));
            Assert.Equal(new[] { "1", "1", "0", "0" }, parser.GetDSAVersion(catalogFolder, CatalogFileName, new[] { "2", "0", "0", "0" }));
        }

        [Fact]
        public void Parse_ReadsTheDetailsOfTheGivenVersion()
        {
            var parser = new AutoUpdateMetaDataParser();
            // A version with no entry in the sample gives null rather than an exception.
            Assert.Null(parser.Parse(catalogFolder, CatalogFileName, new[] { "1", "5", "0", "0" }));
            parser.Parse(catalogFolder, CatalogFileName, new[] { "2", "0", "0", "0" });

            var software = parser.Parse(catalogFolder, CatalogFileName, new[] { "1", "1", "0", "0" });

            var bundle = Assert.Single(software.SoftwareBundles);
            Assert.Equal("https://downloads.example.com/phome/dsa/", bundle.BaseLocation);
            Assert.Equal("1.0", bundle.SchemaVersion);
            Assert.Equal("DSA", bundle.product.ID);
            Assert.Equal("Torritix PHome Data Sync Agent", bundle.product.DisplayName);
            Assert.Equal("1.1.0.0", Dotted(bundle.product.version));
            var tgtOS = Assert.Single(bundle.product.tgtOSType);
            Assert.Equal("WIN", tgtOS.OSCode);
            Assert.Equal("Windows", tgtOS.Display);
            Assert.Equal("x64", tgtOS.Architecture);
            Assert.Equal("https://downloads.example.com/phome/dsa/1.1.0.0/DSA_win_x64.msi", tgtOS.DownloadPathURL);
            Assert.Equal("37ed305fac8bf0a5a33429c302973e7b", tgtOS.DownloadFilehashMD5);
            Assert.Equal("2025-09-02", tgtOS.releaseDate);
            Assert.Equal("1", tgtOS.Criticality.Value);
            Assert.Equal("Fixes a sync failure on large libraries", tgtOS.Criticality.Description);
            Assert.Equal("Recommended", tgtOS.Criticality.Display);
            Assert.Equal("https://downloads.example.com/phome/dsa/1.1.0.0/notes.html", tgtOS.Criticality.ImportantInfoURL);
            Assert.Equal("1.0.0.0", Dotted(Assert.Single(tgtOS.SupportedVersions)));
            var dependsOnProduct = Assert.Single(tgtOS.DependsOnProducts);
            Assert.Equal("OME", dependsOnProduct.Id);
            // Both versions are compared in catalog order, so the order of the dependency's
            // versions is part of the check.
            Assert.Equal(new[] { "2.0.0.0", "2.1.0.0" }, Array.ConvertAll(dependsOnProduct.Versions, Dotted));
        }

        [Fact]
        public void VerifyFilesHash_MatchesTheFilesMD5InEitherCase()
        {
            var file = WriteTempFile("download.bin", "abc");

            Assert.True(FilesHashTool.VerifyFilesHash(file, AbcMD5));
            // Uppercase hex must also match, so the comparison ignores case.
            Assert.True(FilesHashTool.VerifyFilesHash(file, AbcMD5.ToUpperInvariant()));
        }

        [Fact]
        public void IsHigherVersion_ComparesPartsAsNumbers()
        {
            // 100 means the second argument is higher; compared as strings "9" would beat "10", so
            // this only passes if the parts are compared as numbers.
            Assert.Equal(100, VerifyVersion.isHigherVersion(new[] { "1", "9", "0", "0" }, new[] { "1", "10", "0", "0" }));
            Assert.Equal(-100, VerifyVersion.isHigherVersion(new[] { "1", "10", "0", "0" }, new[] { "1", "9", "0", "0" }));
            Assert.Equal(0, VerifyVersion.isHigherVersion(new[] { "1", "10", "0", "0" }, new[] { "1", "10", "0", "0" }));
        }

        [Fact]
        public void NotWellFormedCatalog_GivesNull()
        {
            var sample = File.ReadAllText(Path.Combine(catalogFolder, CatalogFileName));
            // Stripping the closing dm:Catalog tag leaves the XML not well-formed, which both
            // methods report as null.
            WriteTempFile("broken.xml", sample.Replace("</dm:Catalog>", ""));

            Assert.Null(new AutoUpdateMetaDataParser().GetDSAVersion(tempFolder, "broken.xml", new[] { "2", "0", "0", "0" }));
            Assert.Null(new AutoUpdateMetaDataParser().Parse(tempFolder, "broken.xml", new[] { "1", "1", "0", "0" }));
        }

        [Fact]
        public void OmeVersionNoReleaseSupports_GivesNull()
        {
            Assert.Null(new AutoUpdateMetaDataParser().GetDSAVersion(catalogFolder, CatalogFileName, new[] { "9", "0", "0", "0" }));
        }

        [Fact]
        public void MissingCatalogFile_Throws()
        {
            // The fresh temp folder holds no catalog, and unlike a malformed file, a missing one
            // makes both methods throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new AutoUpdateMetaDataParser().GetDSAVersion(tempFolder, CatalogFileName, new[] { "2", "0", "0", "0" }));
            Assert.Throws<FileNotFoundException>(() => new AutoUpdateMetaDataParser().Parse(tempFolder, CatalogFileName, new[] { "1", "1", "0", "0" }));
        }

        [Fact]
        public void WrongHash_DoesNotMatch()
        {
            // One changed character gives a different digest, so the check fails.
            var file = WriteTempFile("download.bin", "abd");

            Assert.False(FilesHashTool.VerifyFilesHash(file, AbcMD5));
        }
    }
}
