/*
 * The start: does the host's part for the game and the map editor. Each context is built from the
 * project's configurators, its singletons are loaded and one tick is run.
 */
using System;
using System.Linq;
using Host;
using Timberborn.SingletonSystem;

foreach (string name in new[] { "Game", "MapEditor" })
{
  Context context = new(name);
  Console.WriteLine($"{name}: built with {context.Singletons.Count} singletons");
  context.Load();
  Console.WriteLine($"{name}: loaded {string.Join(", ", context.Singletons.OfType<ILoadableSingleton>().Select(singleton => singleton.GetType().Name))}");
  Console.WriteLine($"{name}: entity panel fragments {context.EntityPanel.childCount}, tool panel fragments {context.ToolPanel.childCount}, dev methods: {string.Join(", ", context.DevMethods.Select(method => method.Name))}");
  context.Tick();
  Console.WriteLine($"{name}: ticked {string.Join(", ", context.Tickables.Select(tickable => tickable.GetType().Name))}");
}
