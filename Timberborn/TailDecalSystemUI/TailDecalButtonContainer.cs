/*
 * Keeps one button per pattern id listed by the service inside the panel's ButtonContainer
 * element. It passes Show and Clear on to every button, so all of them follow the same supplier.
 * Rebuild replaces the whole set, so buttons built before a reload are cleared and dropped from
 * both the list and the UI.
 */
using System.Collections.Generic;
using Timberborn.Common;
using Timberborn.TailDecalSystem;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.TailDecalSystemUI
{
    internal class TailDecalButtonContainer
    {
        private readonly ITailDecalService _tailDecalService;

        private readonly TailDecalButtonFactory _tailDecalButtonFactory;

        private VisualElement _root;

        /// <summary>
        /// Mirrors the children added to _root; RemoveButtons relies on it to detach exactly the
        /// buttons this class added.
        /// </summary>
        private readonly List<TailDecalButton> _tailDecalButtons = new List<TailDecalButton>();

        public TailDecalButtonContainer(ITailDecalService tailDecalService, TailDecalButtonFactory tailDecalButtonFactory)
        {
            _tailDecalService = tailDecalService;
            _tailDecalButtonFactory = tailDecalButtonFactory;
        }

        public void Initialize(VisualElement root)
        {
            this.FieldIsNull(_root, "_root");
            _root = root.Q<VisualElement>("ButtonContainer");
            Rebuild();
        }

        public void Rebuild()
        {
            // Old buttons are removed first so a rebuild does not stack a second copy of every
            // pattern; the new buttons have no supplier until Show is called.
            RemoveButtons();
            foreach (string decalId in _tailDecalService.GetAllDecals())
            {
                TailDecalButton tailDecalButton = _tailDecalButtonFactory.CreateButton(decalId);
                _tailDecalButtons.Add(tailDecalButton);
                _root.Add(tailDecalButton.Root);
            }
        }

        public void Show(TailDecalSupplier tailDecalSupplier)
        {
            foreach (TailDecalButton tailDecalButton in _tailDecalButtons)
            {
                tailDecalButton.Show(tailDecalSupplier);
            }
        }

        public void Clear()
        {
            foreach (TailDecalButton tailDecalButton in _tailDecalButtons)
            {
                tailDecalButton.Clear();
            }
        }

        private void RemoveButtons()
        {
            foreach (TailDecalButton tailDecalButton in _tailDecalButtons)
            {
                tailDecalButton.Clear();
                _root.Remove(tailDecalButton.Root);
            }
            _tailDecalButtons.Clear();
        }
    }
}
