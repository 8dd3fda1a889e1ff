/*
 * Supplies the cluster outline colour, read once in ClusterHighlighter.Load.
 */
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.ClustersUI
{
  internal record ClusterHighlighterSpec : ComponentSpec
  {
    [Serialize]
    public Color ClusterSelection { get; init; }
  }
}
