/*
 * Pairs a tile with a direction pointing at a neighbour tile. Two sides connect only when each one
 * points at the other's tile.
 */
using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.Clusters
{
  /// <summary>
  /// Represents a connectable side of a <see cref="Cluster" />. A connectable side consists of the <see cref="Coordinates" /> of a tile and the
  /// <see cref="ConnectableDirection" /> of one of the neighbor tiles.
  /// </summary>
  public readonly struct ConnectableSide
  {
    /// <summary>
    /// Example: a side at (0,0,0) whose direction offset is (1,0,0) targets (1,0,0). It connects to
    /// a side at (1,0,0) whose offset is (-1,0,0), because each side's tile is the other's target.
    /// </summary>
    public Vector3Int Coordinates { get; }
    /// <summary>
    /// Two sides on the same tile, or two sides pointing the same way, never connect.
    /// </summary>
    public Direction3D ConnectableDirection { get; }

    /// <summary>
    /// Creates a new instance of <see cref="ConnectableSide" />.
    /// </summary>
    /// <param name="coordinates">Represents the tile coordinates.</param>
    /// <param name="connectableDirection">Represents the connectable side of neighbor tile.</param>
    public ConnectableSide(Vector3Int coordinates, Direction3D connectableDirection)
    {
      Coordinates = coordinates;
      ConnectableDirection = connectableDirection;
    }

    /// <summary>
    /// Gets the coordinates of a tile that neighbours to the current tile.
    /// </summary>
    public Vector3Int ConnectableCoordinates => Coordinates + ConnectableDirection.ToOffset();

    /// <summary>
    /// Checks if current side can be connected to the <paramref name="connectableSide" />.
    /// </summary>
    /// <param name="connectableSide">The other connectable side.</param>
    /// <returns>Gets true if tiles are touching.</returns>
    public bool CanConnectTo(ConnectableSide connectableSide) =>
      Coordinates == connectableSide.ConnectableCoordinates &&
      ConnectableCoordinates == connectableSide.Coordinates;
  }
}
