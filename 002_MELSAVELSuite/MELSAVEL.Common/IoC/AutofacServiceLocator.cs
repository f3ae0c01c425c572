using Autofac;
using MELSAVEL.Common.IoC;
using System;
using System.Reflection;

namespace MELSAVEL.IOC.Autofac
{
    /// <summary>The application's container, reached through Instance once Initialize has built it.</summary>
    public class AutofacServiceLocator : IServiceLocator
    {
        private IContainer _container;

        public static IServiceLocator Instance { get; private set; }

        /// <summary>
        /// Builds the container from the register action (ContainerConfig.RegisterDependencies) and
        /// the Autofac modules found in the given assemblies, which come after it and so win.
        /// </summary>
        public static void Initialize(Action<ContainerBuilder> register, Assembly[] assemblies)
        {
            var builder = new ContainerBuilder();
            register?.Invoke(builder);
            if (assemblies != null)
                builder.RegisterAssemblyModules(assemblies);

            var locator = new AutofacServiceLocator();
            locator._container = builder.Build();
            Instance = locator;
        }

        public T Resolve<T>() => _container.Resolve<T>();
    }
}
