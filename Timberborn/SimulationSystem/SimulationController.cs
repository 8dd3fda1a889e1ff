/*
 * Repeats a subclass's simulation step on each parallel tick and carries out a requested reset at
 * the next regular tick.
 */
using Timberborn.MapEditorTickSystem;
using Timberborn.TickSystem;

namespace Timberborn.SimulationSystem;

[MapEditorTickable]
public abstract class SimulationController : ITickableSingleton, IParallelTickableSingleton
{
  private int _simulationSpeed = 1;

  private bool _resetSimulationInNextTick;

  protected abstract void TickSimulation();

  protected abstract void Reset();

  public void Tick()
  {
    if (_resetSimulationInNextTick)
    {
      // Cleared before Reset runs, so one request causes one reset.
      _resetSimulationInNextTick = false;
      Reset();
    }
  }

  public void ParallelTick()
  {
    // A speed of 3 runs TickSimulation three times per tick; a speed of zero or below runs none.
    for (int i = 0; i < _simulationSpeed; i++)
    {
      TickSimulation();
    }
  }

  public void SetSimulationSpeed(int simulationSpeed)
  {
    _simulationSpeed = simulationSpeed;
  }

  public void ResetSimulation()
  {
    _resetSimulationInNextTick = true;
  }
}
