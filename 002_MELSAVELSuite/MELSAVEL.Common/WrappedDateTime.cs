using MELSAVEL.Common.Interfaces;
using System;

namespace MELSAVEL.Common
{
    /// <summary>The system clock behind IDateTimeProvider.</summary>
    public class WrappedDateTime : IDateTimeProvider
    {
        public DateTime Now => DateTime.Now;
    }
}
