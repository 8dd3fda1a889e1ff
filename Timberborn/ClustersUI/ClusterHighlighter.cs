/*
 * Applies secondary highlights in the configured cluster colour, either to a whole cluster except
 * one element or to any given set of elements. Selecting an element goes through HighlightCluster,
 * which turns a flag on. While the flag is on, each piece that enters the finished state triggers
 * a search of its unfinished cluster for the selected element. If one is found, the highlight is
 * rebuilt from the piece's finished cluster. Load must run before any highlighting so that the
 * colour is set.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.BlockSystem;
using Timberborn.BlueprintSystem;
using Timberborn.Clusters;
using Timberborn.Common;
using Timberborn.SelectionSystem;
using Timberborn.SingletonSystem;
using UnityEngine;

namespace Timberborn.ClustersUI
{
  internal class ClusterHighlighter : ILoadableSingleton
  {
    private readonly Highlighter _highlighter;

    private readonly ISpecService _specService;
    
    private readonly EventBus _eventBus;

    /// <summary>
    /// Only HighlightCluster sets this, and Unhighlight clears it. HighlightClusterElements alone
    /// leaves it unchanged, so preview highlights never trigger finished-state updates.
    /// </summary>
    private bool _anyClusterHighlighted;
    
    private Color _clusterSelectionColor;

    public ClusterHighlighter(Highlighter highlighter, ISpecService specService, EventBus eventBus)
    {
      _highlighter = highlighter;
      _specService = specService;
      _eventBus = eventBus;
    }

    public void Load()
    {
      _eventBus.Register(this);
      _clusterSelectionColor = _specService.GetSingleSpec<ClusterHighlighterSpec>().ClusterSelection;
    }

    [OnEvent]
    public void OnEnteredFinishedState(EnteredFinishedStateEvent enteredFinishedStateEvent)
    {
      if (_anyClusterHighlighted)
      {
        ClusterElement clusterElement = enteredFinishedStateEvent.BlockObject.GetComponentFast<ClusterElement>();
        if (clusterElement)
        {
          UpdateHighlightedClusterContainingFinishedElement(clusterElement);
        }
      }
    }

    public void HighlightCluster(ClusterElement clusterElement, Cluster cluster)
    {
      _anyClusterHighlighted = true;
      // The passed element is left out, so a selected building is not outlined among its own
      // cluster.
      HighlightClusterElements(cluster.ClusterElements.Except(clusterElement.One()));
    }

    public void HighlightClusterElements(IEnumerable<ClusterElement> clusterElements)
    {
      foreach (ClusterElement clusterElement in clusterElements)
      {
        _highlighter.HighlightSecondary(clusterElement, _clusterSelectionColor);
      }
    }

    public void Unhighlight()
    {
      _highlighter.UnhighlightAllSecondary();
      _anyClusterHighlighted = false;
    }

    private void UpdateHighlightedClusterContainingFinishedElement(ClusterElement clusterElement)
    {
      // Null when no element of the unfinished cluster is currently selected, and then the
      // highlight is left as it is.
      ClusterElement highlightedClusterElement = GetHighlightedClusterElement(clusterElement.UnfinishedCluster);
      if (highlightedClusterElement is not null)
      {
        _highlighter.UnhighlightAllSecondary();
        HighlightCluster(highlightedClusterElement, clusterElement.FinishedCluster);
      }
    }

    private static ClusterElement GetHighlightedClusterElement(Cluster cluster)
    {
      return cluster.ClusterElements.FirstOrDefault(element => element.GetComponentFast<SelectedClusterElementHighlighter>().Highlighted);
    }
  }
}
