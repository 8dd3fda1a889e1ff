/*
 * Stand-in for the game's localization: texts are read from Resources/Localizations/enUS.json in
 * the output folder, a JSON object of keys and texts; a text with an argument fills its {0}.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Timberborn.Localization
{
  public interface ILoc
  {
    string T(string key);

    string T<TParam>(string key, TParam param);
  }

  public class Loc : ILoc
  {
    private readonly Dictionary<string, string> _texts = JsonSerializer.Deserialize<Dictionary<string, string>>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Localizations", "enUS.json")));

    public string T(string key) => _texts[key];

    public string T<TParam>(string key, TParam param) => string.Format(T(key), param);
  }
}
