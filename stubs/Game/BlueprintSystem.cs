/*
 * Stand-in for the game's spec service: specs are read from the JSON files under Resources/Specs
 * in the output folder. Each file maps spec type names to specs; GetSpecs returns every spec of a
 * type that the files hold, and GetSingleSpec the only one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Timberborn.BlueprintSystem
{
  public abstract record ComponentSpec;

  [AttributeUsage(AttributeTargets.Property)]
  public class SerializeAttribute : Attribute
  {
  }

  public interface ISpecService
  {
    IEnumerable<T> GetSpecs<T>() where T : ComponentSpec;

    T GetSingleSpec<T>() where T : ComponentSpec;
  }

  public class SpecService : ISpecService
  {
    private static readonly string SpecsDirectory = Path.Combine(AppContext.BaseDirectory, "Resources", "Specs");

    public IEnumerable<T> GetSpecs<T>() where T : ComponentSpec =>
        Directory.GetFiles(SpecsDirectory, "*.json")
            .Select(path => JsonDocument.Parse(File.ReadAllText(path)).RootElement)
            .Where(file => file.TryGetProperty(typeof(T).Name, out _))
            .Select(file => file.GetProperty(typeof(T).Name).Deserialize<T>());

    public T GetSingleSpec<T>() where T : ComponentSpec => GetSpecs<T>().Single();
  }
}
