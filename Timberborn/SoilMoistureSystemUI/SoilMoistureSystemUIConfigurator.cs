/*
 * Adds this dev module to the Game context's multi-bound IDevModule set, so one instance is
 * shared.
 */
using Bindito.Core;
using Timberborn.Debugging;

namespace Timberborn.SoilMoistureSystemUI;

[Context("Game")]
internal class SoilMoistureSystemUIConfigurator : Configurator
{
    protected override void Configure()
    {
        MultiBind<IDevModule>().To<SoilMoistureSystemUIDevModule>().AsSingleton();
    }
}
