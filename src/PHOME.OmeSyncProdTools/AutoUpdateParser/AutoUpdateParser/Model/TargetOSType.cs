/*
 * Describes one target OS entry of a release: OS identification, download location and MD5 hash,
 * release date, criticality, supported versions and dependencies.
 */
using System;
using Torritix.Services.PHome.AutoUpdateParser.Model;


namespace Torritix.Services.PHome.AutoUpdateParser.Model

{
    public class TargetOSType
    {
        public String OSCode
        {
            get;
            set;
        }

        public String OSVendor
        {
            get;
            set;
        }

        public String OSVendorURL
        {
            get;
            set;
        }

        public String Display
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Architecture
        /// </summary>
        public String Architecture
        {
            get;
            set;
        }

        public String Version
        {
            get;
            set;
        }

        public String DownloadPathURL
        {
            get;
            set;
        }

        public SupportedVersion[] SupportedVersions = null;

        /// <summary>
        /// Initialised here so the parser can set criticality fields without creating the object.
        /// The array fields stay null until the parser assigns them; it always assigns arrays,
        /// possibly empty.
        /// </summary>
        public Criticality Criticality = new Criticality();

        public String DownloadFilehashMD5
        {
            get;
            set;
        }

        public DependsOnProduct[] DependsOnProducts = null;

        public String releaseDate
        {
            get;
            set;
        }
    }
}
