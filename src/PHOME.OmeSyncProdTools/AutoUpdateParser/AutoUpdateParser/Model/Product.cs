/*
 * One selected product release: its ID, display name, version parts and per-OS entries. The
 * version object is created up front so the parser can assign its parts directly.
 */
using System;
using Torritix.Services.PHome.AutoUpdateParser.Model;


namespace Torritix.Services.PHome.AutoUpdateParser.Model

{
	public class Product
	{
	    public String ID = null;
		public String DisplayName = null;
		public String Category = null;
		public String Description = null;
        public Version version = new Version();

        /// <summary>
        /// Target OSes supported by the Product
        /// </summary>
        public TargetOSType[] tgtOSType = null;
	}
}
