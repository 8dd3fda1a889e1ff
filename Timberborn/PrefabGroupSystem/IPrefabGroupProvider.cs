/*
 * Contract for sources of prefab group ids, returned as a sequence of strings.
 */
using System.Collections.Generic;

namespace Timberborn.PrefabGroupSystem
{
  public interface IPrefabGroupProvider
  {
    public IEnumerable<string> GetPrefabGroups();
  }
}
