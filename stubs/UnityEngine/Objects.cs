/*
 * Stand-in for the engine's object model: named objects that test true while they exist, game
 * objects that hold their components, components that find their siblings, and transforms that
 * know their parent and children.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    public string name { get; set; }

    /// <summary>
    /// Only a null test in this stub; Unity's operator also gives false for a destroyed object.
    /// </summary>
    public static implicit operator bool(Object obj) => obj is not null;
  }

  public class GameObject : Object
  {
    private readonly List<Component> _components = new();

    public GameObject() => transform = AddComponent<Transform>();

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

    public Component AddComponent(System.Type componentType)
    {
      Component component = (Component)System.Activator.CreateInstance(componentType, true);
      component.gameObject = this;
      _components.Add(component);
      return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

    /// <summary>
    /// Includes components on inactive objects; Unity's parameterless GetComponentsInChildren skips
    /// them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() =>
        GetComponents<T>().Concat(transform.Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
  }

  public class Behaviour : Component
  {
    public bool enabled { get; set; } = true;
  }

  public class MonoBehaviour : Behaviour
  {
  }

  public class Transform : Component
  {
    private readonly List<Transform> _children = new();

    private Transform _parent;

    public Transform parent
    {
      get => _parent;
      set
      {
        _parent?._children.Remove(this);
        _parent = value;
        value?._children.Add(this);
      }
    }

    internal IEnumerable<Transform> Children => _children;

    public Vector3 localPosition { get; private set; }

    public Quaternion localRotation { get; private set; }

    public void SetLocalPositionAndRotation(Vector3 position, Quaternion rotation)
    {
      localPosition = position;
      localRotation = rotation;
    }
  }

  public class Texture2D : Object
  {
  }

  [System.AttributeUsage(System.AttributeTargets.Field)]
  public class SerializeField : System.Attribute
  {
  }
}
