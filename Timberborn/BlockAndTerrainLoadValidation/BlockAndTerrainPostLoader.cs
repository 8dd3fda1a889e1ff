/*
 * Bundles two post-load steps behind one entity post-loader, using two injected helpers held in
 * readonly fields. Structure registration always runs before terrain validation.
 */
using Timberborn.BlockSystem;
using Timberborn.TerrainPhysics;
using Timberborn.WorldPersistence;

namespace Timberborn.BlockAndTerrainLoadValidation
{
    internal class BlockAndTerrainPostLoader : IEntityPostLoader
    {
        private readonly BlockObjectPostLoader _blockObjectPostLoader;
        private readonly TerrainPhysicsPostLoader _terrainPhysicsPostLoader;

        public BlockAndTerrainPostLoader(
            BlockObjectPostLoader blockObjectPostLoader,
            TerrainPhysicsPostLoader terrainPhysicsPostLoader
        )
        {
            _blockObjectPostLoader = blockObjectPostLoader;
            _terrainPhysicsPostLoader = terrainPhysicsPostLoader;
        }

        /// <summary>
        /// The IEntityPostLoader hook. It does no work of its own and only hands off to the two
        /// helpers in a fixed order.
        /// </summary>
        public void PostLoadEntities()
        {
            _blockObjectPostLoader.AddToServices();
            _terrainPhysicsPostLoader.ValidateAll();
        }
    }
}
