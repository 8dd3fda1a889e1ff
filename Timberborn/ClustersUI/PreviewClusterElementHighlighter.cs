/*
 * Outlines, during placement preview, every element of the unfinished clusters that the previewed
 * building would connect to, and signals the tool panel whether to show its hint. On preview
 * select, the neighbour list is rebuilt. It is then either highlighted, with a highlighted event,
 * or cleared, with an unhighlighted event. Preview unselect always clears and posts the
 * unhighlighted event.
 */
using System.Collections.Generic;
using System.Linq;
using Bindito.Core;
using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.Clusters;
using Timberborn.Common;
using Timberborn.SingletonSystem;

namespace Timberborn.ClustersUI
{
  internal class PreviewClusterElementHighlighter : BaseComponent, IPreviewSelectionListener
  {
    /// <summary>
    /// Reused across previews; it is cleared and refilled on each preview select.
    /// </summary>
    private readonly List<ClusterElement> _neighborClusterElements = new();

    private ClusterHighlighter _clusterHighlighter;
    
    private ClusterRetriever _clusterRetriever;

    private EventBus _eventBus;

    private ClusterElement _clusterElement;

    [Inject]
    public void InjectDependencies(ClusterHighlighter clusterHighlighter, ClusterRetriever clusterRetriever,
                                   EventBus eventBus)
    {
      _clusterHighlighter = clusterHighlighter;
      _clusterRetriever = clusterRetriever;
      _eventBus = eventBus;
    }

    public void Awake()
    {
      _clusterElement = GetComponentFast<ClusterElement>();
    }

    public void OnPreviewSelect()
    {
      RefreshNeighborClusterElements();
      UpdateHighlightedNeighborClusterElements();
    }

    public void OnPreviewUnselect()
    {
      UnhighlightNeighborClusterElements();
    }

    private void RefreshNeighborClusterElements()
    {
      _clusterElement.CalculateConnectableSides();
      IEnumerable<ClusterElement> elements =
          _clusterRetriever.GetUnfinishedNeighborClusters(_clusterElement).SelectMany(cluster => cluster.ClusterElements);
      _neighborClusterElements.Clear();
      _neighborClusterElements.AddRange(elements);
    }

    private void UpdateHighlightedNeighborClusterElements()
    {
      if (!_neighborClusterElements.IsEmpty())
      {
        HighlightNeighborClusterElements();
        return;
      }
      UnhighlightNeighborClusterElements();
    }

    private void HighlightNeighborClusterElements()
    {
      // Earlier secondary highlights, such as a selected cluster's outline, are cleared first so
      // that only the neighbours stay outlined.
      _clusterHighlighter.Unhighlight();
      _clusterHighlighter.HighlightClusterElements(_neighborClusterElements);
      _eventBus.Post(new PreviewClusterHighlightedEvent());
    }

    private void UnhighlightNeighborClusterElements()
    {
      _clusterHighlighter.Unhighlight();
      _eventBus.Post(new PreviewClusterUnhighlightedEvent());
    }
  }
}
