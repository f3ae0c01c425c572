// Stand-in for the Mehdime.Entity package (DbContextScope), which no registry serves: only the
// types and members the hub registers in its container.
namespace Mehdime.Entity
{
    /// <summary>
    /// Creates the database contexts that scopes hand out.
    /// </summary>
    public interface IDbContextFactory
    {
        TDbContext CreateDbContext<TDbContext>() where TDbContext : class;
    }

    public interface IDbContextScopeFactory { }

    public interface IAmbientDbContextLocator { }

    public class AmbientDbContextLocator : IAmbientDbContextLocator { }

    public class DbContextScopeFactory : IDbContextScopeFactory
    {
        private readonly IDbContextFactory _dbContextFactory;

        public DbContextScopeFactory(IDbContextFactory dbContextFactory = null)
        {
            _dbContextFactory = dbContextFactory;
        }
    }
}
