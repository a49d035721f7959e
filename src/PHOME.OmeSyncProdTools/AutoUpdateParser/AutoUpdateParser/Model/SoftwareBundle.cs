/*
 * Holds a catalog bundle's base location and schema version, with the one product release selected
 * from it.
 */
using System;
using Torritix.Services.PHome.AutoUpdateParser.Model;


namespace Torritix.Services.PHome.AutoUpdateParser.Model

	{
	public class SoftwareBundle
	{
	    public String BaseLocation = null;
        public String SchemaVersion = null;
        public Product product = null;
    } 
}
