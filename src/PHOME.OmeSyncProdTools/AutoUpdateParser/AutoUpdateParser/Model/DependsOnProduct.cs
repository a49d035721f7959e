/*
 * Names a dependency by ID and lists the versions it accepts.
 */
namespace Torritix.Services.PHome.AutoUpdateParser.Model
{
    public class DependsOnProduct
    {
        public string Id { get; set; }

        public DependsOnProductSupportedVersions[] Versions;
    }
}
