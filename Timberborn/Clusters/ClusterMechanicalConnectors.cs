/*
 * Keeps one connector object per transput for a building and toggles its visibility; new
 * connectors start hidden.
 */
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;
using Timberborn.MechanicalSystem;
using Timberborn.Rendering;
using UnityEngine;

namespace Timberborn.Clusters
{
  internal class ClusterMechanicalConnectors : BaseComponent
  {
    private readonly Dictionary<Transput, GameObject> _connectors = new();

    private EntityMaterials _entityMaterials;

    public void Awake() =>
        _entityMaterials = GetComponentFast<EntityMaterials>();

    public void Add(Transput transput, GameObject connector)
    {
      _connectors.Add(transput, connector);
      Hide(connector);
      // Materials are registered only when the entity has an EntityMaterials component.
      if (_entityMaterials)
      {
        _entityMaterials.AddMaterials(connector);
      }
    }

    /// <summary>
    /// Expects the transput to have been added; an unknown key makes the dictionary indexer throw.
    /// </summary>
    public void Show(Transput transput) =>
        _connectors[transput].SetActive(true);

    public void HideAll()
    {
      foreach (var connector in _connectors.Values)
      {
        Hide(connector);
      }
    }

    public void Hide(Transput transput)
    {
      // Unlike Show, this does nothing for a transput that has no connector.
      if (_connectors.TryGetValue(transput, out var connector))
      {
        Hide(connector);
      }
    }

    private static void Hide(GameObject connector) =>
        connector.SetActive(false);
  }
}
