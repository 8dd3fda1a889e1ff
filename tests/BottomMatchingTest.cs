/*
 * Tests the check that a preview must stand on a named building: a lamp that requires "Platform"
 * passes only when its top or corner blocks lie over a placed platform, and is otherwise refused
 * with a message naming Platform.
 */
using System.Linq;
using Example;
using Host;
using Timberborn.BlockSystem;
using Timberborn.BottomMatching;
using Timberborn.EntitySystem;
using Timberborn.PrefabSystem;
using UnityEngine;
using Xunit;

namespace Tests
{
  public class BottomMatchingTest
  {
    private readonly Context _game = Map.Load("Game");

    public BottomMatchingTest()
    {
      // The platform has blocks at x 0 and 1 and is registered with the name mapper under
      // "Platform"; the crate at x 5 is a placed building with another name, used to show that any
      // building below is not enough.
      GameObject platform = Map.Placed("Platform", 0, 0, true, Map.Bottom(0), Map.Bottom(1));
      platform.AddComponent<PrefabSpec>().Name = "Platform";
      platform.AddComponent<LabeledEntitySpec>().DisplayNameLocKey = "Buildings.Platform.DisplayName";
      _game.Get<PrefabNameMapper>().Add(platform.GetComponent<PrefabSpec>());
      GameObject crate = Map.Placed("Crate", 5, 0, true, Map.Bottom(0));
      crate.AddComponent<PrefabSpec>().Name = "Crate";
      _game.LoadEntities(platform, crate);
    }

    [Fact]
    public void PreviewOnTheRequiredBuildingPassesAndOneBesideItIsRefusedNamingIt()
    {
      Assert.True(Validate(0, 1, BlockOccupations.Top, out string errorMessage));
      Assert.Null(errorMessage);
      // A preview with no bottom matching spec is expected to pass.
      Assert.True(_game.ValidatePreviews([new GameObject().AddComponent<Preview>()], out errorMessage));
      // Nothing lies under x 3, so the lamp is refused and the message is built from the
      // platform's display name key.
      Assert.False(Validate(3, 1, BlockOccupations.Top, out errorMessage));
      Assert.Equal("This must be placed on top of Platform.", errorMessage);
    }

    /// <summary>
    /// Rows: a lamp on the crate instead of the platform; a lamp at x 1 two blocks wide, whose
    /// second block at x 2 is past the platform's end; a lamp over the platform whose blocks are
    /// bottom occupied only.
    /// </summary>
    [Theory]
    [InlineData(5, 1, BlockOccupations.Top)]
    [InlineData(1, 2, BlockOccupations.Corners)]
    [InlineData(0, 1, BlockOccupations.Bottom)]
    public void PreviewIsRefusedUnlessTheRequiredBuildingCoversItsTopOrCornerBlocks(int x, int width, BlockOccupations occupation)
    {
      Assert.False(Validate(x, width, occupation, out _));
    }

    /// <summary>
    /// Builds a lamp of the given width, one block per x from its position with the given
    /// occupation, sets it to require "Platform" and validates it as a single preview.
    /// </summary>
    private bool Validate(int x, int width, BlockOccupations occupation, out string errorMessage)
    {
      GameObject lamp = Map.Placed("Lamp", x, 0, false, Enumerable.Range(0, width)
          .Select(offset => new Block(new Vector3Int(offset, 0, 0), occupation, MatterBelow.Any, BlockStackable.None)).ToArray());
      Context.SetSerializedField(lamp.AddComponent<BottomMatchingPrefabSpec>(), "_requiredPrefabAtBottomName", "Platform");
      return _game.ValidatePreviews([lamp.AddComponent<Preview>()], out errorMessage);
    }
  }
}
