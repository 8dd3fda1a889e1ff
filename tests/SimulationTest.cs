/*
 * Ticks a game loaded anew for each test and reads the soil moisture controller's step count to
 * check the dev reset command and the simulation speed.
 */
using System.Linq;
using Example;
using Host;
using Timberborn.SoilMoistureSystem;
using Xunit;

namespace Tests
{
  public class SimulationTest
  {
    private readonly Context _game = Map.Load("Game");

    private SoilMoistureSimulationController SoilMoisture => _game.Get<SoilMoistureSimulationController>();

    [Fact]
    public void DevResetResetsTheSoilMoistureSimulationOnceAtTheNextTick()
    {
      _game.Tick();
      _game.Tick();
      _game.DevMethods.Single(method => method.Name == "Soil moisture: Reset").Action();
      // The count is still 2 right after the reset, which takes effect at the next tick: that tick
      // restarts from zero and runs one step.
      Assert.Equal(2, SoilMoisture.SimulatedSteps);
      _game.Tick();
      Assert.Equal(1, SoilMoisture.SimulatedSteps);
      _game.Tick();
      Assert.Equal(2, SoilMoisture.SimulatedSteps);
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(0, 0)]
    public void EachParallelTickRunsAsManyStepsAsTheSpeed(int speed, int steps)
    {
      SoilMoisture.SetSimulationSpeed(speed);
      _game.Tick();
      Assert.Equal(steps, SoilMoisture.SimulatedSteps);
    }
  }
}
