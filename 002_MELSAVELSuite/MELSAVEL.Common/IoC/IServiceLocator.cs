/*
 * Resolves a registered service by type; AutofacServiceLocator implements it over an Autofac
 * container.
 */
namespace MELSAVEL.Common.IoC
{
    public interface IServiceLocator { T Resolve<T>(); }
}
