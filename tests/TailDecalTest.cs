/*
 * Drives the tail decal section of the entity panel. Each test starts from a refilled user tails
 * folder and a beaver carrying the supplier, whose child body is the object selected. It then
 * clicks, hovers, browses or refreshes and checks visibility, the active decal and button frames.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Host;
using Timberborn.BaseComponentSystem;
using Timberborn.TailDecalSystem;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
  public class TailDecalTest
  {
    private static readonly string UserTails = UserTailDecalTextureRepository.UserTailsDirectory;

    private readonly Context _game;

    private readonly VisualElement _section;

    private readonly TailDecalSupplier _supplier;

    private readonly GameObject _body = new();

    public TailDecalTest()
    {
      // The folder is created and emptied first so that only the patterns added here are listed,
      // in the order Dots then Stripes.
      Directory.CreateDirectory(UserTails);
      Array.ForEach(Directory.GetFiles(UserTails), File.Delete);
      Map.AddPattern("Dots");
      Map.AddPattern("Stripes");
      _game = Map.Load("Game");
      _section = _game.EntityPanel.Q<VisualElement>("TailDecalSupplierFragment");
      GameObject beaver = new();
      _supplier = beaver.AddComponent<TailDecalSupplier>();
      // The body is parented to the beaver so that selecting it shows the section for the supplier
      // on its parent.
      _body.AddComponent<BaseComponent>();
      _body.transform.parent = beaver.transform;
    }

    [Fact]
    public void SectionShowsForSupplierEntityWithButtonsThatSelectAndFrameUntilCleared()
    {
      GameObject rock = new();
      rock.AddComponent<BaseComponent>();
      _game.Select(rock);
      Assert.False(Map.Shown(_section));
      _game.Unselect(rock);

      _game.Select(_body);
      VisualElement[] buttons = Map.PatternButtons(_section);
      Assert.True(Map.Shown(_section));
      Assert.Equal(new[] { "Dots", "Stripes" }, buttons.Select(Map.PatternOf));
      buttons[1].Q<Button>("TextureButton").SendEvent(new ClickEvent());
      // Hovering an unselected button frames it faded while the clicked, active one stays solid;
      // leaving it drops its frame to none.
      buttons[0].Q<Button>("TextureButton").SendEvent(new MouseEnterEvent());
      Assert.Equal("Stripes", _supplier.ActiveDecalId);
      Assert.Equal(new[] { "faded", "solid" }, buttons.Select(Map.FrameOf));
      buttons[0].Q<Button>("TextureButton").SendEvent(new MouseOutEvent());
      Assert.Equal(new[] { "none", "solid" }, buttons.Select(Map.FrameOf));

      _game.Unselect(_body);
      Assert.False(Map.Shown(_section));
    }

    [Fact]
    public void BrowseOpensTheUserTailPatternFolder()
    {
      StringWriter output = new();
      TextWriter console = Console.Out;
      // Console output is captured around the click and restored before asserting, since the
      // browse action reports the opened folder there.
      Console.SetOut(output);
      _section.Q<Button>("BrowseButton").SendEvent(new ClickEvent());
      Console.SetOut(console);
      Assert.Equal($"Explorer opens {UserTails}", output.ToString().Trim());
    }

    [Fact]
    public void RefreshReloadsPatternsAndRebuildsButtonsForTheShownSupplier()
    {
      _game.Select(_body);
      _supplier.SetActiveDecal("Stripes");
      File.Delete(Path.Combine(UserTails, "Dots.png"));
      Map.AddPattern("Waves");
      _section.Q<Button>("RefreshButton").SendEvent(new ClickEvent());
      VisualElement[] buttons = Map.PatternButtons(_section);
      Assert.Equal(new[] { "Stripes", "Waves" }, buttons.Select(Map.PatternOf));
      // Stripes stays active across the refresh, so its rebuilt button is framed solid.
      Assert.Equal(new[] { "solid", "none" }, buttons.Select(Map.FrameOf));
      buttons[1].Q<Button>("TextureButton").SendEvent(new ClickEvent());
      Assert.Equal("Waves", _supplier.ActiveDecalId);
    }
  }
}
