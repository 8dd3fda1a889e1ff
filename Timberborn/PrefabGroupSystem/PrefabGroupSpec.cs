/*
 * Serialized spec record that pairs a group id with the asset paths it lists.
 */
using System.Collections.Immutable;
using Timberborn.BlueprintSystem;

namespace Timberborn.PrefabGroupSystem
{
  public record PrefabGroupSpec : ComponentSpec
  {
    [Serialize]
    public string Id { get; init; }

    [Serialize]
    public ImmutableArray<string> Paths { get; init; }
  }
}
