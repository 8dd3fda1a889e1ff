/*
 * Shows a tool-panel hint only while a placement preview is outlining neighbouring clusters. The
 * fragment is loaded and hidden when the tool panel initializes it. After that, the highlighted
 * and unhighlighted events posted by PreviewClusterElementHighlighter show and hide it.
 */
using Timberborn.CoreUI;
using Timberborn.SingletonSystem;
using Timberborn.ToolPanelSystem;
using UnityEngine.UIElements;

namespace Timberborn.ClustersUI
{
  internal class ClusterElementPanel : IToolFragment
  {
    private readonly EventBus _eventBus;
    
    private readonly VisualElementLoader _visualElementLoader;

    private VisualElement _root;

    public ClusterElementPanel(EventBus eventBus, VisualElementLoader visualElementLoader)
    {
      _eventBus = eventBus;
      _visualElementLoader = visualElementLoader;
    }

    public VisualElement InitializeFragment()
    {
      _root = _visualElementLoader.LoadVisualElement("Game/ToolPanel/ClusterElementPanel");
      // Registration comes after _root is assigned because both event handlers toggle _root.
      _eventBus.Register(this);
      Hide();
      return _root;
    }

    [OnEvent]
    public void OnPreviewClusterHighlighted(PreviewClusterHighlightedEvent previewClusterHighlightedEvent)
    {
      Show();
    }

    [OnEvent]
    public void OnPreviewClusterUnhighlighted(PreviewClusterUnhighlightedEvent previewClusterUnhighlightedEvent)
    {
      Hide();
    }

    private void Show() => _root.ToggleDisplayStyle(true);

    private void Hide() => _root.ToggleDisplayStyle(false);
  }
}
