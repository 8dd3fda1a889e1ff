/*
 * Yields one fixed group id, "Common", as a prefab group provider.
 */
using System.Collections.Generic;

namespace Timberborn.PrefabGroupSystem
{
  internal class CommonPrefabGroupProvider : IPrefabGroupProvider
  {
    private static readonly string CommonGroupId = "Common";

    public IEnumerable<string> GetPrefabGroups()
    {
      // Iterator method: the id is produced only when the sequence is enumerated.
      yield return CommonGroupId;
    }
  }
}
