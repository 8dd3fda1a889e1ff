/*
 * Stand-in for the game's common helpers: a read-only view of a list, a read-only view of any
 * sequence, emptiness and one-item sequences, and the check that a field is not yet set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Timberborn.Common
{
  public readonly struct ReadOnlyList<T> : IEnumerable<T>
  {
    private readonly List<T> _list;

    public ReadOnlyList(List<T> list) => _list = list;

    public IEnumerator<T> GetEnumerator() => _list.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public static class EnumerableExtensions
  {
    public static ReadOnlyList<T> AsReadOnlyList<T>(this List<T> list) => new(list);

    public static IEnumerable<T> AsReadOnlyEnumerable<T>(this IEnumerable<T> source) => source.Select(item => item);

    public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

    public static IEnumerable<T> One<T>(this T item)
    {
      yield return item;
    }
  }

  public static class Asserts
  {
    public static void FieldIsNull(this object owner, object field, string fieldName)
    {
      if (field != null)
      {
        throw new InvalidOperationException($"{owner.GetType().Name}.{fieldName} is already set");
      }
    }
  }
}
