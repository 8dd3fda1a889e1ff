/*
 * Outlines the rest of a building's active cluster while the building is selected, and clears all
 * secondary highlights when it is unselected.
 */
using Bindito.Core;
using Timberborn.BaseComponentSystem;
using Timberborn.Clusters;
using Timberborn.SelectionSystem;

namespace Timberborn.ClustersUI
{
  internal class SelectedClusterElementHighlighter : BaseComponent, ISelectionListener
  {
    private ClusterHighlighter _clusterHighlighter;

    private ClusterElement _clusterElement;

    /// <summary>
    /// ClusterHighlighter reads this to find the selected element of a cluster when a piece
    /// finishes construction.
    /// </summary>
    public bool Highlighted { get; private set; }

    [Inject]
    public void InjectDependencies(ClusterHighlighter clusterHighlighter)
    {
      _clusterHighlighter = clusterHighlighter;
    }

    public void Awake()
    {
      _clusterElement = GetComponentFast<ClusterElement>();
    }

    public void OnSelect()
    {
      _clusterHighlighter.HighlightCluster(_clusterElement, _clusterElement.ActiveCluster);
      Highlighted = true;
    }

    public void OnUnselect()
    {
      _clusterHighlighter.Unhighlight();
      Highlighted = false;
    }
  }
}
