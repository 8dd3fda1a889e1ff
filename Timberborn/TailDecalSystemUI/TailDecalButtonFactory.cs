/*
 * Builds a pattern button by loading the button layout, wrapping it with the given pattern id and
 * initializing it, so callers get a button ready for Show.
 */
using Timberborn.CoreUI;
using Timberborn.TailDecalSystem;
using UnityEngine.UIElements;

namespace Timberborn.TailDecalSystemUI
{
    internal class TailDecalButtonFactory
    {
        private readonly VisualElementLoader _visualElementLoader;

        private readonly ITailDecalService _tailDecalService;

        public TailDecalButtonFactory(VisualElementLoader visualElementLoader, ITailDecalService tailDecalService)
        {
            _visualElementLoader = visualElementLoader;
            _tailDecalService = tailDecalService;
        }

        public TailDecalButton CreateButton(string decalId)
        {
            VisualElement visualElement = _visualElementLoader.LoadVisualElement("Game/EntityPanel/TailDecalButton");
            TailDecalButton tailDecalButton = new TailDecalButton(_tailDecalService, visualElement, decalId);
            // Initialize runs here because it looks up the button's child elements, which Show
            // later depends on.
            tailDecalButton.Initialize();
            return tailDecalButton;
        }
    }
}
