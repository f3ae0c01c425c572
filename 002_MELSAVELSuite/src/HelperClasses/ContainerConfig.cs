/*
 * Builds the Autofac registrations for the suite. RegisterDependencies checks the builder, then
 * adds core services, validators and dispense providers, then a single UnavailableDoseAidAPI, and
 * finally hands the builder to the Webbit and shared UI initializers. Most components are
 * singletons. The database context factory, ambient locator and scope factory get one instance per
 * lifetime scope instead. IDispenseProvider is built anew on every resolve from the dispense type
 * held in PHSettings at that moment, so a changed setting affects later resolutions without
 * rebuilding the container.
 */
using Autofac;
using MELSAVEL.Common;
using MELSAVEL.Common.Helper_Classes.Validators;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Integration.DAA;
using MELSAVEL.Common.Interfaces;
using MELSAVEL.Common.IoC;
using MELSAVEL.Common.Models.Validators;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Domain.EF;
using MELSAVEL.Dispense.Corum;
using MELSAVEL.Dispense.FredClassic;
using MELSAVEL.Dispense.FredNext;
using MELSAVEL.Dispense.MinfoLegacy;
using MELSAVEL.Dispense.Posworks;
using MELSAVEL.Dispense.ZDispense;
using MELSAVEL.Suite.Services.Settings;
using Mehdime.Entity;
using Notification.Wpf;
using System;
using Webbit;

namespace MELSAVEL.Suite.HelperClasses
{
    /// <summary>
    /// Central place to register all dependencies with Autofac.
    /// </summary>
    public static class ContainerConfig
    {
        /// <summary>
        /// Registers all dependencies with Autofac.
        /// </summary>
        public static void RegisterDependencies(ContainerBuilder builder)
        {
            // Fails fast here so none of the helpers receives a null builder.
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));

            // The three helpers only add registrations, so their relative order changes nothing
            // unless two of them register the same service.
            RegisterCoreServices(builder);
            RegisterValidators(builder);
            RegisterDispenseProviders(builder);

            builder.RegisterType<UnavailableDoseAidAPI>().AsSelf().SingleInstance();

            // These initializers run after the local registrations. In Autofac the last
            // registration of a service becomes its default, so any service they also register
            // resolves to their implementation.
            Webbit.AutofacInitializer.Initialize(builder);
            MELSAVEL.Common.SharedUI.AutofacInitializer.Initialize(builder);
        }

        /// <summary>
        /// Registers core services.
        /// </summary>
        private static void RegisterCoreServices(ContainerBuilder builder)
        {
            builder.RegisterType<WrappedDateTime>()
                .As<IDateTimeProvider>()
                .SingleInstance();

            // Per lifetime scope: each scope gets its own factory, while resolves inside one scope
            // share it.
            builder.RegisterType<DbContextFactory>()
                .As<IDbContextFactory>()
                .InstancePerLifetimeScope();

            // AsImplementedInterfaces exposes the locator under every interface it implements, so
            // consumers of any of them within a scope get the same instance.
            builder.RegisterType<AmbientDbContextLocator>()
                .AsImplementedInterfaces()
                .InstancePerLifetimeScope();

            // UsingConstructor makes Autofac call the constructor taking only an
            // IDbContextFactory, instead of its default choice of the constructor with the most
            // parameters it can satisfy.
            builder.RegisterType<DbContextScopeFactory>()
                .UsingConstructor(typeof(IDbContextFactory))
                .As<IDbContextScopeFactory>()
                .InstancePerLifetimeScope();

            builder.RegisterType<ThemeLoader>()
                .As<IThemeLoader>()
                .SingleInstance();

            builder.RegisterType<NotificationManager>()
                .As<INotificationManager>()
                .SingleInstance();
            
            builder.RegisterType<TraceLogger>()
                .AsImplementedInterfaces()
                .SingleInstance();
        }

        /// <summary>
        /// Registers validators used throughout the suite.
        /// </summary>
        private static void RegisterValidators(ContainerBuilder builder)
        {
            builder.RegisterType<EmailValidator>().As<IEmailValidator>().SingleInstance();
            builder.RegisterType<PhoneValidator>().As<IPhoneValidator>().SingleInstance();
            builder.RegisterType<ABNValidator>().As<IABNValidator>().SingleInstance();
        }

        /// <summary>
        /// Registers all dispense providers.
        /// </summary>
        private static void RegisterDispenseProviders(ContainerBuilder builder)
        {
            // Exposed only through its interfaces; resolving the concrete type by itself would
            // fail.
            builder.RegisterType<DispenseSettingsSerializer>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<LegacyDispenseSettingsService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // AsSelf registers each provider only under its concrete type, so none of them
            // competes with the IDispenseProvider registration below.
            builder.RegisterType<CorumDispenseProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<FredDispenseProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<FredNextDispenseProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<MinfoDispenseProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<PosworksDispenseProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<ZDispenseProvider>()
                .AsSelf()
                .SingleInstance();

            // InstancePerDependency runs this lambda on every resolve, so each consumer gets a
            // provider matching the dispense type configured at that moment rather than at
            // container build time.
            builder.Register<IDispenseProvider>((c, p) =>
            {
                // The service locator handed to the factory is resolved from the component context
                // passed into the lambda.
                var ctx = c.Resolve<IComponentContext>();
                return LegacyDispenseFactory.BuildCurrentDispenseProvider(
                    ctx.Resolve<IServiceLocator>(),
                    PHSettings.current.dispenseConnectionInfo.dispenseType);
            }).AsImplementedInterfaces().InstancePerDependency();

        }
    }
}
