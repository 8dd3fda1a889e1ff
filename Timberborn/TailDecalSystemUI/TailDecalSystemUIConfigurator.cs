/*
 * Registers the tail pattern UI in the game context. The fragment, button factory and container
 * are each bound as single shared instances, and a provider adds the fragment to the entity panel
 * as a middle section.
 */
using Bindito.Core;
using Timberborn.EntityPanelSystem;

namespace Timberborn.TailDecalSystemUI
{
    [Context("Game")]
    internal class TailDecalSystemUIConfigurator : Configurator
    {
        protected override void Configure()
        {
            Bind<TailDecalSupplierFragment>().AsSingleton();
            Bind<TailDecalButtonFactory>().AsSingleton();
            Bind<TailDecalButtonContainer>().AsSingleton();
            // MultiBind lets this module sit alongside other entity panel modules rather than
            // replace them.
            MultiBind<EntityPanelModule>().ToProvider<EntityPanelModuleProvider>().AsSingleton();
        }

        private class EntityPanelModuleProvider : IProvider<EntityPanelModule>
        {
            private readonly TailDecalSupplierFragment _tailDecalSupplierFragment;

            public EntityPanelModuleProvider(TailDecalSupplierFragment tailDecalSupplierFragment)
            {
                _tailDecalSupplierFragment = tailDecalSupplierFragment;
            }

            public EntityPanelModule Get()
            {
                EntityPanelModule.Builder builder = new EntityPanelModule.Builder();
                builder.AddMiddleFragment(_tailDecalSupplierFragment);
                return builder.Build();
            }
        }
    }
}
