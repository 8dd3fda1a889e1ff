/*
 * Stand-in for the game's singleton services: singletons that load once, and an event bus that
 * hands each posted event to the [OnEvent] methods of the registered listeners that take it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Timberborn.SingletonSystem
{
  public interface ILoadableSingleton
  {
    void Load();
  }

  [AttributeUsage(AttributeTargets.Method)]
  public class OnEventAttribute : Attribute
  {
  }

  public class EventBus
  {
    private readonly List<object> _listeners = new();

    public void Register(object listener)
    {
      if (!_listeners.Contains(listener))
      {
        _listeners.Add(listener);
      }
    }

    public void Unregister(object listener) => _listeners.Remove(listener);

    public void Post(object eventObject)
    {
      foreach (object listener in _listeners.ToList())
      {
        foreach (MethodInfo method in listener.GetType().GetMethods().Where(method => method.IsDefined(typeof(OnEventAttribute))))
        {
          if (method.GetParameters()[0].ParameterType.IsInstanceOfType(eventObject))
          {
            method.Invoke(listener, BindingFlags.DoNotWrapExceptions, null, [eventObject], null);
          }
        }
      }
    }
  }
}
