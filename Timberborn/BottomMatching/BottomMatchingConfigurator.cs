/*
 * Registers the bottom-matching validator as one of the game's preview validators, created once
 * per game context.
 */
using Bindito.Core;
using Timberborn.BlockSystem;

namespace Timberborn.BottomMatching
{
    [Context("Game")]
    internal class BottomMatchingConfigurator : Configurator
    {
        protected override void Configure()
        {
            MultiBind<IPreviewsValidator>().To<BottomMatchingPrefabPreviewsValidator>().AsSingleton();
        }
    }
}
