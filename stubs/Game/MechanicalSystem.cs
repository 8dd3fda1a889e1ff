/*
 * Stand-in for the game's mechanical network. A node makes one transput per spec that its
 * transput specs provider lists; shafts and generators are marked as such. Connecting a transput
 * to another node, and disconnecting it, raises its events with the transput as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Timberborn.BaseComponentSystem;
using Timberborn.Common;
using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.MechanicalSystem
{
  public record TransputSpec(Vector3Int Offset, Direction3D Direction3D);

  public interface ITransputSpecsProvider
  {
    ReadOnlyList<TransputSpec> TransputSpecs { get; }
  }

  public class Transput
  {
    public Transput(TransputSpec transputSpec) => TransputSpec = transputSpec;

    public event EventHandler TransputConnected;

    public event EventHandler TransputDisconnected;

    public TransputSpec TransputSpec { get; }

    public Vector3Int Offset => TransputSpec.Offset;

    public Direction3D Direction3D => TransputSpec.Direction3D;

    public MechanicalNode ConnectedNode { get; private set; }

    public bool Connected => ConnectedNode;

    public void Connect(MechanicalNode node)
    {
      ConnectedNode = node;
      TransputConnected?.Invoke(this, EventArgs.Empty);
    }

    public void Disconnect()
    {
      ConnectedNode = null;
      TransputDisconnected?.Invoke(this, EventArgs.Empty);
    }
  }

  public class MechanicalNode : BaseComponent
  {
    private List<Transput> _transputs;

    public bool IsShaft { get; set; }

    public bool IsGenerator { get; set; }

    public IEnumerable<Transput> Transputs => _transputs ??= CreateTransputs().ToList();

    private IEnumerable<Transput> CreateTransputs()
    {
      ITransputSpecsProvider provider = GetComponentFast<ITransputSpecsProvider>();
      return provider == null ? [] : provider.TransputSpecs.Select(spec => new Transput(spec));
    }
  }
}
