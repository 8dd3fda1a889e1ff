/*
 * Drives one pattern button. It sets the pattern's texture as the button background, tells the
 * bound supplier to switch to this pattern on click, and redraws its frame from hover and
 * selection state. Initialize must run before Show, because UpdateContent uses the frame that
 * Initialize looks up. Show binds the button to a supplier and listens for selection changes, and
 * Clear drops that link.
 */
using System;
using Timberborn.CoreUI;
using Timberborn.TailDecalSystem;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.TailDecalSystemUI
{
    internal class TailDecalButton
    {
        private static readonly string FrameFadeClass = "tail-decal-button__frame--fade";

        private readonly ITailDecalService _tailDecalService;

        private readonly string _decalId;

        private Button _button;

        private VisualElement _frame;

        private TailDecalSupplier _tailDecalSupplier;

        /// <summary>
        /// Reset to false on each Show, so hover left over from an earlier entity does not light
        /// the frame.
        /// </summary>
        private bool _isHovered;

        public VisualElement Root { get; }

        public TailDecalButton(ITailDecalService tailDecalService, VisualElement root, string decalId)
        {
            _tailDecalService = tailDecalService;
            Root = root;
            _decalId = decalId;
        }

        public void Initialize()
        {
            _button = Root.Q<Button>("TextureButton");
            _button.RegisterCallback<ClickEvent>(evt =>
            {
                _tailDecalSupplier.SetActiveDecal(_decalId);
            });
            _button.RegisterCallback<MouseEnterEvent>(evt =>
            {
                SetHover(true);
            });
            _button.RegisterCallback<MouseOutEvent>(evt =>
            {
                SetHover(false);
            });
            _button.style.backgroundImage = new StyleBackground(_tailDecalService.GetDecalTexture(_decalId));

            _frame = Root.Q<VisualElement>("Frame");
        }

        public void Show(TailDecalSupplier supplier)
        {
            _tailDecalSupplier = supplier;
            _tailDecalSupplier.ActiveDecalChanged += OnActiveDecalChanged;
            _isHovered = false;
            UpdateContent();
        }

        /// <summary>
        /// Unsubscribing stops a supplier that is no longer shown from redrawing this button; a
        /// second Clear does nothing once the supplier is null.
        /// </summary>
        public void Clear()
        {
            if (_tailDecalSupplier)
            {
                _tailDecalSupplier.ActiveDecalChanged -= OnActiveDecalChanged;
                _tailDecalSupplier = null;
            }
        }

        private void OnActiveDecalChanged(object sender, EventArgs e)
        {
            UpdateContent();
        }

        private void SetHover(bool hover)
        {
            _isHovered = hover;
            UpdateContent();
        }

        private void UpdateContent()
        {
            // The frame shows when the button is hovered or selected, and fades only for hover
            // alone. Hovered but not selected gives a faded frame, selected gives a solid frame
            // whether hovered or not, and neither hides it.
            bool isSelected = _tailDecalSupplier && _decalId == _tailDecalSupplier.ActiveDecalId;
            _frame.ToggleDisplayStyle(_isHovered || isSelected);
            _frame.EnableInClassList(FrameFadeClass, _isHovered && !isSelected);
        }
    }
}
