/*
 * Holds a release's criticality text fields; the parser fills each one from the catalog or sets it
 * to an empty string.
 */
using Torritix.Services.PHome.AutoUpdateParser.Model;

namespace Torritix.Services.PHome.AutoUpdateParser.Model
{
    public class Criticality
    {
        public string Value { get; set; }

        public string Description { get; set; }

        public string Display { get; set; }

        public string ImportantInfoURL { get; set; }
    }
}
