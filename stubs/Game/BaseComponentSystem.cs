/*
 * Stand-in for the game's component base: a behaviour that finds components on its own object and
 * on the objects its transform hangs under.
 */
using UnityEngine;

namespace Timberborn.BaseComponentSystem
{
  public class BaseComponent : MonoBehaviour
  {
    public T GetComponentFast<T>() => GetComponent<T>();

    public T GetComponentInParent<T>()
    {
      for (Transform current = transform; current; current = current.parent)
      {
        T component = current.GetComponent<T>();
        if (component != null)
        {
          return component;
        }
      }
      return default;
    }
  }
}
