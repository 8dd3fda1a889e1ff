/*
 * Refuses planned placements whose spec names a building that must sit directly beneath them.
 * PreviewsAreValid checks each preview that carries the spec. IsValid looks up the object at the
 * preview's base coordinates and checks its prefab name. It then compares the preview's base-level
 * top or corner blocks with the cells that object occupies. The first failing preview stops the
 * loop, and GetErrorMessage puts the required building's translated display name into the refusal
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Timberborn.BlockSystem;
using Timberborn.Localization;
using Timberborn.PrefabSystem;
using UnityEngine;

namespace Timberborn.BottomMatching
{
    internal class BottomMatchingPrefabPreviewsValidator : global::Timberborn.BlockSystem.IPreviewsValidator
    {
        public BottomMatchingPrefabPreviewsValidator(
            global::Timberborn.BlockSystem.IBlockService blockService,
            global::Timberborn.Localization.ILoc loc,
            global::Timberborn.PrefabSystem.PrefabNameMapper prefabNameMapper)
        {
            this._blockService = blockService;
            this._loc = loc;
            this._prefabNameMapper = prefabNameMapper;
        }

        public bool PreviewsAreValid(
          IReadOnlyList<global::Timberborn.BlockSystem.Preview> previews,
          out string errorMessage)
        {
            // Previews without the spec are skipped, so an empty list or one with no spec passes
            // with a null message.
            foreach (global::Timberborn.BlockSystem.Preview preview in ((IEnumerable<global::Timberborn.BlockSystem.Preview>)previews))
            {
                global::Timberborn.BottomMatching.BottomMatchingPrefabSpec component = preview.GetComponentFast<global::Timberborn.BottomMatching.BottomMatchingPrefabSpec>();
                if (component != null && !this.IsValid(component))
                {
                    errorMessage = this.GetErrorMessage(component);
                    return false;
                }
            }
            errorMessage = (string)null;
            return true;
        }

        private bool IsValid(
          global::Timberborn.BottomMatching.BottomMatchingPrefabSpec bottomMatchingPrefabSpec)
        {
            string requiredPrefabAtBottomName = bottomMatchingPrefabSpec.RequiredPrefabAtBottomName;
            global::Timberborn.BlockSystem.BlockObject component1 = bottomMatchingPrefabSpec.GetComponentFast<BlockObject>();
            global::Timberborn.PrefabSystem.PrefabSpec bottomObjectComponentAt = this._blockService.GetBottomObjectComponentAt<global::Timberborn.PrefabSystem.PrefabSpec>(component1.CoordinatesAtBaseZ);
            // The bool cast uses Unity's null check, so a missing or destroyed object below fails
            // just like a wrong prefab name.
            if (!(bool)(UnityEngine.Object)bottomObjectComponentAt || !bottomObjectComponentAt.IsNamed(requiredPrefabAtBottomName))
                return false;
            global::Timberborn.BlockSystem.PositionedBlocks positionedBlocks = bottomObjectComponentAt.GetComponentFast<BlockObject>().PositionedBlocks;
            // The name match alone is not enough; the lower object must also cover every relevant
            // base cell of the preview.
            return IsValid(component1, positionedBlocks);
        }

        static private bool IsValid(BlockObject blockObject, PositionedBlocks positionedBlocks)
        {
            // The flag makes a preview with no qualifying base blocks fail instead of passing
            // vacuously.
            bool flag = false;
            foreach (Vector3Int previewCoordinate in GetPreviewCoordinates(blockObject))
            {
                // Example: a 2x2 base with four top or corner blocks passes only if all four
                // coordinates are among the lower object's occupied cells; one gap returns false.
                if (!positionedBlocks.GetOccupiedCoordinates().Contains<Vector3Int>(previewCoordinate))
                    return false;
                flag = true;
            }
            return flag;
        }

        static private IEnumerable<Vector3Int> GetPreviewCoordinates(BlockObject blockObject)
        {
            // Only blocks on the preview's lowest level, its anchor z plus BaseZ, take part in the
            // coverage check.
            int baseZ = blockObject.Coordinates.z + blockObject.BaseZ;
            return ((IEnumerable<Block>)blockObject.PositionedBlocks.GetOccupiedBlocks())
            .Where<Block>((Func<Block, bool>)(block => block.Coordinates.z == baseZ && block.Occupation.IsTopOrCornersOrBoth()))
            .Select<Block, Vector3Int>((Func<Block, Vector3Int>)(block => block.Coordinates));
        }

        private string GetErrorMessage(
          global::Timberborn.BottomMatching.BottomMatchingPrefabSpec bottomMatchingPrefabSpec)
        {
            // The required prefab name is resolved to its prefab so its label key can be
            // translated.
            string key = this._prefabNameMapper.GetPrefab(bottomMatchingPrefabSpec.RequiredPrefabAtBottomName).GetComponentFast<global::Timberborn.EntitySystem.LabeledEntitySpec>().DisplayNameLocKey;
            string displayName = this._loc.T(key);
            // The translated building name is the single argument to the message template.
            return this._loc.T<string>(UnsuitableBuildingBelowLocKey, displayName);
        }

        private readonly global::Timberborn.BlockSystem.IBlockService _blockService;
        private readonly global::Timberborn.Localization.ILoc _loc;
        private readonly global::Timberborn.PrefabSystem.PrefabNameMapper _prefabNameMapper;
        static private readonly string UnsuitableBuildingBelowLocKey = "Buildings.UnsuitableBuildingBelow";
    }
}
