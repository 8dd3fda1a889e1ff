/*
 * Registers the cluster UI for the game context. It binds both singletons and adds a template
 * module that decorates every ClusterElement with the selection and preview highlighters. It also
 * adds a tool-panel module that carries the hint fragment.
 */
using Bindito.Core;
using Timberborn.Clusters;
using Timberborn.TemplateSystem;
using Timberborn.ToolPanelSystem;

namespace Timberborn.ClustersUI
{
  [Context("Game")]
  internal class ClustersUIConfigurator : Configurator
  {
    protected override void Configure()
    {
      Bind<ClusterHighlighter>().AsSingleton();
      Bind<ClusterElementPanel>().AsSingleton();
      MultiBind<TemplateModule>().ToProvider(ProvideTemplateModule).AsSingleton();
      MultiBind<ToolPanelModule>().ToProvider<ToolPanelModuleProvider>().AsSingleton();
    }

    private static TemplateModule ProvideTemplateModule()
    {
      TemplateModule.Builder builder = new();
      // Every ClusterElement needs this decorator because ClusterHighlighter reads its Highlighted
      // flag from each element of a cluster.
      builder.AddDecorator<ClusterElement, SelectedClusterElementHighlighter>();
      builder.AddDecorator<ClusterElement, PreviewClusterElementHighlighter>();
      return builder.Build();
    }

    private class ToolPanelModuleProvider : IProvider<ToolPanelModule>
    {
      private readonly ClusterElementPanel _clusterElementPanel;

      public ToolPanelModuleProvider(ClusterElementPanel clusterElementPanel)
      {
        _clusterElementPanel = clusterElementPanel;
      }

      public ToolPanelModule Get()
      {
        ToolPanelModule.Builder builder = new();
        int priority = 30;
        builder.AddFragment(_clusterElementPanel, priority);
        return builder.Build();
      }
    }
  }
}
