using System;

namespace MELSAVEL.Common.Interfaces
{
    /// <summary>The clock, as a service.</summary>
    public interface IDateTimeProvider
    {
        DateTime Now { get; }
    }
}
