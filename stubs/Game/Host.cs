/*
 * Stand-in for the host that runs the scripts: the engine and the parts of the game that build a
 * scene. A context is built from the configurators of this assembly whose [Context] names it, the
 * game's own services among them. Loading it loads its singletons and hands the fragments of the
 * entity panel and tool panel modules, and the methods of the dev modules, to the host. A tick
 * ticks its tickable singletons, in the map editor only those marked as map editor tickable.
 * Entities are game objects: their components get the template decorators, then their [Inject]
 * methods and Awake run; serialized fields are filled as loading a prefab fills them. The host
 * carries construction state, selection, preview selection and preview validation to their
 * listeners, and runs the entity post-loaders after entities load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bindito.Core;
using Microsoft.Extensions.DependencyInjection;
using Timberborn.AssetSystem;
using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.BlueprintSystem;
using Timberborn.CoreUI;
using Timberborn.Debugging;
using Timberborn.EntityPanelSystem;
using Timberborn.Localization;
using Timberborn.MapEditorTickSystem;
using Timberborn.PlatformUtilities;
using Timberborn.PrefabOptimization;
using Timberborn.PrefabSystem;
using Timberborn.SelectionSystem;
using Timberborn.SingletonSystem;
using Timberborn.TailDecalSystem;
using Timberborn.TemplateSystem;
using Timberborn.TerrainPhysics;
using Timberborn.TickSystem;
using Timberborn.ToolPanelSystem;
using Timberborn.WorldPersistence;
using UnityEngine;
using UnityEngine.UIElements;

namespace Host
{
  public class Context
  {
    private readonly ServiceProvider _provider;

    private readonly List<IEntityPanelFragment> _entityPanelFragments = new();

    public Context(string name)
    {
      Name = name;
      ServiceCollection services = new();
      foreach (Type type in typeof(Context).Assembly.GetTypes()
                   .Where(type => type.GetCustomAttributes<ContextAttribute>().Any(context => context.Name == name)))
      {
        ((Configurator)Activator.CreateInstance(type, true)).Configure(services);
      }
      _provider = services.BuildServiceProvider();
      Singletons = services.Select(service => service.ServiceType).Distinct().SelectMany(_provider.GetServices).Distinct().ToList();
    }

    public string Name { get; }

    public IReadOnlyList<object> Singletons { get; }

    public VisualElement EntityPanel { get; } = new();

    public VisualElement ToolPanel { get; } = new();

    public List<DevMethod> DevMethods { get; } = new();

    public T Get<T>() => _provider.GetRequiredService<T>();

    public void Load()
    {
      foreach (ILoadableSingleton singleton in Singletons.OfType<ILoadableSingleton>())
      {
        singleton.Load();
      }
      _entityPanelFragments.AddRange(_provider.GetServices<EntityPanelModule>().SelectMany(module => module.MiddleFragments));
      foreach (IEntityPanelFragment fragment in _entityPanelFragments)
      {
        EntityPanel.Add(fragment.InitializeFragment());
      }
      foreach (var (fragment, _) in _provider.GetServices<ToolPanelModule>().SelectMany(module => module.Fragments).OrderBy(entry => entry.Priority))
      {
        ToolPanel.Add(fragment.InitializeFragment());
      }
      DevMethods.AddRange(_provider.GetServices<IDevModule>().SelectMany(module => module.GetDefinition().Methods));
    }

    public IEnumerable<object> Tickables => Name == "MapEditor"
        ? Singletons.Where(singleton => singleton.GetType().IsDefined(typeof(MapEditorTickableAttribute), true))
        : Singletons.Where(singleton => singleton is ITickableSingleton or IParallelTickableSingleton);

    public void Tick()
    {
      foreach (ITickableSingleton tickable in Tickables.OfType<ITickableSingleton>())
      {
        tickable.Tick();
      }
      foreach (IParallelTickableSingleton tickable in Tickables.OfType<IParallelTickableSingleton>())
      {
        tickable.ParallelTick();
      }
    }

    public void InitializeEntity(GameObject entity)
    {
      List<(Type Subject, Type Decorator, bool Recursive)> decorators =
          _provider.GetServices<TemplateModule>().SelectMany(module => module.Decorators).ToList();
      foreach (Component component in entity.GetComponentsInChildren<Component>())
      {
        Decorate(component, component.gameObject == entity, decorators);
      }
      Component[] components = entity.GetComponentsInChildren<Component>();
      foreach (Component component in components)
      {
        foreach (MethodInfo method in component.GetType().GetMethods().Where(method => method.IsDefined(typeof(InjectAttribute))))
        {
          object[] dependencies = method.GetParameters().Select(parameter => _provider.GetRequiredService(parameter.ParameterType)).ToArray();
          method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, dependencies, null);
        }
      }
      foreach (Component component in components)
      {
        // The stub calls Awake here by reflection, after every Inject method of the entity has
        // run. In Unity, the engine itself calls Awake when an active object gets the component or
        // is loaded.
        component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
      }
    }

    public void LoadEntities(params GameObject[] entities)
    {
      foreach (GameObject entity in entities)
      {
        InitializeEntity(entity);
        if (entity.GetComponent<BlockObject>() is { } blockObject)
        {
          Get<BlockObjectPostLoader>().Add(blockObject);
        }
      }
      foreach (IEntityPostLoader postLoader in _provider.GetServices<IEntityPostLoader>())
      {
        postLoader.PostLoadEntities();
      }
      foreach (GameObject entity in entities.Where(entity => entity.GetComponent<BlockObject>()))
      {
        EnterState(entity, entity.GetComponent<BlockObject>().IsFinished);
      }
    }

    public void SetFinished(GameObject entity, bool finished)
    {
      BlockObject blockObject = entity.GetComponent<BlockObject>();
      if (blockObject.IsFinished)
      {
        Array.ForEach(entity.GetComponents<IFinishedStateListener>(), listener => listener.OnExitFinishedState());
      }
      else
      {
        Array.ForEach(entity.GetComponents<IUnfinishedStateListener>(), listener => listener.OnExitUnfinishedState());
      }
      blockObject.IsFinished = finished;
      EnterState(entity, finished);
    }

    public void Select(GameObject entity)
    {
      Array.ForEach(entity.GetComponents<ISelectionListener>(), listener => listener.OnSelect());
      _entityPanelFragments.ForEach(fragment => fragment.ShowFragment(entity.GetComponent<BaseComponent>()));
    }

    public void Unselect(GameObject entity)
    {
      Array.ForEach(entity.GetComponents<ISelectionListener>(), listener => listener.OnUnselect());
      _entityPanelFragments.ForEach(fragment => fragment.ClearFragment());
    }

    public void PreviewSelect(GameObject preview) =>
        Array.ForEach(preview.GetComponents<IPreviewSelectionListener>(), listener => listener.OnPreviewSelect());

    public void PreviewUnselect(GameObject preview) =>
        Array.ForEach(preview.GetComponents<IPreviewSelectionListener>(), listener => listener.OnPreviewUnselect());

    /// <summary>
    /// Fills a serialized field of a component, as the engine does when it loads the prefab that
    /// holds the component.
    /// </summary>
    public static void SetSerializedField(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    public bool ValidatePreviews(IReadOnlyList<Preview> previews, out string errorMessage)
    {
      foreach (IPreviewsValidator validator in _provider.GetServices<IPreviewsValidator>())
      {
        if (!validator.PreviewsAreValid(previews, out errorMessage))
        {
          return false;
        }
      }
      errorMessage = null;
      return true;
    }

    private static void Decorate(Component subject, bool onEntity, List<(Type Subject, Type Decorator, bool Recursive)> decorators)
    {
      foreach (var (_, decorator, _) in decorators.Where(entry => (onEntity || entry.Recursive) && entry.Subject.IsInstanceOfType(subject)))
      {
        Decorate(subject.gameObject.AddComponent(decorator), onEntity, decorators);
      }
    }

    private void EnterState(GameObject entity, bool finished)
    {
      if (finished)
      {
        Array.ForEach(entity.GetComponents<IFinishedStateListener>(), listener => listener.OnEnterFinishedState());
        Get<EventBus>().Post(new EnteredFinishedStateEvent(entity.GetComponent<BlockObject>()));
      }
      else
      {
        Array.ForEach(entity.GetComponents<IUnfinishedStateListener>(), listener => listener.OnEnterUnfinishedState());
      }
    }
  }

  [Context("Game")]
  [Context("MapEditor")]
  internal class HostConfigurator : Configurator
  {
    protected override void Configure()
    {
      Bind<EventBus>().AsSingleton();
      Bind<ISpecService>().To<SpecService>().AsSingleton();
      Bind<IAssetLoader>().To<AssetLoader>().AsSingleton();
      Bind<ILoc>().To<Loc>().AsSingleton();
      Bind<VisualElementLoader>().AsSingleton();
      Bind<ITailDecalService>().To<TailDecalService>().AsSingleton();
      Bind<IExplorerOpener>().To<ExplorerOpener>().AsSingleton();
      Bind<Highlighter>().AsSingleton();
      Bind<BlockService>().AsSingleton();
      Bind<IBlockService>().To<BlockService>().AsSingleton();
      Bind<BlockObjectPostLoader>().AsSingleton();
      Bind<TerrainPhysicsPostLoader>().AsSingleton();
      Bind<PrefabNameMapper>().AsSingleton();
      Bind<OptimizedPrefabInstantiator>().AsSingleton();
    }
  }
}
