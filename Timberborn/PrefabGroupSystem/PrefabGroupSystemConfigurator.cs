/*
 * Binds the group service and the common provider as singletons in both contexts.
 */
using Bindito.Core;

namespace Timberborn.PrefabGroupSystem
{
  [Context("Game")]
  [Context("MapEditor")]
  internal class PrefabGroupSystemConfigurator : Configurator
  {
    protected override void Configure()
    {
      Bind<PrefabGroupService>().AsSingleton();
      // MultiBind adds this provider to the set the service receives as an enumerable.
      MultiBind<IPrefabGroupProvider>().To<CommonPrefabGroupProvider>().AsSingleton();
    }
  }
}
