/*
 * Adds nothing to Version; it only types a dependency's accepted version.
 */
namespace Torritix.Services.PHome.AutoUpdateParser.Model
{
    public class DependsOnProductSupportedVersions:Version
    {
    }
}
