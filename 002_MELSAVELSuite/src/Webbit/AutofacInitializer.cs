/*
 * Registers both Webbit dashboard view models so the container can build each one as its own
 * concrete type.
 */
using Autofac;

namespace Webbit
{
    public static class AutofacInitializer
    {
        /// <summary>Registers Webbit's dashboard view models.</summary>
        public static void Initialize(ContainerBuilder builder)
        {
            builder.RegisterType<ViewModels.Dashboard.DashboardViewModel>().AsSelf();
            builder.RegisterType<WebbitLiteDashboardViewModel>().AsSelf();
        }
    }
}
