/*
 * Pairs a serializable block's coordinates with the directions it may connect in; each direction
 * becomes one connection side and one transput spec in ClusterElement.
 */
using System;
using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.Clusters
{
  [Serializable]
  internal struct ConnectableBlock
  {
    [SerializeField]
    private Vector3Int _coordinates;

    [SerializeField]
    private Directions3D _connectableDirections;

    public ConnectableBlock(Vector3Int coordinates, Directions3D connectableDirections)
    {
      _coordinates = coordinates;
      _connectableDirections = connectableDirections;
    }

    public Vector3Int Coordinates =>
        _coordinates;

    public Directions3D ConnectableDirections =>
        _connectableDirections;
  }
}
