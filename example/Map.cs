/*
 * Builds the contexts and the entities of the small map that the start and the tests use: placed
 * block objects, building pieces whose cluster element spec is filled with their generated
 * connectable blocks, as loading their prefab would fill it, mechanical nodes and user tail
 * patterns. It also reads back what the start and the tests look at: shown elements, pattern
 * buttons and cluster members.
 */
using System.IO;
using System.Linq;
using Host;
using Timberborn.BlockSystem;
using Timberborn.Buildings;
using Timberborn.Clusters;
using Timberborn.MechanicalSystem;
using Timberborn.TailDecalSystem;
using UnityEngine;
using UnityEngine.UIElements;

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
      AddClusterElementSpec(piece);
      return piece;
    }

    public static ClusterElementSpec AddClusterElementSpec(GameObject entity)
    {
      ClusterElementSpec spec = entity.AddComponent<ClusterElementSpec>();
      Context.SetSerializedField(spec, "_connectableBlocks",
          ConnectableBlockCalculator.GenerateConnectableBlocks(entity.GetComponent<BlockObjectSpec>()).ToList());
      return spec;
    }

    public static MechanicalNode Node(bool shaft = false, bool generator = false)
    {
      MechanicalNode node = new GameObject().AddComponent<MechanicalNode>();
      node.IsShaft = shaft;
      node.IsGenerator = generator;
      return node;
    }

    public static void AddPattern(string id) =>
        File.WriteAllBytes(Path.Combine(UserTailDecalTextureRepository.UserTailsDirectory, id + ".png"), []);

    public static bool Shown(VisualElement element) => element.style.display == DisplayStyle.Flex;

    public static VisualElement[] PatternButtons(VisualElement section) => section.Q<VisualElement>("ButtonContainer").Children().ToArray();

    public static string PatternOf(VisualElement button) => button.Q<Button>("TextureButton").style.backgroundImage.texture.name;

    public static string FrameOf(VisualElement button)
    {
      VisualElement frame = button.Q<VisualElement>("Frame");
      return !Shown(frame) ? "none" : frame.ClassListContains("tail-decal-button__frame--fade") ? "faded" : "solid";
    }

    public static string Members(Cluster cluster) => string.Concat(cluster.ClusterElements.Select(element => element.gameObject.name).Order());
  }
}
