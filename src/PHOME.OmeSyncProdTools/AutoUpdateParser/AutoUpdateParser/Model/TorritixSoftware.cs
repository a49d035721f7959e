using Torritix.Services.PHome.AutoUpdateParser.Model;


namespace Torritix.Services.PHome.AutoUpdateParser.Model

{
    public class TorritixSoftware
    {
        /// <summary>
        /// Software Bundles in the Catalog
        /// </summary>
        public SoftwareBundle[] SoftwareBundles = null;
    }
}
