/*
 * Stand-in for the engine's UI tree: elements hold named children, list them, find named
 * descendants, keep an inline style and a class list, and run the callbacks registered for an
 * event type when an event of that type is sent to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
  public class VisualElement
  {
    private readonly List<VisualElement> _children = new();

    private readonly HashSet<string> _classList = new();

    private readonly List<(Type EventType, Action<EventBase> Callback)> _callbacks = new();

    public string name { get; set; }

    public Style style { get; } = new();

    public int childCount => _children.Count;

    public IEnumerable<VisualElement> Children() => _children;

    public void Add(VisualElement child) => _children.Add(child);

    public void Remove(VisualElement child) => _children.Remove(child);

    public T Q<T>(string name) where T : VisualElement
    {
      foreach (VisualElement child in _children)
      {
        if (child is T match && child.name == name)
        {
          return match;
        }
        T descendant = child.Q<T>(name);
        if (descendant != null)
        {
          return descendant;
        }
      }
      return null;
    }

    public void EnableInClassList(string className, bool enable)
    {
      if (enable)
      {
        _classList.Add(className);
      }
      else
      {
        _classList.Remove(className);
      }
    }

    public bool ClassListContains(string className) => _classList.Contains(className);

    public void RegisterCallback<TEventType>(EventCallback<TEventType> callback) where TEventType : EventBase =>
        _callbacks.Add((typeof(TEventType), evt => callback((TEventType)evt)));

    /// <summary>
    /// Callbacks on this element run at once here; Unity's SendEvent instead dispatches through the
    /// panel, with propagation through ancestors.
    /// </summary>
    public void SendEvent(EventBase evt)
    {
      foreach (var (eventType, callback) in _callbacks.Where(entry => entry.EventType == evt.GetType()).ToList())
      {
        callback(evt);
      }
    }
  }

  public class Button : VisualElement
  {
  }

  public class Style
  {
    public DisplayStyle display { get; set; } = DisplayStyle.Flex;

    public StyleBackground backgroundImage { get; set; }
  }

  public enum DisplayStyle
  {
    Flex,
    None
  }

  public record struct StyleBackground(Texture2D texture);

  public delegate void EventCallback<in TEventType>(TEventType evt);

  public abstract class EventBase
  {
  }

  public class ClickEvent : EventBase
  {
  }

  public class MouseEnterEvent : EventBase
  {
  }

  public class MouseOutEvent : EventBase
  {
  }
}
