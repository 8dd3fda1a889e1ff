/*
 * Yields one ConnectableBlock per occupied block of a block object spec, marking the faces whose
 * neighbour tile lies outside the object. Side faces are always checked, while vertical faces are
 * checked only when the block allows it. The entrance face is then removed from the block at the
 * doorstep.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.BlockSystem;
using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.Clusters
{
  internal static class ConnectableBlockCalculator
  {
    private static Directions3D GetDirections(Block occupiedBlock, ICollection<Vector3Int> objectCoords) =>
      GetHorizontal(occupiedBlock.Coordinates, objectCoords) | GetVertical(occupiedBlock, objectCoords);

    /// <summary>
    /// The entrance is placed at Placement.Zero so its doorstep uses the same local coordinates as
    /// the spec's blocks. Without an entrance, the default value's empty directions clear nothing
    /// when negated and masked in the loop.
    /// </summary>
    private static ConnectableBlock GetEntranceBlock(BlockObjectSpec blockObjectSpec, Blocks blocks)
    {
      if (blockObjectSpec.Entrance.HasEntrance)
      {
        PositionedEntrance positionedEntrance =
          PositionedEntrance.From(blocks, blockObjectSpec.Entrance, Placement.Zero);
        return new ConnectableBlock(positionedEntrance.DoorstepCoordinates,
          positionedEntrance.Direction2D.ToDirections3D());
      }

      return default;
    }

    private static Directions3D GetHorizontal(Vector3Int occupiedCoordinates, ICollection<Vector3Int> objectCoords)
    {
      Directions3D directions3D = default;
      foreach (Vector3Int delta in Deltas.Neighbors4Vector3Int)
        directions3D |= GetForDelta(occupiedCoordinates, delta, objectCoords);

      return directions3D;
    }

    private static Directions3D GetVertical(Block occupiedBlock, ICollection<Vector3Int> objectCoords)
    {
      Directions3D directions3D = default;
      // The downward face counts only when MatterBelow is nonzero, and the upward face only when
      // the block is stackable.
      if (occupiedBlock.MatterBelow != 0)
      {
        var delta = new Vector3Int(0, 0, -1);
        directions3D |= GetForDelta(occupiedBlock.Coordinates, delta, objectCoords);
      }

      if (occupiedBlock.Stackable.IsStackable())
      {
        var delta = new Vector3Int(0, 0, 1);
        directions3D |= GetForDelta(occupiedBlock.Coordinates, delta, objectCoords);
      }

      return directions3D;
    }

    private static Directions3D GetForDelta(Vector3Int occupiedCoordinates, Vector3Int delta,
      ICollection<Vector3Int> objectCoords)
    {
      Vector3Int neighborCoords = occupiedCoordinates + delta;
      // Returns no direction when the neighbour belongs to the same object. For blocks at (0,0,0)
      // and (1,0,0), delta (1,0,0) from the first hits the second and gives nothing.
      return objectCoords.Contains(neighborCoords) ? default : Direction3DExtensions.FromOffset(delta).ToDirections3D();
    }

    public static IEnumerable<ConnectableBlock> GenerateConnectableBlocks(BlockObjectSpec blockObjectSpec)
    {
      Blocks blocks = blockObjectSpec.GetBlocks();
      // These lists are built once so every block's neighbour lookup can reuse them.
      List<Block> occupiedBlocks = blocks.GetOccupiedBlocks().ToList();
      List<Vector3Int> objectCoords = occupiedBlocks.Select(block => block.Coordinates).ToList();
      ConnectableBlock entranceBlock = GetEntranceBlock(blockObjectSpec, blocks);
      foreach (Block occupiedBlock in occupiedBlocks)
      {
        Directions3D directions = GetDirections(occupiedBlock, objectCoords);
        // The entrance face is removed only from the block at the doorstep coordinates.
        if (entranceBlock.Coordinates == occupiedBlock.Coordinates)
          directions &= ~entranceBlock.ConnectableDirections;

        yield return new ConnectableBlock(occupiedBlock.Coordinates, directions);
      }
    }
  }
}
