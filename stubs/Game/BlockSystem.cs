/*
 * Stand-in for the game's block system. A block object spec lists blocks; a block object places
 * them at its coordinates, facing one way only, so placing moves blocks and leaves directions as
 * they are. The block service finds the placed objects at a coordinate, the first one added there
 * being the bottom one, and the post-loader adds loaded block objects to it. The entrance's
 * doorstep is the placed block that holds the door. Also the listener interfaces that the host
 * calls for construction state, preview selection and preview validation.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.BaseComponentSystem;
using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.BlockSystem
{
  [System.Flags]
  public enum BlockOccupations
  {
    None = 0,
    Bottom = 1,
    Top = 2,
    Corners = 4
  }

  public enum MatterBelow
  {
    Any,
    Ground
  }

  public enum BlockStackable
  {
    None,
    BlockObject
  }

  public static class BlockExtensions
  {
    public static bool IsTopOrCornersOrBoth(this BlockOccupations occupation) =>
        occupation is BlockOccupations.Top or BlockOccupations.Corners or (BlockOccupations.Top | BlockOccupations.Corners);

    public static bool IsStackable(this BlockStackable stackable) => stackable != BlockStackable.None;
  }

  public record Block(Vector3Int Coordinates, BlockOccupations Occupation, MatterBelow MatterBelow, BlockStackable Stackable);

  public class Blocks
  {
    private readonly IEnumerable<Block> _blocks;

    public Blocks(IEnumerable<Block> blocks) => _blocks = blocks;

    public IEnumerable<Block> GetOccupiedBlocks() => _blocks.Where(block => block.Occupation != BlockOccupations.None);
  }

  public class PositionedBlocks
  {
    private readonly List<Block> _blocks;

    public PositionedBlocks(Blocks blocks, Vector3Int coordinates) =>
        _blocks = blocks.GetOccupiedBlocks().Select(block => block with { Coordinates = block.Coordinates + coordinates }).ToList();

    public IEnumerable<Block> GetOccupiedBlocks() => _blocks;

    public IEnumerable<Vector3Int> GetOccupiedCoordinates() => _blocks.Select(block => block.Coordinates);
  }

  /// <summary>
  /// This placement holds coordinates only. The game's placement also carries an orientation and a
  /// flip mode, which this stub lacks.
  /// </summary>
  public record struct Placement(Vector3Int Coordinates)
  {
    public static Placement Zero => default;
  }

  public record struct EntranceBlockSpec(bool HasEntrance, Vector3Int Coordinates, Direction2D Direction2D);

  public record PositionedEntrance(Vector3Int DoorstepCoordinates, Direction2D Direction2D)
  {
    /// <summary>
    /// The blocks argument is ignored, and the door is only shifted by the placement coordinates.
    /// The game also turns the door by the placement's orientation.
    /// </summary>
    public static PositionedEntrance From(Blocks blocks, EntranceBlockSpec entrance, Placement placement) =>
        new(entrance.Coordinates + placement.Coordinates, entrance.Direction2D);
  }

  public class BlockObjectSpec : BaseComponent
  {
    public List<Block> Blocks { get; set; } = new();

    public EntranceBlockSpec Entrance { get; set; }

    public Blocks GetBlocks() => new(Blocks);
  }

  public class BlockObject : BaseComponent
  {
    public Vector3Int Coordinates { get; set; }

    public int BaseZ { get; set; }

    public bool IsFinished { get; set; }

    public Vector3Int CoordinatesAtBaseZ => Coordinates + new Vector3Int(0, 0, BaseZ);

    public PositionedBlocks PositionedBlocks => new(GetComponentFast<BlockObjectSpec>().GetBlocks(), Coordinates);

    public Vector3Int Transform(Vector3Int coordinates) => Coordinates + coordinates;

    /// <summary>
    /// This stub returns the direction unchanged. In the game, a block object's orientation turns
    /// it.
    /// </summary>
    public Direction3D Transform(Direction3D direction) => direction;
  }

  public class Preview : BaseComponent
  {
  }

  public interface IBlockService
  {
    T GetBottomObjectComponentAt<T>(Vector3Int coordinates);

    IEnumerable<T> GetObjectsWithComponentAt<T>(Vector3Int coordinates);
  }

  public class BlockService : IBlockService
  {
    private readonly Dictionary<Vector3Int, List<BlockObject>> _objects = new();

    public void Add(BlockObject blockObject)
    {
      foreach (Vector3Int coordinates in blockObject.PositionedBlocks.GetOccupiedCoordinates())
      {
        if (!_objects.TryGetValue(coordinates, out List<BlockObject> objects))
        {
          _objects[coordinates] = objects = new();
        }
        objects.Add(blockObject);
      }
    }

    public T GetBottomObjectComponentAt<T>(Vector3Int coordinates) =>
        GetObjectsAt(coordinates).FirstOrDefault() is { } bottom ? bottom.GetComponentFast<T>() : default;

    public IEnumerable<T> GetObjectsWithComponentAt<T>(Vector3Int coordinates) =>
        GetObjectsAt(coordinates).Select(blockObject => blockObject.GetComponentFast<T>()).Where(component => component != null);

    private IEnumerable<BlockObject> GetObjectsAt(Vector3Int coordinates) =>
        _objects.TryGetValue(coordinates, out List<BlockObject> objects) ? objects : [];
  }

  public class BlockObjectPostLoader
  {
    private readonly BlockService _blockService;

    private readonly List<BlockObject> _loadedBlockObjects = new();

    public BlockObjectPostLoader(BlockService blockService) => _blockService = blockService;

    public void Add(BlockObject blockObject) => _loadedBlockObjects.Add(blockObject);

    public void AddToServices()
    {
      foreach (BlockObject blockObject in _loadedBlockObjects)
      {
        _blockService.Add(blockObject);
      }
      _loadedBlockObjects.Clear();
    }
  }

  public interface IPreviewsValidator
  {
    bool PreviewsAreValid(IReadOnlyList<Preview> previews, out string errorMessage);
  }

  public interface IFinishedStateListener
  {
    void OnEnterFinishedState();

    void OnExitFinishedState();
  }

  public interface IUnfinishedStateListener
  {
    void OnEnterUnfinishedState();

    void OnExitUnfinishedState();
  }

  public interface IPreviewSelectionListener
  {
    void OnPreviewSelect();

    void OnPreviewUnselect();
  }

  public class EnteredFinishedStateEvent
  {
    public EnteredFinishedStateEvent(BlockObject blockObject) => BlockObject = blockObject;

    public BlockObject BlockObject { get; }
  }
}
