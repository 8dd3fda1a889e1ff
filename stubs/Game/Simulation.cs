/*
 * Stand-in for the game's dev menu, soil moisture contract, loading steps and terrain physics. A
 * dev module definition keeps the named methods added to it. Entity post-loaders run after the
 * entities are loaded; the terrain physics post-loader only records that it validated the map.
 */
using System;
using System.Collections.Generic;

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
