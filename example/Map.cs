/*
 * Builds the contexts and the entities of the small map that the start and the tests use: placed
 * block objects, and building pieces whose cluster element spec is filled with their generated
 * connectable blocks, as loading their prefab would fill it.
 */
using System.Linq;
using Host;
using Timberborn.BlockSystem;
using Timberborn.Buildings;
using Timberborn.Clusters;
using UnityEngine;

namespace Example
{
  internal static class Map
  {
    public static Context Load(string name)
    {
      Context context = new(name);
      context.Load();
      return context;
    }

    public static GameObject Placed(string name, int x, int y, bool finished, params Block[] blocks)
    {
      GameObject entity = new() { name = name };
      entity.AddComponent<BlockObjectSpec>().Blocks.AddRange(blocks);
      BlockObject blockObject = entity.AddComponent<BlockObject>();
      blockObject.Coordinates = new Vector3Int(x, y, 0);
      blockObject.IsFinished = finished;
      return entity;
    }

    public static Block Bottom(int x) => new(new Vector3Int(x, 0, 0), BlockOccupations.Bottom, MatterBelow.Ground, BlockStackable.BlockObject);

    public static GameObject Piece(string name, int x, int y, bool finished)
    {
      GameObject piece = Placed(name, x, y, finished, Bottom(0));
      piece.AddComponent<BuildingModel>();
      Context.SetSerializedField(piece.AddComponent<ClusterElementSpec>(), "_connectableBlocks",
          ConnectableBlockCalculator.GenerateConnectableBlocks(piece.GetComponent<BlockObjectSpec>()).ToList());
      return piece;
    }
  }
}
