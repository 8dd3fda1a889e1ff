/*
 * The start: does the host's part for the game and the map editor on a small map, and drives each
 * job through the project's configurators, printing what came back. The player's part, putting
 * pattern images in the user tail pattern folder and clicking, is done here too.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Host;
using Timberborn.Animations;
using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.BottomMatching;
using Timberborn.Buildings;
using Timberborn.Clusters;
using Timberborn.Coordinates;
using Timberborn.EntitySystem;
using Timberborn.MechanicalSystem;
using Timberborn.PrefabGroupSystem;
using Timberborn.PrefabSystem;
using Timberborn.SelectionSystem;
using Timberborn.SingletonSystem;
using Timberborn.SoilMoistureSystem;
using Timberborn.TailDecalSystem;
using Timberborn.TerrainPhysics;
using UnityEngine;
using UnityEngine.UIElements;

// The folder is created before it is listed because Directory.GetFiles throws when the folder does
// not exist; emptying it means the tail section can only find the pattern files this run writes.
Directory.CreateDirectory(UserTailDecalTextureRepository.UserTailsDirectory);
Array.ForEach(Directory.GetFiles(UserTailDecalTextureRepository.UserTailsDirectory), File.Delete);
// Map.AddPattern writes a zero-byte file named after the id, so the folder now holds exactly
// Dots.png and Stripes.png.
Map.AddPattern("Dots");
Map.AddPattern("Stripes");

// Because "Game" comes first, the ??= at the end of the first pass keeps the game context here;
// the map editor context is only built and printed.
Context game = null;
foreach (string name in new[] { "Game", "MapEditor" })
{
  // Map.Load builds the context from the configurators tagged with this name and then runs Load,
  // which loads the singletons and fills the entity panel, tool panel and dev methods printed
  // below.
  Context context = Map.Load(name);
  Console.WriteLine($"{name}: built with {context.Singletons.Count} singletons");
  Console.WriteLine($"{name}: loaded {string.Join(", ", context.Singletons.OfType<ILoadableSingleton>().Select(singleton => singleton.GetType().Name))}");
  Console.WriteLine($"{name}: prefabs {string.Join(", ", context.Get<PrefabGroupService>().AllPrefabs.Select(prefab => prefab.name))}");
  Console.WriteLine($"{name}: entity panel fragments {context.EntityPanel.childCount}, tool panel fragments {context.ToolPanel.childCount}, dev methods: {string.Join(", ", context.DevMethods.Select(method => method.Name))}");
  // This first tick runs before any entity is loaded; in the map editor only singletons marked map
  // editor tickable are ticked.
  context.Tick();
  Console.WriteLine($"{name}: ticked {string.Join(", ", context.Tickables.Select(tickable => tickable.GetType().Name))}");
  context.LoadEntities(Map.Placed("Path", 0, 0, true, Map.Bottom(0)), Map.Placed("Stairs", 1, 0, true, Map.Bottom(0)));
  BlockService blockService = context.Get<BlockService>();
  Console.WriteLine($"{name}: post-load placed {string.Join(", ", new[] { 0, 1 }.SelectMany(x => blockService.GetObjectsWithComponentAt<BlockObject>(new Vector3Int(x, 0, 0))).Select(blockObject => blockObject.gameObject.name))}, terrain validated {context.Get<TerrainPhysicsPostLoader>().Validated}");
  game ??= context;
}

GameObject building = Map.Placed("Platform", 0, 20, false, Map.Bottom(0), Map.Bottom(1));
building.GetComponent<BlockObjectSpec>().Entrance = new EntranceBlockSpec(true, new Vector3Int(0, 0, 0), Direction2D.South);
// The entrance is set first because the connectable blocks are computed once from the block object
// spec and stored in the cluster element spec.
ClusterElementSpec clusterElementSpec = Map.AddClusterElementSpec(building);
foreach (ConnectableBlock block in clusterElementSpec.ConnectableBlocks)
{
  Console.WriteLine($"{building.name}: block {block.Coordinates} connects {block.ConnectableDirections}");
}

// Tail patterns: a rock has no supplier, a beaver's body hangs under the beaver that has one.
VisualElement tailSection = game.EntityPanel.Q<VisualElement>("TailDecalSupplierFragment");
// The rock only gets a BaseComponent because Select hands the entity's BaseComponent to every
// entity panel fragment.
GameObject rock = new() { name = "Rock" };
rock.AddComponent<BaseComponent>();
game.Select(rock);
Console.WriteLine($"Rock selected: tail patterns shown {Map.Shown(tailSection)}");
// Unselect clears every fragment, so the rock's state does not carry over to the beaver.
game.Unselect(rock);
GameObject beaver = new() { name = "Beaver" };
TailDecalSupplier supplier = beaver.AddComponent<TailDecalSupplier>();
GameObject body = new() { name = "Body" };
body.AddComponent<BaseComponent>();
// The parent is set before Select, so any lookup that walks up the transform chain from the body,
// as BaseComponent.GetComponentInParent does, reaches the beaver and its supplier.
body.transform.parent = beaver.transform;
game.Select(body);
PrintPatterns("Beaver selected");
// PatternButtons queries ButtonContainer again on each call, so index 1 is the second button
// currently listed and index 0 the first.
Map.PatternButtons(tailSection)[1].Q<Button>("TextureButton").SendEvent(new ClickEvent());
Map.PatternButtons(tailSection)[0].Q<Button>("TextureButton").SendEvent(new MouseEnterEvent());
PrintPatterns("Second clicked, first hovered");
tailSection.Q<Button>("BrowseButton").SendEvent(new ClickEvent());
// Dots.png is removed and Waves.png added after Browse and before Refresh, so the listing printed
// next shows how the buttons follow the folder after a refresh.
File.Delete(Path.Combine(UserTailDecalTextureRepository.UserTailsDirectory, "Dots.png"));
Map.AddPattern("Waves");
tailSection.Q<Button>("RefreshButton").SendEvent(new ClickEvent());
PrintPatterns("Dots removed, Waves added, refreshed");
game.Unselect(body);
Console.WriteLine($"Beaver unselected: tail patterns shown {Map.Shown(tailSection)}");

// Soil moisture simulation, which the first tick stepped once.
SoilMoistureSimulationController soilMoisture = game.Get<SoilMoistureSimulationController>();
soilMoisture.SetSimulationSpeed(3);
game.Tick();
Console.WriteLine($"Soil moisture at speed 3: {soilMoisture.SimulatedSteps} steps after one more tick");
soilMoisture.SetSimulationSpeed(0);
game.Tick();
Console.WriteLine($"Soil moisture at speed 0: {soilMoisture.SimulatedSteps} steps after one more tick");
soilMoisture.SetSimulationSpeed(1);
game.DevMethods.Single(method => method.Name == "Soil moisture: Reset").Action();
Console.WriteLine($"Soil moisture: Reset run: {soilMoisture.SimulatedSteps} steps before the tick");
game.Tick();
Console.WriteLine($"Soil moisture at speed 1: {soilMoisture.SimulatedSteps} step after the tick resets it");

// Bottom matching: the platform is placed, and a lamp needs it below.
building.AddComponent<PrefabSpec>().Name = "Platform";
building.AddComponent<LabeledEntitySpec>().DisplayNameLocKey = "Buildings.Platform.DisplayName";
// The prefab name "Platform" is registered under the same name the lamp's BottomMatchingPrefabSpec
// requires below it.
game.Get<PrefabNameMapper>().Add(building.GetComponent<PrefabSpec>());
game.LoadEntities(building);
foreach (int x in new[] { 1, 4 })
{
  // The lamp's one block sits at its local origin, so at x 1 it is at (1,20,0), a cell of the
  // platform, and at x 4 it is at (4,20,0), where no platform block is.
  GameObject lamp = Map.Placed("Lamp", x, 20, false, new Block(new Vector3Int(0, 0, 0), BlockOccupations.Top, MatterBelow.Any, BlockStackable.None));
  Context.SetSerializedField(lamp.AddComponent<BottomMatchingPrefabSpec>(), "_requiredPrefabAtBottomName", "Platform");
  // ValidatePreviews stops at the first validator that fails and returns its message; when all
  // pass, the message is null and prints as nothing.
  bool valid = game.ValidatePreviews([lamp.AddComponent<Preview>()], out string errorMessage);
  Console.WriteLine($"Lamp preview at x {x}: valid {valid} {errorMessage}");
}

// Clusters: A and B finished side by side, C beside B still unfinished.
Highlighter highlighter = game.Get<Highlighter>();
// Each piece has one block at its local origin, so A, B and C sit in a row at (0,5,0), (1,5,0) and
// (2,5,0), each beside the next.
GameObject a = Map.Piece("A", 0, 5, true), b = Map.Piece("B", 1, 5, true), c = Map.Piece("C", 2, 5, false);
// After the post-loaders run, A and B enter the finished state and C the unfinished one, in that
// order.
game.LoadEntities(a, b, c);
PrintClusters("A, B finished, C unfinished");
game.Select(a);
PrintHighlights("A selected");
// Because C was unfinished, its unfinished state listeners are told it exits that state, and then
// it enters the finished state and an EnteredFinishedStateEvent is posted, all while A is still
// selected.
game.SetFinished(c, true);
PrintClusters("C finished");
PrintHighlights("C finished while A is selected");
game.Unselect(a);
PrintHighlights("A unselected");
game.SetFinished(b, false);
PrintClusters("B unfinished");

VisualElement hint = game.ToolPanel.Q<VisualElement>("ClusterElementPanel");
// North is +y, so the first preview at (0,6) is right beside A at (0,5); the second, at (9,9), is
// beside no piece.
foreach (GameObject preview in new[] { Map.Piece("Preview beside A", 0, 6, false), Map.Piece("Preview alone", 9, 9, false) })
{
  // The previews are only initialized, never loaded, so they enter no construction state;
  // initializing adds the decorators before PreviewSelect looks for preview selection listeners.
  game.InitializeEntity(preview);
  game.PreviewSelect(preview);
  PrintHighlights($"{preview.name} selected, hint shown {Map.Shown(hint)}");
  game.PreviewUnselect(preview);
  PrintHighlights($"{preview.name} unselected, hint shown {Map.Shown(hint)}");
}

// Mechanical connectors of A: its horizontal transputs meet a shaft, a generator and a plain node.
Transput[] transputs = a.GetComponent<MechanicalNode>().Transputs.Where(transput => transput.Direction3D.IsHorizontal()).ToArray();
transputs[0].Connect(Map.Node(shaft: true));
transputs[1].Connect(Map.Node(generator: true));
transputs[2].Connect(Map.Node());
PrintConnectors("shaft, generator and plain node connected");
transputs[0].Disconnect();
PrintConnectors("shaft disconnected");

// Animations: a windmill's blades on the windmill itself and its gear on a child object.
GameObject windmill = new() { name = "Windmill" };
GameObject gear = new() { name = "Gear" };
gear.transform.parent = windmill.transform;
Context.SetSerializedField(windmill.AddComponent<Animator>(), "_state", new AnimatorStateInfo { shortNameHash = 11, length = 3 });
Context.SetSerializedField(gear.AddComponent<Animator>(), "_state", new AnimatorStateInfo { shortNameHash = 12, length = 4 });
// The gear's animator is on a child object, so InitializeEntity gives it only recursive
// decorators, while the windmill's own animator gets every matching one.
game.InitializeEntity(windmill);
foreach (Animator animator in windmill.GetComponentsInChildren<Animator>())
{
  // An IAnimator is found on the animator's object only if a decorator added one there.
  IAnimator decorator = animator.GetComponent<IAnimator>();
  Console.Write($"{animator.gameObject.name}: animation {decorator.AnimationName} of {decorator.AnimationLength} s, enabled {decorator.Enabled}");
  decorator.Enabled = true;
  decorator.Speed = 2;
  animator.Update(1);
  Console.Write($"; at speed 2 after 1 s: time {decorator.Time}, finished {decorator.PlayingFinished}");
  animator.Update(1);
  Console.Write($"; after 2 s: time {decorator.Time}, finished {decorator.PlayingFinished}");
  decorator.SetTime(1.5f);
  Console.WriteLine($"; set to 1.5 s: time {decorator.Time}, finished {decorator.PlayingFinished}");
}

void PrintPatterns(string step)
{
  string buttons = string.Join(", ", Map.PatternButtons(tailSection).Select(button => $"{Map.PatternOf(button)} frame {Map.FrameOf(button)}"));
  // A supplier without an active decal prints as "none".
  Console.WriteLine($"{step}: tail patterns shown {Map.Shown(tailSection)}, active {supplier.ActiveDecalId ?? "none"}, buttons {buttons}");
}

void PrintClusters(string step)
{
  ClusterElement[] elements = new[] { a, b, c }.Select(piece => piece.GetComponent<ClusterElement>()).ToArray();
  // Distinct prints a cluster that several pieces share only once; empty member strings are
  // dropped only from the finished list, so an empty unfinished cluster still prints as a blank
  // entry.
  Console.WriteLine($"{step}: finished clusters {string.Join(" ", elements.Select(element => Map.Members(element.FinishedCluster)).Distinct().Where(members => members != ""))}, unfinished clusters {string.Join(" ", elements.Select(element => Map.Members(element.UnfinishedCluster)).Distinct())}");
}

// DefaultIfEmpty prints "none" when no secondary highlight is set.
void PrintHighlights(string step) =>
    Console.WriteLine($"{step}: highlighted {string.Join(", ", highlighter.SecondaryHighlights.Select(highlight => $"{highlight.Key.gameObject.name} in {highlight.Value}").DefaultIfEmpty("none"))}");

void PrintConnectors(string step)
{
  // Every child of A's finished model counts as a connector, and only active ones count as shown.
  Transform[] connectors = a.GetComponent<BuildingModel>().FinishedModel.transform.Children.ToArray();
  Console.WriteLine($"A: {step}: {connectors.Count(connector => connector.gameObject.activeSelf)} of {connectors.Length} connectors shown");
}
