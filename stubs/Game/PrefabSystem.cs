/*
 * Stand-in for the game's prefab naming and labels: a prefab's name and display name key, and a
 * name mapper that finds the prefabs the host adds to it by name.
 */
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;

namespace Timberborn.PrefabSystem
{
  public class PrefabSpec : BaseComponent
  {
    public string Name { get; set; }

    public bool IsNamed(string name) => Name == name;
  }

  public class PrefabNameMapper
  {
    private readonly Dictionary<string, PrefabSpec> _prefabs = new();

    public void Add(PrefabSpec prefab) => _prefabs.Add(prefab.Name, prefab);

    public PrefabSpec GetPrefab(string name) => _prefabs[name];
  }
}

namespace Timberborn.EntitySystem
{
  public interface IRegisteredComponent
  {
  }

  public class LabeledEntitySpec : BaseComponent
  {
    public string DisplayNameLocKey { get; set; }
  }
}
