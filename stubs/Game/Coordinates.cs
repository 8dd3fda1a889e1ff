/*
 * Stand-in for the game's grid coordinates: x and y lie on the map and z points up. It gives the
 * six grid directions and their flags, their offsets and angles, the four horizontal neighbour
 * deltas, and the grid-to-world conversion (world y is grid z).
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using UnityEngine;

namespace Timberborn.Coordinates
{
  public enum Direction2D
  {
    North,
    East,
    South,
    West
  }

  public enum Direction3D
  {
    North,
    East,
    South,
    West,
    Down,
    Up
  }

  [Flags]
  public enum Directions3D
  {
    None = 0,
    North = 1 << (int)Direction3D.North,
    East = 1 << (int)Direction3D.East,
    South = 1 << (int)Direction3D.South,
    West = 1 << (int)Direction3D.West,
    Down = 1 << (int)Direction3D.Down,
    Up = 1 << (int)Direction3D.Up
  }

  public static class Direction3DExtensions
  {
    private static readonly ImmutableArray<Vector3Int> Offsets =
        [new(0, 1, 0), new(1, 0, 0), new(0, -1, 0), new(-1, 0, 0), new(0, 0, -1), new(0, 0, 1)];

    public static Vector3Int ToOffset(this Direction3D direction) => Offsets[(int)direction];

    public static Direction3D FromOffset(Vector3Int offset)
    {
      int index = Offsets.IndexOf(offset);
      return index >= 0 ? (Direction3D)index : throw new ArgumentException($"{offset} is not a unit offset");
    }

    public static bool IsHorizontal(this Direction3D direction) => direction is not (Direction3D.Down or Direction3D.Up);

    public static float ToHorizontalAngle(this Direction3D direction) =>
        direction.IsHorizontal() ? (int)direction * 90f : throw new ArgumentException($"{direction} is not horizontal");

    public static Directions3D ToDirections3D(this Direction3D direction) => (Directions3D)(1 << (int)direction);

    public static IEnumerable<Direction3D> ToDirection3D(this Directions3D directions) =>
        Enum.GetValues<Direction3D>().Where(direction => directions.HasFlag(direction.ToDirections3D()));
  }

  public static class Direction2DExtensions
  {
    public static Directions3D ToDirections3D(this Direction2D direction) => ((Direction3D)direction).ToDirections3D();
  }

  public static class Deltas
  {
    public static readonly ImmutableArray<Vector3Int> Neighbors4Vector3Int =
        [new(0, 1, 0), new(1, 0, 0), new(0, -1, 0), new(-1, 0, 0)];
  }

  public static class CoordinateSystem
  {
    public static Vector3 GridToWorld(Vector3Int grid) => new(grid.x, grid.z, grid.y);
  }
}
