/*
 * Refuses planned placements whose spec names a building that must sit directly beneath them.
 * PreviewsAreValid checks each preview that carries the spec. IsValid looks up the object at the
 * preview's base coordinates and checks its prefab name. It then compares the preview's base-level
 * top or corner blocks with the cells that object occupies. The first failing preview stops the
 * loop, and GetErrorMessage puts the required building's translated display name into the refusal
 * text.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.BlockSystem;
using Timberborn.EntitySystem;
using Timberborn.Localization;
using Timberborn.PrefabSystem;
using UnityEngine;

namespace Timberborn.BottomMatching
{
    internal class BottomMatchingPrefabPreviewsValidator : IPreviewsValidator
    {
        public BottomMatchingPrefabPreviewsValidator(
            IBlockService blockService,
            ILoc loc,
            PrefabNameMapper prefabNameMapper)
        {
            _blockService = blockService;
            _loc = loc;
            _prefabNameMapper = prefabNameMapper;
        }

        public bool PreviewsAreValid(
          IReadOnlyList<Preview> previews,
          out string errorMessage)
        {
            // Previews without the spec are skipped, so an empty list or one with no spec passes
            // with a null message.
            foreach (Preview preview in previews)
            {
                BottomMatchingPrefabSpec bottomMatchingPrefabSpec = preview.GetComponentFast<BottomMatchingPrefabSpec>();
                if (bottomMatchingPrefabSpec != null && !IsValid(bottomMatchingPrefabSpec))
                {
                    errorMessage = GetErrorMessage(bottomMatchingPrefabSpec);
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        private bool IsValid(
          BottomMatchingPrefabSpec bottomMatchingPrefabSpec)
        {
            string requiredPrefabAtBottomName = bottomMatchingPrefabSpec.RequiredPrefabAtBottomName;
            BlockObject blockObject = bottomMatchingPrefabSpec.GetComponentFast<BlockObject>();
            PrefabSpec bottomPrefabSpec = _blockService.GetBottomObjectComponentAt<PrefabSpec>(blockObject.CoordinatesAtBaseZ);
            // The bool test uses Unity's null check, so a missing or destroyed object below fails
            // just like a wrong prefab name.
            if (!bottomPrefabSpec || !bottomPrefabSpec.IsNamed(requiredPrefabAtBottomName))
                return false;
            PositionedBlocks positionedBlocks = bottomPrefabSpec.GetComponentFast<BlockObject>().PositionedBlocks;
            // The name match alone is not enough; the lower object must also cover every relevant
            // base cell of the preview.
            return IsValid(blockObject, positionedBlocks);
        }

        private static bool IsValid(BlockObject blockObject, PositionedBlocks positionedBlocks)
        {
            // The flag makes a preview with no qualifying base blocks fail instead of passing
            // vacuously.
            bool hasPreviewCoordinates = false;
            foreach (Vector3Int previewCoordinate in GetPreviewCoordinates(blockObject))
            {
                // Example: a 2x2 base with four top or corner blocks passes only if all four
                // coordinates are among the lower object's occupied cells; one gap returns false.
                if (!positionedBlocks.GetOccupiedCoordinates().Contains(previewCoordinate))
                    return false;
                hasPreviewCoordinates = true;
            }
            return hasPreviewCoordinates;
        }

        private static IEnumerable<Vector3Int> GetPreviewCoordinates(BlockObject blockObject)
        {
            // Only blocks on the preview's lowest level, its anchor z plus BaseZ, take part in the
            // coverage check.
            int baseZ = blockObject.Coordinates.z + blockObject.BaseZ;
            return blockObject.PositionedBlocks.GetOccupiedBlocks()
            .Where(block => block.Coordinates.z == baseZ && block.Occupation.IsTopOrCornersOrBoth())
            .Select(block => block.Coordinates);
        }

        private string GetErrorMessage(
          BottomMatchingPrefabSpec bottomMatchingPrefabSpec)
        {
            // The required prefab name is resolved to its prefab so its label key can be
            // translated.
            string key = _prefabNameMapper.GetPrefab(bottomMatchingPrefabSpec.RequiredPrefabAtBottomName).GetComponentFast<LabeledEntitySpec>().DisplayNameLocKey;
            string displayName = _loc.T(key);
            // The translated building name is the single argument to the message template.
            return _loc.T(UnsuitableBuildingBelowLocKey, displayName);
        }

        private readonly IBlockService _blockService;
        private readonly ILoc _loc;
        private readonly PrefabNameMapper _prefabNameMapper;
        private static readonly string UnsuitableBuildingBelowLocKey = "Buildings.UnsuitableBuildingBelow";
    }
}
