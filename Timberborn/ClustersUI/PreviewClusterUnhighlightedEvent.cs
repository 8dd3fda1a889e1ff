/*
 * Empty marker posted when a preview clears its outline; hides the hint.
 */
namespace Timberborn.ClustersUI
{
  internal class PreviewClusterUnhighlightedEvent
  {
  }
}
