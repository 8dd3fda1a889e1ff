/*
 * Loads the connector prefab and instantiates one copy per transput under a given parent. It
 * places the copy, turns it toward the transput's direction, and hands it to the building's
 * connector registry. Create relies on the prefab that Load sets.
 */
using Timberborn.AssetSystem;
using Timberborn.Coordinates;
using Timberborn.MechanicalSystem;
using Timberborn.PrefabOptimization;
using Timberborn.SingletonSystem;
using UnityEngine;

namespace Timberborn.Clusters
{
  internal class ClusterMechanicalConnectorFactory : ILoadableSingleton
  {
    private static readonly string ClusterMechanicalConnectorPrefabPath = "Models/ClusterMechanicalConnector/ClusterMechanicalConnector";

    private readonly OptimizedPrefabInstantiator _optimizedPrefabInstantiator;

    private readonly IAssetLoader _assetLoader;

    private GameObject _clusterMechanicalConnectorPrefab;

    public ClusterMechanicalConnectorFactory(OptimizedPrefabInstantiator optimizedPrefabInstantiator, IAssetLoader assetLoader)
    {
      _optimizedPrefabInstantiator = optimizedPrefabInstantiator;
      _assetLoader = assetLoader;
    }

    public void Load() =>
        _clusterMechanicalConnectorPrefab = _assetLoader.Load<GameObject>(ClusterMechanicalConnectorPrefabPath);
    
    public void Create(Transput transput, Transform parent, ClusterMechanicalConnectors clusterMechanicalConnectors)
    {
      GameObject clusterMechanicalConnectorObject = _optimizedPrefabInstantiator.Instantiate(_clusterMechanicalConnectorPrefab, parent);
      // Converts the grid offset to world units, then shifts it half a unit along each axis; an
      // offset of zero gives the local position (0.5, 0.5, 0.5).
      Vector3 localPosition = CoordinateSystem.GridToWorld(transput.Offset) + new Vector3(0.5f, 0.5f, 0.5f);
      // Turns only about the vertical axis, by the direction's horizontal angle, which fits the
      // horizontal transputs that the activator passes in.
      Quaternion localRotation = Quaternion.AngleAxis(transput.TransputSpec.Direction3D.ToHorizontalAngle(), Vector3.up);
      clusterMechanicalConnectorObject.transform.SetLocalPositionAndRotation(localPosition, localRotation);
      clusterMechanicalConnectors.Add(transput, clusterMechanicalConnectorObject);
    }
  }
}
