/*
 * Stand-in for the game's asset loading and the objects made from loaded prefabs. A prefab is a
 * file under Resources in the output folder, found by its path without extension, and loads as
 * an empty game object with the file's name. Instantiating makes a new object of that name under
 * the given parent; no components are copied. Entity materials keep the objects handed to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Timberborn.AssetSystem
{
  public interface IAssetLoader
  {
    T Load<T>(string path) where T : UnityEngine.Object;
  }

  public class AssetLoader : IAssetLoader
  {
    public T Load<T>(string path) where T : UnityEngine.Object
    {
      string directory = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
      string file = Directory.GetFiles(directory, Path.GetFileName(path) + ".*")[0];
      return (T)(UnityEngine.Object)new GameObject { name = Path.GetFileNameWithoutExtension(file) };
    }
  }
}

namespace Timberborn.PrefabOptimization
{
  public class OptimizedPrefabInstantiator
  {
    public GameObject Instantiate(GameObject prefab, Transform parent)
    {
      GameObject instance = new() { name = prefab.name };
      instance.transform.parent = parent;
      return instance;
    }
  }
}

namespace Timberborn.Rendering
{
  public class EntityMaterials : Timberborn.BaseComponentSystem.BaseComponent
  {
    public List<GameObject> MaterialObjects { get; } = new();

    public void AddMaterials(GameObject gameObject) => MaterialObjects.Add(gameObject);
  }
}
