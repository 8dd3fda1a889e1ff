/*
 * Keeps a spec service, an asset loader and a fixed snapshot of the registered group providers,
 * and exposes a prefab array that only this class can assign.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Timberborn.AssetSystem;
using Timberborn.BlueprintSystem;
using Timberborn.SingletonSystem;
using UnityEngine;

namespace Timberborn.PrefabGroupSystem
{
  public class PrefabGroupService : ILoadableSingleton
  {
    private readonly ISpecService _specService;
    private readonly IAssetLoader _assetLoader;
    private readonly ImmutableArray<IPrefabGroupProvider> _prefabGroupProviders;

    /// <summary>
    /// Stays default until assigned here; enumerating a default ImmutableArray throws rather than
    /// yielding nothing.
    /// </summary>
    public ImmutableArray<GameObject> AllPrefabs { get; private set; }

    public PrefabGroupService(
      ISpecService specService,
      IAssetLoader assetLoader,
      IEnumerable<IPrefabGroupProvider> prefabGroupProviders)
    {
      _specService = specService;
      _assetLoader = assetLoader;
      // Enumerates the injected sequence once, so later reads see a fixed set of providers.
      _prefabGroupProviders = prefabGroupProviders.ToImmutableArray();
    }

    /// <summary>
    /// Loads every path of the group specs whose id one of the providers names.
    /// </summary>
    public void Load()
    {
      HashSet<string> groupIds = _prefabGroupProviders.SelectMany(provider => provider.GetPrefabGroups()).ToHashSet();
      AllPrefabs = _specService.GetSpecs<PrefabGroupSpec>()
        .Where(spec => groupIds.Contains(spec.Id))
        .SelectMany(spec => spec.Paths)
        .Select(LoadPrefab)
        .ToImmutableArray();
    }

    /// <summary>
    /// Typed load of the asset at the given path through the injected loader.
    /// </summary>
    private GameObject LoadPrefab(string path) => _assetLoader.Load<GameObject>(path);
  }
}
