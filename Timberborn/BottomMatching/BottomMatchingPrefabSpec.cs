/*
 * Holds each building prefab's serialized name of the prefab required directly beneath it.
 */
using Timberborn.BaseComponentSystem;
using UnityEngine;

namespace Timberborn.BottomMatching
{
    internal class BottomMatchingPrefabSpec : BaseComponent
    {
        [SerializeField]
        private string _requiredPrefabAtBottomName;

        public string RequiredPrefabAtBottomName => _requiredPrefabAtBottomName;
    }
}
