/*
 * Plain data holder for one chemist account in a multi-store list: its key, name, last update time
 * and default and delete flags.
 */
using System;

namespace MELSAVEL.Suite.Models.MultiStore
{
    public class ChemistDisplayModel
    {
        public string AccountKey { get; set; }
        public string ChemistName { get; set; }
        public DateTime LastUpdated { get; set; }
        public bool IsDefault { get; set; }
        public bool CanDelete { get; set; }
    }
}
