/*
 * Holds the serialized list of connectable blocks, which ClusterElement reads for its sides and
 * transput specs.
 */
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;
using Timberborn.Common;
using UnityEngine;

namespace Timberborn.Clusters
{
  internal class ClusterElementSpec : BaseComponent
  {
    [SerializeField]
    private List<ConnectableBlock> _connectableBlocks;

    public ReadOnlyList<ConnectableBlock> ConnectableBlocks =>
        _connectableBlocks.AsReadOnlyList();
  }
}
