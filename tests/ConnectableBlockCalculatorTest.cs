/*
 * Tests how connectable sides are derived for the blocks of a block object spec. The result lists
 * the blocks in spec order, each with the directions it may connect in. The cases cover
 * neighbouring own blocks, an entrance side, the matter below a block and stacking.
 */
using System.Linq;
using Timberborn.BlockSystem;
using Timberborn.Clusters;
using Timberborn.Coordinates;
using UnityEngine;
using Xunit;

namespace Tests
{
  public class ConnectableBlockCalculatorTest
  {
    [Fact]
    public void SidesLeaveOutOwnBlocksAndEntranceAndFollowMatterBelowAndStacking()
    {
      BlockObjectSpec spec = new GameObject().AddComponent<BlockObjectSpec>();
      spec.Blocks.Add(new Block(new Vector3Int(0, 0, 0), BlockOccupations.Bottom, MatterBelow.Ground, BlockStackable.None));
      spec.Blocks.Add(new Block(new Vector3Int(1, 0, 0), BlockOccupations.Bottom, MatterBelow.Any, BlockStackable.BlockObject));
      spec.Entrance = new EntranceBlockSpec(true, new Vector3Int(0, 0, 0), Direction2D.South);

      var blocks = ConnectableBlockCalculator.GenerateConnectableBlocks(spec).ToList();

      Assert.Equal(new[] { new Vector3Int(0, 0, 0), new Vector3Int(1, 0, 0) }, blocks.Select(block => block.Coordinates));
      // Block 0 lacks East, where block 1 lies, South, its entrance side, and Up, since it is not
      // stackable; Down stays because it rests on ground.
      Assert.Equal(Directions3D.North | Directions3D.West | Directions3D.Down, blocks[0].ConnectableDirections);
      // Block 1 lacks West, where block 0 lies, and Down, since its matter below is Any.
      Assert.Equal(Directions3D.North | Directions3D.East | Directions3D.South | Directions3D.Up, blocks[1].ConnectableDirections);
    }

    [Fact]
    public void WithoutEntranceEverySideOfALoneBlockConnects()
    {
      BlockObjectSpec spec = new GameObject().AddComponent<BlockObjectSpec>();
      spec.Blocks.Add(new Block(new Vector3Int(0, 0, 0), BlockOccupations.Bottom, MatterBelow.Ground, BlockStackable.BlockObject));

      Assert.Equal(Directions3D.North | Directions3D.East | Directions3D.South | Directions3D.West | Directions3D.Down | Directions3D.Up,
          ConnectableBlockCalculator.GenerateConnectableBlocks(spec).Single().ConnectableDirections);
    }
  }
}
