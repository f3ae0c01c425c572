/*
 * Supplies the eight Australian state and territory codes as a new list on each read.
 */
using System.Collections.Generic;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    public static class AustralianStates
    {
        public static List<string> States => new List<string> { "ACT", "NSW", "NT", "QLD", "SA", "TAS", "VIC", "WA" };
    }
}
