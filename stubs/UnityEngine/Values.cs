/*
 * Stand-in for the engine's value types: integer grid vectors, world vectors, rotations and
 * colours, as plain structs.
 */
using System;

namespace UnityEngine
{
  public record struct Vector3Int(int x, int y, int z)
  {
    public static Vector3Int operator +(Vector3Int a, Vector3Int b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  }

  /// <summary>
  /// Equality is exact here; Unity's Vector3 == treats nearly equal vectors as equal.
  /// </summary>
  public record struct Vector3(float x, float y, float z)
  {
    public static Vector3 up => new(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  }

  public record struct Quaternion(float x, float y, float z, float w)
  {
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      double half = angle * Math.PI / 360;
      float sin = (float)Math.Sin(half);
      return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
    }
  }

  public record struct Color(float r, float g, float b, float a);
}
