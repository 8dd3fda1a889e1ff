/*
 * Stand-in for the game's tick system: singletons ticked once per tick, in order and in parallel,
 * and the mark for those that the map editor ticks too.
 */
using System;

namespace Timberborn.TickSystem
{
  public interface ITickableSingleton
  {
    void Tick();
  }

  public interface IParallelTickableSingleton
  {
    void ParallelTick();
  }
}

namespace Timberborn.MapEditorTickSystem
{
  [AttributeUsage(AttributeTargets.Class)]
  public class MapEditorTickableAttribute : Attribute
  {
  }
}
