/*
 * Registers the combined block-and-terrain post-loader as a single shared instance among the
 * entity post-loaders, in both game and map-editor contexts.
 */
using Bindito.Core;
using Timberborn.WorldPersistence;

namespace Timberborn.BlockAndTerrainLoadValidation
{
    [Context("Game")]
    [Context("MapEditor")]
    internal class BlockAndTerrainLoadValidationConfigurator : Configurator
    {
        protected override void Configure()
        {
            MultiBind<IEntityPostLoader>().To<BlockAndTerrainPostLoader>().AsSingleton();
        }
    }
}
