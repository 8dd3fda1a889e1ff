/*
 * Loads the Game and MapEditor contexts and checks what their loading does. Placed path and stairs
 * become the bottom block objects at their cells, terrain physics is validated only once entities
 * are loaded, and the prefab group service holds one named prefab.
 */
using System.Linq;
using Example;
using Host;
using Timberborn.BlockSystem;
using Timberborn.PrefabGroupSystem;
using Timberborn.TerrainPhysics;
using UnityEngine;
using Xunit;

namespace Tests
{
  public class LoadTest
  {
    [Theory]
    [InlineData("Game")]
    [InlineData("MapEditor")]
    public void PostLoadAddsBlockObjectsToServicesAndValidatesTerrain(string name)
    {
      Context context = Map.Load(name);
      GameObject path = Map.Placed("Path", 0, 0, true, Map.Bottom(0)), stairs = Map.Placed("Stairs", 1, 0, false, Map.Bottom(0));
      // Terrain is not yet validated after the map alone loads, so the later true comes from
      // loading the entities.
      Assert.False(context.Get<TerrainPhysicsPostLoader>().Validated);
      context.LoadEntities(path, stairs);
      BlockService blockService = context.Get<BlockService>();
      Assert.Same(path.GetComponent<BlockObject>(), blockService.GetBottomObjectComponentAt<BlockObject>(new Vector3Int(0, 0, 0)));
      Assert.Same(stairs.GetComponent<BlockObject>(), blockService.GetBottomObjectComponentAt<BlockObject>(new Vector3Int(1, 0, 0)));
      Assert.True(context.Get<TerrainPhysicsPostLoader>().Validated);
    }

    [Theory]
    [InlineData("Game")]
    [InlineData("MapEditor")]
    public void PrefabGroupsLoadThePrefabsOfTheCommonGroup(string name)
    {
      Assert.Equal(new[] { "ClusterMechanicalConnector" }, Map.Load(name).Get<PrefabGroupService>().AllPrefabs.Select(prefab => prefab.name));
    }
  }
}
