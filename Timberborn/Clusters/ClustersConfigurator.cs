/*
 * Binds the cluster services as singletons for the game context, plus a template module whose
 * decorators chain components. An entity with ClusterElementSpec also gets ClusterElement and
 * MechanicalNode; ClusterElement brings ClusterMechanicalConnectors, which brings the connector
 * activator.
 */
using Bindito.Core;
using Timberborn.MechanicalSystem;
using Timberborn.TemplateSystem;

namespace Timberborn.Clusters
{
  [Context("Game")]
  internal class ClustersConfigurator : Configurator
  {
    protected override void Configure()
    {
      Bind<ClusterRetriever>().AsSingleton();
      Bind<ClusterMechanicalConnectorFactory>().AsSingleton();
      MultiBind<TemplateModule>().ToProvider(ProvideTemplateModule).AsSingleton();
    }
    
    private static TemplateModule ProvideTemplateModule()
    {
      TemplateModule.Builder builder = new();
      builder.AddDecorator<ClusterElementSpec, ClusterElement>();
      builder.AddDecorator<ClusterElementSpec, MechanicalNode>();
      builder.AddDecorator<ClusterElement, ClusterMechanicalConnectors>();
      builder.AddDecorator<ClusterMechanicalConnectors, ClusterMechanicalConnectorActivator>();
      return builder.Build();
    }
  }
}
