/*
 * Finds an element's neighbors through each of its connection sides. It looks at the cluster
 * elements at that side's target coordinates and keeps those that have a side able to connect
 * back. The neighbor lists may repeat an element that is reached through several sides; the
 * cluster queries collapse repeats with Distinct.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.BlockSystem;
using UnityEngine;

namespace Timberborn.Clusters
{
  public class ClusterRetriever
  {
    private readonly IBlockService _blockService;

    public ClusterRetriever(IBlockService blockService) =>
        _blockService = blockService;

    public IEnumerable<Cluster> GetFinishedNeighborClusters(ClusterElement clusterElement) =>
        GetEnabledNeighborClusterElements(clusterElement).Select(element => element.FinishedCluster).Distinct();

    public IEnumerable<Cluster> GetUnfinishedNeighborClusters(ClusterElement clusterElement) =>
        GetNeighborClusterElements(clusterElement).Select(element => element.UnfinishedCluster).Distinct();

    /// <summary>
    /// ClusterElement enables itself on entering the finished state and disables itself on leaving
    /// it, so this filter keeps finished neighbors.
    /// </summary>
    public IEnumerable<ClusterElement> GetEnabledNeighborClusterElements(ClusterElement clusterElement) =>
        GetNeighborClusterElements(clusterElement).Where(element => element.enabled);

    public IEnumerable<ClusterElement> GetNeighborClusterElements(ClusterElement clusterElement) =>
        clusterElement.ConnectableSides.SelectMany(GetNeighborClusterElements);

    private IEnumerable<ClusterElement> GetNeighborClusterElements(ConnectableSide connectableSide)
    {
      Vector3Int coordinates = connectableSide.ConnectableCoordinates;
      IEnumerable<ClusterElement> possibleNeighbors = _blockService.GetObjectsWithComponentAt<ClusterElement>(coordinates);
      foreach (var possibleNeighbor in possibleNeighbors)
      {
        if (possibleNeighbor.ConnectableSides.Any(side => side.CanConnectTo(connectableSide)))
        {
          yield return possibleNeighbor;
        }
      }
    }
  }
}
