/*
 * The start: does the host's part for the game and the map editor. Each context is built from the
 * project's configurators, its singletons are loaded and one tick is run. A building's cluster
 * element spec is filled with the connectable blocks generated from its block object spec.
 */
using System;
using System.Linq;
using Host;
using Timberborn.BlockSystem;
using Timberborn.Clusters;
using Timberborn.Coordinates;
using Timberborn.PrefabGroupSystem;
using Timberborn.SingletonSystem;
using UnityEngine;

foreach (string name in new[] { "Game", "MapEditor" })
{
  Context context = new(name);
  Console.WriteLine($"{name}: built with {context.Singletons.Count} singletons");
  context.Load();
  Console.WriteLine($"{name}: loaded {string.Join(", ", context.Singletons.OfType<ILoadableSingleton>().Select(singleton => singleton.GetType().Name))}");
  Console.WriteLine($"{name}: prefabs {string.Join(", ", context.Get<PrefabGroupService>().AllPrefabs.Select(prefab => prefab.name))}");
  Console.WriteLine($"{name}: entity panel fragments {context.EntityPanel.childCount}, tool panel fragments {context.ToolPanel.childCount}, dev methods: {string.Join(", ", context.DevMethods.Select(method => method.Name))}");
  context.Tick();
  Console.WriteLine($"{name}: ticked {string.Join(", ", context.Tickables.Select(tickable => tickable.GetType().Name))}");
}

GameObject building = new() { name = "Platform" };
BlockObjectSpec blockObjectSpec = building.AddComponent<BlockObjectSpec>();
blockObjectSpec.Blocks.Add(new Block(new Vector3Int(0, 0, 0), BlockOccupations.Bottom, MatterBelow.Ground, BlockStackable.BlockObject));
blockObjectSpec.Blocks.Add(new Block(new Vector3Int(1, 0, 0), BlockOccupations.Bottom, MatterBelow.Ground, BlockStackable.BlockObject));
blockObjectSpec.Entrance = new EntranceBlockSpec(true, new Vector3Int(0, 0, 0), Direction2D.South);
ClusterElementSpec clusterElementSpec = building.AddComponent<ClusterElementSpec>();
Context.SetSerializedField(clusterElementSpec, "_connectableBlocks", ConnectableBlockCalculator.GenerateConnectableBlocks(blockObjectSpec).ToList());
foreach (ConnectableBlock block in clusterElementSpec.ConnectableBlocks)
{
  Console.WriteLine($"{building.name}: block {block.Coordinates} connects {block.ConnectableDirections}");
}
