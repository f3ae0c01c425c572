// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Mehdime.Entity
{
    public interface IDbContextFactory { }
    public interface IDbContextScopeFactory { }
    public class AmbientDbContextLocator { }
    public class DbContextScopeFactory : IDbContextScopeFactory { public DbContextScopeFactory(IDbContextFactory dbContextFactory = null) { } }
}
