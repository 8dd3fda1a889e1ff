/*
 * Entity panel section that lets the player pick a tail pattern for the selected entity and manage
 * user patterns. It starts hidden and becomes visible only when the selected entity has a
 * TailDecalSupplier among its parents. While visible it is registered on the event bus, so a
 * pattern reload rebuilds the buttons. Browse opens the user pattern folder, and Refresh asks the
 * service to reload custom patterns.
 */
using Timberborn.BaseComponentSystem;
using Timberborn.CoreUI;
using Timberborn.EntityPanelSystem;
using Timberborn.PlatformUtilities;
using Timberborn.SingletonSystem;
using Timberborn.TailDecalSystem;
using UnityEngine.UIElements;

namespace Timberborn.TailDecalSystemUI
{
    internal class TailDecalSupplierFragment : IEntityPanelFragment
    {
        private readonly VisualElementLoader _visualElementLoader;

        private readonly ITailDecalService _tailDecalService;

        private readonly TailDecalButtonContainer _tailDecalButtonContainer;

        private readonly IExplorerOpener _explorerOpener;

        private readonly EventBus _eventBus;

        private VisualElement _root;

        /// <summary>
        /// Null while no entity with a supplier is shown; kept so a reload can rebind the new
        /// buttons.
        /// </summary>
        private TailDecalSupplier _tailDecalSupplier;

        public TailDecalSupplierFragment(VisualElementLoader visualElementLoader, ITailDecalService tailDecalService, TailDecalButtonContainer tailDecalButtonContainer, IExplorerOpener explorerOpener, EventBus eventBus)
        {
            _visualElementLoader = visualElementLoader;
            _tailDecalService = tailDecalService;
            _tailDecalButtonContainer = tailDecalButtonContainer;
            _explorerOpener = explorerOpener;
            _eventBus = eventBus;
        }

        public VisualElement InitializeFragment()
        {
            _root = _visualElementLoader.LoadVisualElement("Game/EntityPanel/TailDecalSupplierFragment");
            _root.ToggleDisplayStyle(false);
            _tailDecalButtonContainer.Initialize(_root);
            
            Button browseButton = _root.Q<Button>("BrowseButton");
            browseButton.RegisterCallback<ClickEvent>(OnBrowseButtonClicked);
            
            Button refreshButton = _root.Q<Button>("RefreshButton");
            refreshButton.RegisterCallback<ClickEvent>(OnRefreshButtonClicked);
            
            return _root;
        }

        public void ShowFragment(BaseComponent entity)
        {
            _tailDecalSupplier = entity.GetComponentInParent<TailDecalSupplier>();
            // Entities without a supplier leave the section hidden and unregistered.
            if (_tailDecalSupplier)
            {
                _tailDecalButtonContainer.Show(_tailDecalSupplier);
                _root.ToggleDisplayStyle(true);
                // Registering only here limits reload handling to the times when a supplier is
                // shown.
                _eventBus.Register(this);
            }
        }

        public void UpdateFragment()
        {
        }

        public void ClearFragment()
        {
            _tailDecalButtonContainer.Clear();
            _tailDecalSupplier = null;
            _root.ToggleDisplayStyle(false);
            _eventBus.Unregister(this);
        }

        [OnEvent]
        public void OnTailDecalsReloaded(TailDecalsReloadedEvent tailDecalsReloadedEvent)
        {
            _tailDecalButtonContainer.Rebuild();
            // Rebuild creates buttons with no supplier, so they must be shown again with the
            // current one to mark the selected pattern and handle clicks.
            _tailDecalButtonContainer.Show(_tailDecalSupplier);
        }

        private void OnBrowseButtonClicked(ClickEvent evt)
        {
            _explorerOpener.OpenDirectory(UserTailDecalTextureRepository.UserTailsDirectory);
        }

        private void OnRefreshButtonClicked(ClickEvent evt)
        {
            _tailDecalService.ReloadCustomDecals();
        }
    }
}
