/*
 * Keeps a set of connected elements as one network, either of the finished or the unfinished kind,
 * and points each member's matching cluster reference at it. AddToCluster and Join bring elements
 * in; Join moves every element of the given clusters. RemoveFromCluster gives the removed element
 * a new empty cluster, then splits the rest by flood fill, so each connected group lands in a new
 * cluster and this one ends empty.
 */
using System.Collections.Generic;
using System.Linq;
using Timberborn.Common;

namespace Timberborn.Clusters
{
  public class Cluster
  {
    /// <summary>
    /// Picks which reference SetCluster writes, and whether VisitNeighbors follows only enabled
    /// neighbors.
    /// </summary>
    private readonly bool _finished;

    private readonly HashSet<ClusterElement> _clusterElements = new();

    private Cluster(bool finished) =>
        _finished = finished;

    public static Cluster CreateFinished() =>
        new(true);

    public static Cluster CreateUnfinished() =>
        new(false);

    public IEnumerable<ClusterElement> ClusterElements =>
        _clusterElements.AsReadOnlyEnumerable();

    public void AddToCluster(ClusterElement clusterElement)
    {
      _clusterElements.Add(clusterElement);
      SetCluster(clusterElement, this);
    }

    public void RemoveFromCluster(ClusterElement clusterElement)
    {
      _clusterElements.Remove(clusterElement);
      SetCluster(clusterElement, new Cluster(_finished));
      Reorganize();
    }

    public void Join(IEnumerable<Cluster> clusters)
    {
      foreach (var clusterElement in clusters.SelectMany(cluster => cluster.ClusterElements))
      {
        AddToCluster(clusterElement);
      }
    }

    private void SetCluster(ClusterElement clusterElement, Cluster cluster)
    {
      if (_finished)
      {
        clusterElement.FinishedCluster = cluster;
      }
      else
      {
        clusterElement.UnfinishedCluster = cluster;
      }
    }

    private void Reorganize()
    {
      // Each pass seeds a new cluster with a remaining element and pulls in everything reachable
      // from it. For a chain A-B-C with B removed, A and C end up in two clusters because B no
      // longer links them.
      while (!_clusterElements.IsEmpty())
      {
        ProcessElementAndVisitNeighbors(new Cluster(_finished), _clusterElements.First());
      }
    }

    private void ProcessElementAndVisitNeighbors(Cluster cluster, ClusterElement clusterElement)
    {
      cluster.AddToCluster(clusterElement);
      // Removing before recursing stops a neighbor that links back from revisiting this element.
      _clusterElements.Remove(clusterElement);
      VisitNeighbors(clusterElement, cluster);
    }

    private void VisitNeighbors(ClusterElement clusterElement, Cluster cluster)
    {
      foreach (var neighborClusterElement in _finished ? clusterElement.GetEnabledNeighborClusterElements() : clusterElement.GetNeighborClusterElements())
      {
        if (_clusterElements.Contains(neighborClusterElement))
        {
          ProcessElementAndVisitNeighbors(cluster, neighborClusterElement);
        }
      }
    }
  }
}
