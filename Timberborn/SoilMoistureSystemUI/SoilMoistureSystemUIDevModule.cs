/*
 * Supplies a dev-menu definition with one entry, which calls ResetSimulation on the controller
 * received through the constructor.
 */
using Timberborn.Debugging;
using Timberborn.SoilMoistureSystem;

namespace Timberborn.SoilMoistureSystemUI;

internal class SoilMoistureSystemUIDevModule : IDevModule
{
    private readonly ISoilMoistureSimulationController _soilMoistureSimulationController;

    public SoilMoistureSystemUIDevModule(ISoilMoistureSimulationController soilMoistureSimulationController)
    {
        _soilMoistureSimulationController = soilMoistureSimulationController;
    }

    /// <summary>
    /// Every call builds a new definition, but each one wraps the same stored controller.
    /// </summary>
    public DevModuleDefinition GetDefinition() => new DevModuleDefinition.Builder()
      .AddMethod(DevMethod.Create("Soil moisture: Reset", _soilMoistureSimulationController.ResetSimulation))
      .Build();
}
