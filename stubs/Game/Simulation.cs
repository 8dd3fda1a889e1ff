/*
 * Stand-in for the game's dev menu, soil moisture simulation, loading steps and terrain physics. A
 * dev module definition keeps the named methods added to it. The soil moisture simulation only
 * counts the steps it has run since its last reset. Entity post-loaders run after the entities are
 * loaded; the terrain physics post-loader only records that it validated the map.
 */
using System;
using System.Collections.Generic;
using Bindito.Core;
using Timberborn.SimulationSystem;

namespace Timberborn.Debugging
{
  public interface IDevModule
  {
    DevModuleDefinition GetDefinition();
  }

  public class DevMethod
  {
    private DevMethod(string name, Action action)
    {
      Name = name;
      Action = action;
    }

    public string Name { get; }

    public Action Action { get; }

    public static DevMethod Create(string name, Action action) => new(name, action);
  }

  public class DevModuleDefinition
  {
    public List<DevMethod> Methods { get; } = new();

    public class Builder
    {
      private readonly DevModuleDefinition _definition = new();

      public Builder AddMethod(DevMethod method)
      {
        _definition.Methods.Add(method);
        return this;
      }

      public DevModuleDefinition Build() => _definition;
    }
  }
}

namespace Timberborn.SoilMoistureSystem
{
  public interface ISoilMoistureSimulationController
  {
    void ResetSimulation();
  }

  public class SoilMoistureSimulationController : SimulationController, ISoilMoistureSimulationController
  {
    public int SimulatedSteps { get; private set; }

    protected override void TickSimulation() => SimulatedSteps++;

    protected override void Reset() => SimulatedSteps = 0;
  }

  [Context("Game")]
  internal class SoilMoistureSystemConfigurator : Configurator
  {
    protected override void Configure()
    {
      Bind<SoilMoistureSimulationController>().AsSingleton();
      Bind<ISoilMoistureSimulationController>().To<SoilMoistureSimulationController>().AsSingleton();
    }
  }
}

namespace Timberborn.WorldPersistence
{
  public interface IEntityPostLoader
  {
    void PostLoadEntities();
  }
}

namespace Timberborn.TerrainPhysics
{
  public class TerrainPhysicsPostLoader
  {
    public bool Validated { get; private set; }

    public void ValidateAll() => Validated = true;
  }
}
