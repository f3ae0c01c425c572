using System;

namespace Webbit.Models
{
    /// <summary>A patient's DAA pack and where it is in packing.</summary>
    public class Pack
    {
        public int PackID { get; set; }
        public string PatientName { get; set; }
        public string Status { get; set; }
        public DateTime DueDate { get; set; }
    }
}
