/*
 * Plain data row for the DocLink lists. Type and Status are free text, shown as the backend sends
 * them.
 */
using System;

namespace DocLink.Models
{
    /// <summary>A DocLink consult or script request.</summary>
    public class Appointment
    {
        public int AppointmentID { get; set; }
        public string PatientName { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public DateTime Date { get; set; }
    }
}
