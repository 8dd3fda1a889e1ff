/*
 * Places a building piece in two clusters that follow its construction state: one linked to all
 * connecting neighbors, one linked only to finished neighbors. Entering the unfinished state
 * computes the piece's placed connection sides and merges its unfinished cluster with its
 * neighbors' clusters. Entering the finished state does this for both clusters and then enables
 * the component, which is what lets neighbors count it as a finished neighbor. Leaving a state
 * undoes these steps, which splits the clusters.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Bindito.Core;
using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.Common;
using Timberborn.Coordinates;
using Timberborn.EntitySystem;
using Timberborn.MechanicalSystem;
using UnityEngine;

namespace Timberborn.Clusters
{
  public class ClusterElement : BaseComponent, IFinishedStateListener, IUnfinishedStateListener, IRegisteredComponent, ITransputSpecsProvider
  {
    private ClusterRetriever _clusterRetriever;
    
    private ClusterElementSpec _clusterElementSpec;

    private BlockObject _blockObject;

    private List<TransputSpec> _transputSpecs;

    [Inject]
    public void InjectDependencies(ClusterRetriever clusterRetriever) =>
        _clusterRetriever = clusterRetriever;
    
    /// <summary>
    /// Each element starts in an empty cluster of its own of each kind, so adding it always has a
    /// cluster to go into.
    /// </summary>
    public Cluster FinishedCluster { get; set; } = Cluster.CreateFinished();

    public Cluster UnfinishedCluster { get; set; } = Cluster.CreateUnfinished();
    
    public Cluster ActiveCluster =>
        _blockObject.IsFinished ? FinishedCluster : UnfinishedCluster;

    /// <summary>
    /// Stays empty until CalculateConnectableSides runs, so until then the element neither finds
    /// neighbors nor is found by them.
    /// </summary>
    public ImmutableArray<ConnectableSide> ConnectableSides { get; private set; } = ImmutableArray<ConnectableSide>.Empty;
    
    public ReadOnlyList<TransputSpec> TransputSpecs =>
        _transputSpecs.AsReadOnlyList();
    
    public void Awake()
    {
      _clusterElementSpec = GetComponentFast<ClusterElementSpec>();
      _blockObject = GetComponentFast<BlockObject>();
      _transputSpecs = CreateTransputSpecs().ToList();
      // Starts disabled so that GetEnabledNeighborClusterElements skips it until it is finished.
      enabled = false;
    }

    public IEnumerable<ClusterElement> GetNeighborClusterElements()
    {
      return _clusterRetriever.GetNeighborClusterElements(this);
    }

    public IEnumerable<ClusterElement> GetEnabledNeighborClusterElements()
    {
      return _clusterRetriever.GetEnabledNeighborClusterElements(this);
    }

    public void OnEnterFinishedState()
    {
      AddToBothClusters();
      enabled = true;
    }

    public void OnExitFinishedState()
    {
      RemoveFromBothClusters();
      enabled = false;
    }

    public void OnEnterUnfinishedState() =>
        AddToUnfinishedCluster();

    public void OnExitUnfinishedState() =>
        RemoveFromUnfinishedCluster();

    /// <summary>
    /// Builds one side per direction of each connectable block, in placed coordinates; a block
    /// listing two directions yields two sides.
    /// </summary>
    public void CalculateConnectableSides()
    {
      ConnectableSides = _clusterElementSpec.ConnectableBlocks.SelectMany(CalculateConnectableSides).ToImmutableArray();
    }

    /// <summary>
    /// Unlike CalculateConnectableSides, this keeps the spec's own coordinates and directions, not
    /// transformed by the placement.
    /// </summary>
    private IEnumerable<TransputSpec> CreateTransputSpecs()
    {
      foreach (var connectableBlock in _clusterElementSpec.ConnectableBlocks)
      {
        foreach (var direction in connectableBlock.ConnectableDirections.ToDirection3D())
        {
          yield return new TransputSpec(connectableBlock.Coordinates, direction);
        }
      }
    }

    private IEnumerable<ConnectableSide> CalculateConnectableSides(ConnectableBlock block)
    {
      var transformedCoordinates = _blockObject.Transform(block.Coordinates);
      foreach (var connectableDirection in block.ConnectableDirections.ToDirection3D())
      {
        var transformedDirection = _blockObject.Transform(connectableDirection);
        yield return new ConnectableSide(transformedCoordinates, transformedDirection);
      }
    }

    private void AddToBothClusters()
    {
      // The sides must exist before the neighbor lookups below, which search from them.
      CalculateConnectableSides();
      FinishedCluster.AddToCluster(this);
      FinishedCluster.Join(_clusterRetriever.GetFinishedNeighborClusters(this));
      UnfinishedCluster.AddToCluster(this);
      UnfinishedCluster.Join(_clusterRetriever.GetUnfinishedNeighborClusters(this));
    }

    private void RemoveFromBothClusters()
    {
      FinishedCluster.RemoveFromCluster(this);
      UnfinishedCluster.RemoveFromCluster(this);
    }

    private void AddToUnfinishedCluster()
    {
      CalculateConnectableSides();
      UnfinishedCluster.AddToCluster(this);
      UnfinishedCluster.Join(_clusterRetriever.GetUnfinishedNeighborClusters(this));
    }

    private void RemoveFromUnfinishedCluster() =>
        UnfinishedCluster.RemoveFromCluster(this);
  }
}
