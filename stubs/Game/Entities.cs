/*
 * Stand-in for the game's entity templates, selection highlights and building models. A template
 * module keeps the decorators added to it: a component that the host adds beside each subject
 * component, and for a recursive one also beside subjects on child objects. The highlighter keeps
 * the colour of each component highlighted as secondary. A building model has its finished model.
 */
using System;
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;
using UnityEngine;

namespace Timberborn.TemplateSystem
{
  public class TemplateModule
  {
    public List<(Type Subject, Type Decorator, bool Recursive)> Decorators { get; } = new();

    public class Builder
    {
      private readonly TemplateModule _module = new();

      public void AddDecorator<TSubject, TDecorator>() => _module.Decorators.Add((typeof(TSubject), typeof(TDecorator), false));

      public void AddRecursiveDecorator<TSubject, TDecorator>() => _module.Decorators.Add((typeof(TSubject), typeof(TDecorator), true));

      public TemplateModule Build() => _module;
    }
  }
}

namespace Timberborn.SelectionSystem
{
  public interface ISelectionListener
  {
    void OnSelect();

    void OnUnselect();
  }

  public class Highlighter
  {
    public Dictionary<BaseComponent, Color> SecondaryHighlights { get; } = new();

    public void HighlightSecondary(BaseComponent component, Color color) => SecondaryHighlights[component] = color;

    public void UnhighlightAllSecondary() => SecondaryHighlights.Clear();
  }
}

namespace Timberborn.Buildings
{
  public class BuildingModel : BaseComponent
  {
    public GameObject FinishedModel { get; set; } = new();
  }
}
