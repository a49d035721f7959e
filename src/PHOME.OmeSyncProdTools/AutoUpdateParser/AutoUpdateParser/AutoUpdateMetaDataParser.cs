/*
 * Reads an update catalog XML file in one forward pass and, for each dm:Bundle element, loads that
 * element's subtree into an XmlDocument and queries it with XPath under the dm prefix. Parse keeps
 * only bundles that hold a product release whose version equals the requested one, and returns
 * them together in a single result object. GetDSAVersion instead collects every release version
 * whose dependencies list a version equal to the given one, and returns the highest of these. Each
 * entry method stores its input version and clears its result list in instance fields before the
 * reader loop, and the helpers read and fill those fields, so calls on one instance must not
 * overlap. Once the file is open, both entry methods turn any exception into a null result.
 */
using System;
using System.Xml.XPath;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using Torritix.Services.PHome.AutoUpdateParser.Model;

namespace Torritix.Services.PHome.AutoUpdateParser
{
    public class AutoUpdateMetaDataParser
    {
        /// <summary>
        /// XPath expressions run against a bundle subtree or a node inside it. The dm prefix
        /// resolves only through the XmlNamespaceManager built for each bundle. With
        /// SelectSingleNode, each descendant:: step returns the first match in document order.
        /// </summary>
        private static readonly string xpathBundleLocn = "descendant::dm:BaseLocation";
        private static readonly string xpathSchemaVersion = "descendant::dm:SchemaVersion";
        private static readonly string xpathProductID = "descendant::dm:ID";
        private static readonly string xpathProduct = "descendant::dm:Product";
        private static readonly string xpathProductDisplayName = "descendant::dm:DisplayName";
        private static readonly string xpathProductMajorVersion = "descendant::dm:Version/dm:MajorVersion";
        private static readonly string xpathProductMinorVersion = "descendant::dm:Version/dm:MinorVersion";
        private static readonly string xpathProductBuildNumber = "descendant::dm:Version/dm:BuildNumber";
        private static readonly string xpathProductRevision = "descendant::dm:Version/dm:Revision";
        /// <summary>
        /// The double slash collects TargetOS elements at any depth under TargetOSes, not only
        /// direct children.
        /// </summary>
        private static readonly string xpathProductTargetOSes = "descendant::dm:TargetOSes//dm:TargetOS";
        private static readonly string xpathProductTargetOSOSCode = "descendant::dm:OSCode";
        private static readonly string xpathProductTargetOSDisplay = "descendant::dm:Display";
        private static readonly string xpathProductTargetOSArchitecture = "descendant::dm:Architecture";
        private static readonly string xpathProductTargetOSDownloadPathURL = "descendant::dm:DownloadPathURL";
        private static readonly string xpathProductTargetOSDownloadFilehashMD5 = "descendant::dm:DownloadFilehashMD5";
        private static readonly string xpathProductTargetOSreleaseDate = "descendant::dm:releaseDate";
        private static readonly string xpathProductTargetOSCriticalityValue = "descendant::dm:Criticality/dm:Value";
        private static readonly string xpathProductTargetOSCriticalityDescription = "descendant::dm:Criticality/dm:Description";
        private static readonly string xpathProductTargetOSCriticalityDisplay = "descendant::dm:Criticality/dm:Display";
        private static readonly string xpathProductTargetOSCriticalityImportantInfoURL = "descendant::dm:Criticality/dm:ImportantInfoURL";
        private static readonly string xpathProductTargetOSSupportedVersions = "descendant::dm:SupportedVersions//dm:SupportedVersion";
        /// <summary>
        /// These are evaluated relative to a SupportedVersion node, so they pick that node's own
        /// parts rather than the product's version.
        /// </summary>
        private static readonly string xpathProductTargetOSSupportedVersionMajorVersion = "descendant::dm:MajorVersion";
        private static readonly string xpathProductTargetOSSupportedVersionMinorVersion = "descendant::dm:MinorVersion";
        private static readonly string xpathProductTargetOSSupportedVersionBuildNumber = "descendant::dm:BuildNumber";
        private static readonly string xpathProductTargetOSSupportedVersionRevision = "descendant::dm:Revision";
        private static readonly string xpathProductTargetOSDependsOnProducts = "descendant::dm:DependsOnProducts//dm:DependsOnProduct";
        /// <summary>
        /// Evaluated relative to a DependsOnProduct node; each Version matched here becomes one
        /// entry of its Versions array.
        /// </summary>
        private static readonly string xpathProductTargetOSDependsOnProductVersions = "descendant::dm:Versions//dm:Version";
        private static readonly string xpathProductTargetOSDependsOnProductProductID = "descendant::dm:ProductID";
        private static readonly string xpathProductTargetOSDependsOnProductMajorVersion = "descendant::dm:MajorVersion";
        private static readonly string xpathProductTargetOSDependsOnProductMinorVersion = "descendant::dm:MinorVersion";
        private static readonly string xpathProductTargetOSDependsOnProductBuildNumber = "descendant::dm:BuildNumber";
        private static readonly string xpathProductTargetOSDependsOnProductRevision = "descendant::dm:Revision";
        /// <summary>
        /// Version passed to GetDSAVersion. It is compared for exact equality against each
        /// dependency version during that call.
        /// </summary>
        private string[] _currentOMEVer;
        /// <summary>
        /// Version passed to Parse. A product release is selected only when every part of this
        /// array equals the matching catalog part.
        /// </summary>
        private string[] _requiredDSAVersion;
        /// <summary>
        /// Bundles accepted during the current Parse call; cleared at its start so earlier calls
        /// leave nothing behind.
        /// </summary>
        private List<SoftwareBundle> swBundlesLst = new List<SoftwareBundle>();
        /// <summary>
        /// Release versions collected by GetDSAVersion, one entry per matching dependency version,
        /// so the same release can appear more than once.
        /// </summary>
        private List<string[]> _supportedList = new List<string[]>();
        public AutoUpdateMetaDataParser()
        {
        }

        /// <summary>
        /// Parses the AutoUpdate Catalog
        /// </summary>
        /// <returns>TorritixSoftware</returns>
        public TorritixSoftware Parse(string filePath, string fileName,string[] version)
        {
            // The stream is opened before the try block, so a missing or locked file throws to the
            // caller instead of producing null. Once it is open, CloseInput lets the reader close
            // it, and the finally block closes it in every case.
            var cat = new FileStream(filePath + "//" + fileName, FileMode.Open);
            _requiredDSAVersion = version;
            // Without this clear, bundles from an earlier call on the same instance would be
            // returned again.
            swBundlesLst.Clear();
            XmlReader reader = null;
            try
            {
                // Comments, processing instructions and whitespace are skipped, so the loop in
                // ReadXML mostly sees elements. ConformanceLevel.Auto lets the reader choose
                // document or fragment conformance from the input.
                var readerSettings = new XmlReaderSettings
                {
                    CheckCharacters = true,
                    CloseInput = true,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true,
                    ConformanceLevel = ConformanceLevel.Auto,
                };
                
                reader = XmlReader.Create(cat, readerSettings);
                // Returns null when no bundle matched. Any exception during parsing or version
                // comparison, such as Convert.ToInt32 failing on an empty version part, lands in
                // the catch below and also yields null.
                return ReadXML(reader);
            }
            catch
            {
                // A parse failure and a catalog with no matching release both give null, so
                // callers see the same result for either.
                return null;
            }
            finally
            {
                reader?.Close();

                cat.Close();
            }
        }

        /// <summary>
        /// Finds the highest catalog release whose dependencies accept the given version, using the
        /// same open, read and close pattern as Parse.
        /// </summary>
        public string[] GetDSAVersion(string filePath, string fileName, string[] version)
        {
            var cat = new FileStream(filePath + "//" + fileName, FileMode.Open);
            _currentOMEVer = version;
            _supportedList.Clear();
            XmlReader reader = null;
            try
            {
                var readerSettings = new XmlReaderSettings
                {
                    CheckCharacters = true,
                    CloseInput = true,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true,
                    ConformanceLevel = ConformanceLevel.Auto,
                };
                reader = XmlReader.Create(cat, readerSettings);
                ReadXMLToGetVersion(reader);

                // GetMaxValue throws on an empty list, so a catalog with no matching dependency
                // reaches the catch and returns null.
                return _supportedList == null ? null : GetMaxValue();
            }
            catch
            {
                return null;
            }
            finally
            {
                reader?.Close();
                cat.Close();
            }
        }

        private string[] GetMaxValue()
        {
            var count = _supportedList.Count;
            // Indexing an empty list throws ArgumentOutOfRangeException here.
            var max = _supportedList[0];
            if(count>1)
            {
                for (int i = 1; i <count; i++)
                {
                    // A positive result means the candidate is higher than the current max.
                    if (VerifyVersion.isHigherVersion(max,_supportedList[i]) > 0)
                    {
                        max = _supportedList[i];
                    }                    
                }
            }
            return max;
        }

        /// <summary>
        /// Drives the outer pass of Parse. Only Element nodes matter; the other cases do nothing
        /// and could be dropped without changing the result.
        /// </summary>
        private TorritixSoftware ReadXML(XmlReader reader)
        {

            // MoveToContent lands on the root element and Read then steps into its contents, so
            // the root element itself is never tested as a bundle.
            reader.MoveToContent();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        var elementName = reader.Name;
                        // Matches by qualified name including the literal dm prefix, so bundles
                        // written with a different prefix for the same namespace are not
                        // recognised.
                        if (elementName.Equals("dm:Bundle"))
                        {
                            // Consumes the whole bundle subtree. When its subtree reader closes,
                            // this reader is left on the bundle's end tag, so the next Read
                            // continues after the bundle instead of walking its nested elements
                            // again.
                            processBundleElement(reader);
                        }
                        break;

                    case XmlNodeType.Attribute:
                        break;

                    case XmlNodeType.Text:
                        break;

                    case XmlNodeType.EndElement:
                        break;
                }
            }

            // An empty list yields null rather than an object holding an empty array.
            if (swBundlesLst.Count > 0)
            {
                return new TorritixSoftware
                {
                    SoftwareBundles = swBundlesLst.ToArray()
                };
            }
            return null;
        }
        
        /// <summary>
        /// Same traversal and bundle test as ReadXML, but it fills _supportedList instead of
        /// building bundles.
        /// </summary>
        private void ReadXMLToGetVersion(XmlReader reader)
        {

            reader.MoveToContent();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        var elementName = reader.Name;
                        if (elementName.Equals("dm:Bundle"))
                        {
                            processBundleElementToGetVersion(reader);
                        }
                        break;

                    case XmlNodeType.Attribute:
                        break;

                    case XmlNodeType.Text:
                        break;

                    case XmlNodeType.EndElement:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one dependency entry: its ID (an empty string when absent) and one version object
        /// per Version element under Versions, in document order.
        /// </summary>
        private DependsOnProduct ProcessDependsOnProduct(XmlNode root, XmlNamespaceManager nsmgr)
        {
            var dependsOnProduct = new DependsOnProduct();

            var productIDnode = root.SelectSingleNode(xpathProductTargetOSDependsOnProductProductID, nsmgr);
            dependsOnProduct.Id = productIDnode != null ? productIDnode.InnerText : "";

            var versionNodes = root.SelectNodes(xpathProductTargetOSDependsOnProductVersions, nsmgr);

            // The array is sized from the node count, so the foreach fills every slot; with no
            // Version elements it stays an empty array, never null.
            var supportedVersions = new DependsOnProductSupportedVersions[versionNodes.Count];

            var cntr = 0;
            foreach (XmlNode supportedVersion in versionNodes)
            {
                supportedVersions[cntr++] = dependsOnProductSupportedVersions(supportedVersion, nsmgr);
            }
            dependsOnProduct.Versions = supportedVersions;
            return dependsOnProduct;
        }

        /// <summary>
        /// Copies the four version parts of a SupportedVersion node, using empty strings for
        /// missing parts.
        /// </summary>
        private SupportedVersion processSupportedVersions(XmlNode root, XmlNamespaceManager nsmgr)
        {
            var supportedVersion = new SupportedVersion();

            var majorversionnode = root.SelectSingleNode(xpathProductTargetOSSupportedVersionMajorVersion, nsmgr);
            supportedVersion.MajorVersion = majorversionnode != null ? majorversionnode.InnerText : "";


            var minorversionnode = root.SelectSingleNode(xpathProductTargetOSSupportedVersionMinorVersion, nsmgr);
            supportedVersion.MinorVersion = minorversionnode != null ? minorversionnode.InnerText : "";

            var buildnumbernode = root.SelectSingleNode(xpathProductTargetOSSupportedVersionBuildNumber, nsmgr);
            supportedVersion.BuildNumber = buildnumbernode != null ? buildnumbernode.InnerText : "";

            var revisionnode = root.SelectSingleNode(xpathProductTargetOSSupportedVersionRevision, nsmgr);
            supportedVersion.Revision = revisionnode != null ? revisionnode.InnerText : "";

            return supportedVersion;

        }
        /// <summary>
        /// Same extraction for a dependency version. These strings go straight into isHigherVersion
        /// in processProductElementToGetVersion, where an empty part makes Convert.ToInt32 throw
        /// and ends GetDSAVersion with null.
        /// </summary>
        private DependsOnProductSupportedVersions dependsOnProductSupportedVersions(XmlNode root, XmlNamespaceManager nsmgr)
        {
            var supportedVersion = new DependsOnProductSupportedVersions();

            var majorversionnode = root.SelectSingleNode(xpathProductTargetOSDependsOnProductMajorVersion, nsmgr);
            supportedVersion.MajorVersion = majorversionnode != null ? majorversionnode.InnerText : "";


            var minorversionnode = root.SelectSingleNode(xpathProductTargetOSDependsOnProductMinorVersion, nsmgr);
            supportedVersion.MinorVersion = minorversionnode != null ? minorversionnode.InnerText : "";

            var buildnumbernode = root.SelectSingleNode(xpathProductTargetOSDependsOnProductBuildNumber, nsmgr);
            supportedVersion.BuildNumber = buildnumbernode != null ? buildnumbernode.InnerText : "";

            var revisionnode = root.SelectSingleNode(xpathProductTargetOSDependsOnProductRevision, nsmgr);
            supportedVersion.Revision = revisionnode != null ? revisionnode.InnerText : "";

            return supportedVersion;

        }

        /// <summary> 
        /// Reads and parses the TargetOS element from the document
        /// </summary>
        /// <returns></returns>
        private TargetOSType processTargetOSElement(XmlNode root, XmlNamespaceManager nsmgr)
        {
            // Criticality already exists through the field initializer in TargetOSType, so its
            // properties are set directly below.
            var tgtOS = new TargetOSType();

            // Each lookup takes the first matching descendant of the TargetOS node in document
            // order, so an element with the same name nested deeper can be the one read if it
            // comes first. Missing elements become empty strings.
            var oscodenode = root.SelectSingleNode(xpathProductTargetOSOSCode, nsmgr);
            tgtOS.OSCode = oscodenode != null ? oscodenode.InnerText : "";

            var oscodedisplay = root.SelectSingleNode(xpathProductTargetOSDisplay, nsmgr);
            tgtOS.Display = oscodedisplay != null ? oscodedisplay.InnerText : "";

            var osarchitecture = root.SelectSingleNode(xpathProductTargetOSArchitecture, nsmgr);
            tgtOS.Architecture = osarchitecture != null ? osarchitecture.InnerText : "";

            var downloadpathurlnode = root.SelectSingleNode(xpathProductTargetOSDownloadPathURL, nsmgr);
            tgtOS.DownloadPathURL = downloadpathurlnode != null ? downloadpathurlnode.InnerText : "";

            var osdownloadFilehashMD5Node = root.SelectSingleNode(xpathProductTargetOSDownloadFilehashMD5, nsmgr);
            tgtOS.DownloadFilehashMD5 = osdownloadFilehashMD5Node != null ? osdownloadFilehashMD5Node.InnerText : "";

            var osreleaseDateNode = root.SelectSingleNode(xpathProductTargetOSreleaseDate, nsmgr);
            tgtOS.releaseDate = osreleaseDateNode != null ? osreleaseDateNode.InnerText : "";

            var releaseCriticalityValue = root.SelectSingleNode(xpathProductTargetOSCriticalityValue, nsmgr);
            tgtOS.Criticality.Value = releaseCriticalityValue != null ? releaseCriticalityValue.InnerText : "";

            var releaseCriticalityDescription = root.SelectSingleNode(xpathProductTargetOSCriticalityDescription, nsmgr);
            tgtOS.Criticality.Description = releaseCriticalityDescription != null ? releaseCriticalityDescription.InnerText : "";

            var releaseCriticalityDisplay = root.SelectSingleNode(xpathProductTargetOSCriticalityDisplay, nsmgr);
            tgtOS.Criticality.Display = releaseCriticalityDisplay != null ? releaseCriticalityDisplay.InnerText : "";

            var releaseCriticalityImportantInfoURL = root.SelectSingleNode(xpathProductTargetOSCriticalityImportantInfoURL, nsmgr);
            tgtOS.Criticality.ImportantInfoURL = releaseCriticalityImportantInfoURL != null ? releaseCriticalityImportantInfoURL.InnerText : "";
            // Supported versions and dependencies go into arrays sized from the node count. Both
            // are empty arrays, not null, when none are listed, which lets
            // processProductElementToGetVersion loop over DependsOnProducts without a null check.
            var releaseSupportedVersion = root.SelectNodes(xpathProductTargetOSSupportedVersions, nsmgr);

            var supportedVersions = new SupportedVersion[releaseSupportedVersion.Count];

            var cntr = 0;
            foreach (XmlNode supportedVersion in releaseSupportedVersion)
            {
                supportedVersions[cntr++] = processSupportedVersions(supportedVersion, nsmgr);
            }
            tgtOS.SupportedVersions = supportedVersions;

            var releaseDependsOnProduct = root.SelectNodes(xpathProductTargetOSDependsOnProducts, nsmgr);

            var dependsOnProducts = new DependsOnProduct[releaseDependsOnProduct.Count];

            var counter = 0;
            foreach (XmlNode dependsOnProduct in releaseDependsOnProduct)
            {
                dependsOnProducts[counter++] = ProcessDependsOnProduct(dependsOnProduct, nsmgr);
            }
            tgtOS.DependsOnProducts = dependsOnProducts;
            return tgtOS;
        }

        /// <summary>
        /// Reads and parses the product element from the document
        /// </summary>
        /// <returns></returns>
        private Product processProductElement(XmlNode root, XmlNamespaceManager nsmgr)
        {
            // Stays null unless some release matches; processBundleElement uses that null to drop
            // the bundle.
            Product product = null;

            // Every Product descendant of the bundle is a candidate, tried in document order.
            var releases = root.SelectNodes(xpathProduct, nsmgr);

            foreach (XmlNode release in releases)
            {
                // Each part comes from the first matching Version path below the release in
                // document order; missing parts become empty strings.
                var majorVersionNode = release.SelectSingleNode(xpathProductMajorVersion, nsmgr);
                var majorVersion = majorVersionNode != null ? majorVersionNode.InnerText : "";

                var minorVersionNode = release.SelectSingleNode(xpathProductMinorVersion, nsmgr);
                var minorVersion = minorVersionNode != null ? minorVersionNode.InnerText : "";

                var buildNumberNode = release.SelectSingleNode(xpathProductBuildNumber, nsmgr);
                var buildNumber = buildNumberNode != null ? buildNumberNode.InnerText : "";

                var revisionNode = release.SelectSingleNode(xpathProductRevision, nsmgr);
                var revision = revisionNode != null ? revisionNode.InnerText : "";
                // Ordered as major, minor, build, revision so it lines up index by index with the
                // caller's version array.
                var catalogVersion = new[] { majorVersion, minorVersion, buildNumber, revision };

                if (
                    VerifyVersion.isHigherVersion(_requiredDSAVersion,
                        catalogVersion) == 0)
                {
                    product = new Product();
                    // ID and DisplayName are looked up from the bundle root, not the release node,
                    // so they come from the first matching element anywhere in the bundle.
                    var productIDNode = root.SelectSingleNode(xpathProductID, nsmgr);
                    product.ID = productIDNode != null ? productIDNode.InnerText : "";

                    var displayNameNode = root.SelectSingleNode(xpathProductDisplayName, nsmgr);
                    product.DisplayName = displayNameNode != null ? displayNameNode.InnerText : "";
                    // Product.version is created by its field initializer, so its parts can be
                    // assigned without allocating.
                    product.version.MajorVersion = majorVersion;
                    product.version.MinorVersion = minorVersion;
                    product.version.BuildNumber = buildNumber;
                    product.version.Revision = revision;

                    TargetOSType[] tgtOSes;

                    var nl = release.SelectNodes(xpathProductTargetOSes, nsmgr);

                    tgtOSes = new TargetOSType[nl.Count];
                    var i = 0;

                    foreach (XmlNode node in nl)
                    {
                        tgtOSes[i++] = processTargetOSElement(node, nsmgr);
                    }

                    product.tgtOSType = tgtOSes;
                    // The first matching release wins; later releases in the same bundle are not
                    // examined.
                    break;
                }
            }


            return product;
        }

        private void processProductElementToGetVersion(XmlNode root, XmlNamespaceManager nsmgr)
        {

            var releases = root.SelectNodes(xpathProduct, nsmgr);

            foreach (XmlNode release in releases)
            {
                var majorVersionNode = release.SelectSingleNode(xpathProductMajorVersion, nsmgr);
                var majorVersion = majorVersionNode != null ? majorVersionNode.InnerText : "";

                var minorVersionNode = release.SelectSingleNode(xpathProductMinorVersion, nsmgr);
                var minorVersion = minorVersionNode != null ? minorVersionNode.InnerText : "";

                var buildNumberNode = release.SelectSingleNode(xpathProductBuildNumber, nsmgr);
                var buildNumber = buildNumberNode != null ? buildNumberNode.InnerText : "";

                var revisionNode = release.SelectSingleNode(xpathProductRevision, nsmgr);
                var revision = revisionNode != null ? revisionNode.InnerText : "";
                var catalogVersion = new[] { majorVersion, minorVersion, buildNumber, revision };
                var nl = release.SelectNodes(xpathProductTargetOSes, nsmgr);
                var tgtOSes = new TargetOSType[nl.Count];
                var i = 0;

                foreach (XmlNode node in nl)
                {
                    tgtOSes[i++] = processTargetOSElement(node, nsmgr);
                }


                foreach (var tgtOS in tgtOSes)
                {
                    foreach (var dependsOnProduct in tgtOS.DependsOnProducts)
                    {
                        // Ordinal, case-sensitive comparison of the dependency ID.
                        if (dependsOnProduct.Id == "OME")
                        {
                            foreach (var version in dependsOnProduct.Versions)
                            {

                                // Built in the same part order as catalogVersion, so
                                // isHigherVersion compares matching parts.
                                var sToCheckVersion = new[] { version.MajorVersion, version.MinorVersion,
                                        version.BuildNumber, version.Revision};
                                // Only exact equality counts; a dependency version above or below
                                // the current one is ignored.
                                if(VerifyVersion.isHigherVersion(_currentOMEVer, sToCheckVersion) == 0)
                                {
                                    _supportedList.Add(catalogVersion);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void processBundleElement(XmlReader reader)
        {
            var bundle = new SoftwareBundle();
            // ReadSubtree limits the new reader to this bundle element and its descendants, so the
            // XmlDocument built from it holds only the bundle.
            XmlReader subtreeReader = reader.ReadSubtree();
            subtreeReader.MoveToContent();

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(subtreeReader);
            var root = xmlDoc.DocumentElement;

            var manager = new XmlNamespaceManager(xmlDoc.NameTable);
            // Registering the prefix here is what lets every dm: step in the XPath constants
            // resolve; XPath lookups use this manager, not the prefix declarations in the file.
            manager.AddNamespace("dm", "http://ftp.torritix.com/servicability/update/model");

            var bundlelocn = root.SelectSingleNode(xpathBundleLocn, manager);
            bundle.BaseLocation = bundlelocn != null ? bundlelocn.InnerText : "";

            var schemaVersion = root.SelectSingleNode(xpathSchemaVersion, manager);
            bundle.SchemaVersion = schemaVersion != null ? schemaVersion.InnerText : "";

            // processProductElement reads _requiredDSAVersion, so Parse must set it before the
            // reader loop starts.
            bundle.product = processProductElement(root, manager);
            if (bundle.product != null)
            {
                // Bundles without a matching release are discarded.
                swBundlesLst.Add(bundle);
            }
            subtreeReader.Close();
        }

        /// <summary>
        /// Loads the bundle subtree the same way as processBundleElement but records nothing about
        /// the bundle itself, only the versions found by processProductElementToGetVersion.
        /// </summary>
        private void processBundleElementToGetVersion(XmlReader reader)
        {
            XmlReader subtreeReader = reader.ReadSubtree();
            subtreeReader.MoveToContent();
            
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(subtreeReader);
            var root = xmlDoc.DocumentElement;

            var manager = new XmlNamespaceManager(xmlDoc.NameTable);
            manager.AddNamespace("dm", "http://ftp.torritix.com/servicability/update/model");
            processProductElementToGetVersion(root, manager);            
            subtreeReader.Close();
        }
    }
}
