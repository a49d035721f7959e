/*
 * Compares two version arrays part by part as integers and reports which one is higher.
 */
using System;
using System.Linq;

namespace Torritix.Services.PHome.AutoUpdateParser
{
    public class VerifyVersion
    {
        public static int isHigherVersion(string[] currVerArr, string[] targetVerArr)
        {
            // Convert.ToInt32 throws on empty or non-numeric text. The loop runs over the first
            // array's length, so the second array needs at least as many parts.
            var currVer = currVerArr.ToList().ConvertAll(s => Convert.ToInt32(s)).ToArray();
            var targetVer = targetVerArr.ToList().ConvertAll(s => Convert.ToInt32(s)).ToArray();

            var noVersions = currVer.Length;
            for (int cntCurrVer = 0; cntCurrVer < noVersions; cntCurrVer++)
            {
                // Returns 100 when the target is higher at the first differing part, -100 when it
                // is lower, and 0 when all compared parts are equal; for example, 1.2 against 1.3
                // gives 100.
                if (currVer[cntCurrVer] < targetVer[cntCurrVer])
                {
                    return 100;
                }
                if (currVer[cntCurrVer] != targetVer[cntCurrVer])
                {
                    return -100;
                }
            }
            return 0;
        }
    }
}
