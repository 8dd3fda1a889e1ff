/*
 * Stand-in for the game's tail pattern system. The patterns are the image files in the user tail
 * pattern folder (UserTails in the output folder), each with a texture named after its file; a
 * reload reads the folder again and posts TailDecalsReloadedEvent. A supplier keeps the active
 * pattern of its entity and tells its listeners when it changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Timberborn.BaseComponentSystem;
using Timberborn.SingletonSystem;
using UnityEngine;

namespace Timberborn.TailDecalSystem
{
  public static class UserTailDecalTextureRepository
  {
    public static readonly string UserTailsDirectory = Path.Combine(AppContext.BaseDirectory, "UserTails");
  }

  public interface ITailDecalService
  {
    IEnumerable<string> GetAllDecals();

    Texture2D GetDecalTexture(string decalId);

    void ReloadCustomDecals();
  }

  public class TailDecalService : ITailDecalService
  {
    private readonly EventBus _eventBus;

    private Dictionary<string, Texture2D> _textures;

    public TailDecalService(EventBus eventBus)
    {
      _eventBus = eventBus;
      LoadDecals();
    }

    public IEnumerable<string> GetAllDecals() => _textures.Keys;

    public Texture2D GetDecalTexture(string decalId) => _textures[decalId];

    public void ReloadCustomDecals()
    {
      LoadDecals();
      _eventBus.Post(new TailDecalsReloadedEvent());
    }

    private void LoadDecals()
    {
      Directory.CreateDirectory(UserTailDecalTextureRepository.UserTailsDirectory);
      _textures = Directory.GetFiles(UserTailDecalTextureRepository.UserTailsDirectory, "*.png")
          .Select(Path.GetFileNameWithoutExtension)
          .Order()
          .ToDictionary(id => id, id => new Texture2D { name = id });
    }
  }

  public class TailDecalsReloadedEvent
  {
  }

  public class TailDecalSupplier : BaseComponent
  {
    public event EventHandler ActiveDecalChanged;

    public string ActiveDecalId { get; private set; }

    public void SetActiveDecal(string decalId)
    {
      ActiveDecalId = decalId;
      ActiveDecalChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
