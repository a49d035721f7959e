/*
 * Holds four version parts as strings; they become integers only inside VerifyVersion comparisons.
 */
using System;
using Torritix.Services.PHome.AutoUpdateParser.Model;


namespace Torritix.Services.PHome.AutoUpdateParser.Model

{
    public class Version
    {
        public String MajorVersion = null;
        public String MinorVersion = null;
        public String BuildNumber = null;
        public String Revision = null;
    }
}
