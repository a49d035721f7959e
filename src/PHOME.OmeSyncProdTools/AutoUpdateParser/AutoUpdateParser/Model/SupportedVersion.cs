/*
 * Adds nothing to Version; it only types a version listed under SupportedVersions.
 */
using System;
using Torritix.Services.PHome.AutoUpdateParser.Model;


namespace Torritix.Services.PHome.AutoUpdateParser.Model

{
    public class SupportedVersion : Version
    {
    } 
}
