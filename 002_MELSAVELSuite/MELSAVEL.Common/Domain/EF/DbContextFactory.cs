using Mehdime.Entity;
using System;

namespace MELSAVEL.Domain.EF
{
    /// <summary>
    /// Creates the requested database context with its parameterless constructor.
    /// </summary>
    public class DbContextFactory : IDbContextFactory
    {
        public TDbContext CreateDbContext<TDbContext>() where TDbContext : class => Activator.CreateInstance<TDbContext>();
    }
}
