/*
 * Empty marker posted when a preview outlines neighbour clusters; shows the hint.
 */
namespace Timberborn.ClustersUI
{
  internal class PreviewClusterHighlightedEvent
  {
  }
}
