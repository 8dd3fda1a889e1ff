/*
 * Stand-in for the game's dependency-injection container front: configurators bind types, and the
 * bindings are handed on to a Microsoft.Extensions.DependencyInjection service collection. Every
 * binding of a type is kept, so a multi-bound type resolves as IEnumerable<T>. A type bound to an
 * implementation that is bound itself shares that implementation's instance.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Bindito.Core
{
  public abstract class Configurator
  {
    private IServiceCollection _services;

    protected abstract void Configure();

    public void Configure(IServiceCollection services)
    {
      _services = services;
      Configure();
    }

    protected Binding<T> Bind<T>() where T : class => new(_services);

    protected Binding<T> MultiBind<T>() where T : class => new(_services);
  }

  public class Binding<T> where T : class
  {
    private readonly IServiceCollection _services;

    private Func<IServiceProvider, object> _factory = provider => ActivatorUtilities.CreateInstance<T>(provider);

    internal Binding(IServiceCollection services) => _services = services;

    public Binding<T> To<TImplementation>() where TImplementation : T
    {
      _factory = provider => provider.GetService(typeof(TImplementation)) ?? ActivatorUtilities.CreateInstance<TImplementation>(provider);
      return this;
    }

    public Binding<T> ToProvider<TProvider>() where TProvider : IProvider<T>
    {
      _factory = provider => ActivatorUtilities.CreateInstance<TProvider>(provider).Get();
      return this;
    }

    public Binding<T> ToProvider(Func<T> provide)
    {
      _factory = _ => provide();
      return this;
    }

    public void AsSingleton() => _services.AddSingleton(typeof(T), _factory);
  }

  public interface IProvider<out T>
  {
    T Get();
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class ContextAttribute : Attribute
  {
    public ContextAttribute(string name) => Name = name;

    public string Name { get; }
  }

  [AttributeUsage(AttributeTargets.Method)]
  public class InjectAttribute : Attribute
  {
  }
}
