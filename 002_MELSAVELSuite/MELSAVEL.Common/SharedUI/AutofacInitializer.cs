using Autofac;
using MELSAVEL.Common.IoC;
using MELSAVEL.IOC.Autofac;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>Registers what the shared UI resolves: the service locator that the dispense provider factory is given.</summary>
    public static class AutofacInitializer
    {
        public static void Initialize(ContainerBuilder builder)
        {
            builder.Register(c => AutofacServiceLocator.Instance).As<IServiceLocator>().ExternallyOwned();
        }
    }
}
