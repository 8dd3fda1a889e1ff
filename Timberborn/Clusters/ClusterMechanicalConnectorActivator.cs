/*
 * Shows connector models on a finished building where a horizontal mechanical transput meets a
 * shaft or generator. On entering the finished state, it subscribes to each such transput's
 * connect and disconnect events and creates a hidden connector for it. It shows that connector at
 * once if the transput is already joined to one of those node kinds. Leaving the finished state
 * hides every connector and drops the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bindito.Core;
using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.Buildings;
using Timberborn.Coordinates;
using Timberborn.MechanicalSystem;

namespace Timberborn.Clusters
{
  internal class ClusterMechanicalConnectorActivator : BaseComponent, IFinishedStateListener
  {
    private ClusterMechanicalConnectorFactory _clusterMechanicalConnectorFactory;

    private MechanicalNode _mechanicalNode;

    private BuildingModel _buildingModel;

    private ClusterMechanicalConnectors _clusterMechanicalConnectors;

    [Inject]
    public void InjectDependencies(ClusterMechanicalConnectorFactory clusterMechanicalConnectorFactory) =>
        _clusterMechanicalConnectorFactory = clusterMechanicalConnectorFactory;

    public void Awake()
    {
      _mechanicalNode = GetComponentFast<MechanicalNode>();
      _buildingModel = GetComponentFast<BuildingModel>();
      _clusterMechanicalConnectors = GetComponentFast<ClusterMechanicalConnectors>();
    }
    
    public void OnEnterFinishedState()
    {
      foreach (var transput in GetConnectableTransputs())
      {
        InitializeTransput(transput);
      }
    }

    public void OnExitFinishedState()
    {
      _clusterMechanicalConnectors.HideAll();
      foreach (var transput in GetConnectableTransputs())
      {
        transput.TransputConnected -= OnTransputConnected;
        transput.TransputDisconnected -= OnTransputDisconnected;
      }
    }

    /// <summary>
    /// Vertical transputs are left out, so they never get a connector.
    /// </summary>
    private IEnumerable<Transput> GetConnectableTransputs() =>
        _mechanicalNode.Transputs.Where(HasHorizontalDirection);

    private void InitializeTransput(Transput transput)
    {
      transput.TransputConnected += OnTransputConnected;
      transput.TransputDisconnected += OnTransputDisconnected;
      _clusterMechanicalConnectorFactory.Create(transput, _buildingModel.FinishedModel.transform, _clusterMechanicalConnectors);
      // This check is needed because the connected event only reports connections made after
      // subscribing.
      if (transput.Connected)
      {
        ShowConnector(transput);
      }
    }

    private void OnTransputConnected(object sender, EventArgs e)
    {
      var transput = sender as Transput;
      ShowConnector(transput);
    }

    private void ShowConnector(Transput transput)
    {
      var connectedNode = transput.ConnectedNode;
      // A connection to any other kind of node leaves the connector hidden.
      if (connectedNode.IsShaft || connectedNode.IsGenerator)
      {
        _clusterMechanicalConnectors.Show(transput);
      }
    }

    private void OnTransputDisconnected(object sender, EventArgs e)
    {
      // Hides the connector whatever the node kind; Hide ignores transputs that have no connector.
      var transput = sender as Transput;
      _clusterMechanicalConnectors.Hide(transput);
    }

    private static bool HasHorizontalDirection(Transput transput) =>
        transput.Direction3D.IsHorizontal();
  }
}
