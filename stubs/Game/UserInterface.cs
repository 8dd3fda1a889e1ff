/*
 * Stand-in for the game's UI services. The loader builds an element tree from a layout file
 * Resources/UI/Views/<path>.uxml in the output folder: each XML element becomes a Button when so
 * named, else a plain element, with its name attribute. Entity panel and tool panel modules keep
 * the fragments added to them, and the explorer opener prints the folder it is asked to open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Timberborn.BaseComponentSystem;
using UnityEngine.UIElements;

namespace Timberborn.CoreUI
{
  public class VisualElementLoader
  {
    public VisualElement LoadVisualElement(string path) =>
        Create(XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "UI", "Views", path + ".uxml")));

    private static VisualElement Create(XElement element)
    {
      VisualElement visualElement = element.Name.LocalName == "Button" ? new Button() : new VisualElement();
      visualElement.name = (string)element.Attribute("name");
      foreach (XElement child in element.Elements())
      {
        visualElement.Add(Create(child));
      }
      return visualElement;
    }
  }

  public static class VisualElementExtensions
  {
    public static void ToggleDisplayStyle(this VisualElement visualElement, bool visible) =>
        visualElement.style.display = visible ? DisplayStyle.Flex : DisplayStyle.None;
  }
}

namespace Timberborn.EntityPanelSystem
{
  public interface IEntityPanelFragment
  {
    VisualElement InitializeFragment();

    void ShowFragment(BaseComponent entity);

    void UpdateFragment();

    void ClearFragment();
  }

  public class EntityPanelModule
  {
    public List<IEntityPanelFragment> MiddleFragments { get; } = new();

    public class Builder
    {
      private readonly EntityPanelModule _module = new();

      public void AddMiddleFragment(IEntityPanelFragment fragment) => _module.MiddleFragments.Add(fragment);

      public EntityPanelModule Build() => _module;
    }
  }
}

namespace Timberborn.ToolPanelSystem
{
  public interface IToolFragment
  {
    VisualElement InitializeFragment();
  }

  public class ToolPanelModule
  {
    public List<(IToolFragment Fragment, int Priority)> Fragments { get; } = new();

    public class Builder
    {
      private readonly ToolPanelModule _module = new();

      public void AddFragment(IToolFragment fragment, int priority) => _module.Fragments.Add((fragment, priority));

      public ToolPanelModule Build() => _module;
    }
  }
}

namespace Timberborn.PlatformUtilities
{
  public interface IExplorerOpener
  {
    void OpenDirectory(string path);
  }

  public class ExplorerOpener : IExplorerOpener
  {
    public void OpenDirectory(string path) => Console.WriteLine($"Explorer opens {path}");
  }
}
