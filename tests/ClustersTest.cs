/*
 * Tests clusters of pieces placed next to each other. Adjacent finished pieces share a finished
 * cluster that splits when one of them is unfinished. Selecting a piece, or preview-selecting one
 * beside a cluster, highlights the rest of that cluster and shows the tool panel hint. Connector
 * objects on the finished model follow the connection state of the piece's horizontal transputs.
 */
using System.Linq;
using Example;
using Host;
using Timberborn.Buildings;
using Timberborn.Clusters;
using Timberborn.Coordinates;
using Timberborn.MechanicalSystem;
using Timberborn.SelectionSystem;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

namespace Tests
{
  public class ClustersTest
  {
    /// <summary>
    /// The colour every secondary highlight of a selected cluster is expected to have.
    /// </summary>
    private static readonly Color ClusterSelection = new(0.2f, 0.8f, 1, 1);

    private readonly Context _game = Map.Load("Game");

    [Fact]
    public void FinishedNeighboursJoinAndUnfinishingOneSplitsThem()
    {
      // A, B and C at x 0, 1 and 2 touch in a row; D at x 5 touches none of them and forms a
      // cluster of its own.
      GameObject a = Map.Piece("A", 0, 0, true), b = Map.Piece("B", 1, 0, true), c = Map.Piece("C", 2, 0, true);
      GameObject apart = Map.Piece("D", 5, 0, true);
      _game.LoadEntities(a, b, c, apart);
      Assert.Equal("ABC", Map.Members(Element(a).FinishedCluster));
      Assert.Equal("D", Map.Members(Element(apart).FinishedCluster));

      // With B unfinished, A and C no longer touch through a finished piece and fall into separate
      // finished clusters, while the unfinished cluster is still expected to hold all three.
      _game.SetFinished(b, false);
      Assert.Equal("A", Map.Members(Element(a).FinishedCluster));
      Assert.Equal("C", Map.Members(Element(c).FinishedCluster));
      Assert.Equal("ABC", Map.Members(Element(a).UnfinishedCluster));
    }

    [Fact]
    public void SelectingAnElementHighlightsTheRestOfItsClusterInTheSpecColourUntilUnselected()
    {
      // C starts unfinished, so selecting A highlights only B; the selected element itself is
      // never listed among the highlights.
      GameObject a = Map.Piece("A", 0, 0, true), b = Map.Piece("B", 1, 0, true), c = Map.Piece("C", 2, 0, false);
      _game.LoadEntities(a, b, c);
      Highlighter highlighter = _game.Get<Highlighter>();

      _game.Select(a);
      Assert.Equal("B", Highlighted());
      Assert.All(highlighter.SecondaryHighlights.Values, color => Assert.Equal(ClusterSelection, color));
      // Finishing C while A is still selected is expected to extend the highlight to C at once.
      _game.SetFinished(c, true);
      Assert.Equal("BC", Highlighted());
      _game.Unselect(a);
      Assert.Equal("", Highlighted());
    }

    [Fact]
    public void PreviewBesideAClusterHighlightsItAndShowsTheHintUntilUnselected()
    {
      _game.LoadEntities(Map.Piece("A", 0, 0, true), Map.Piece("B", 1, 0, false));
      VisualElement hint = _game.ToolPanel.Q<VisualElement>("ClusterElementPanel");
      // Beside at (0, 1) touches A; alone at (9, 9) touches nothing. Both are only initialized,
      // not loaded as entities, as previews would be.
      GameObject beside = Map.Piece("Preview", 0, 1, false), alone = Map.Piece("Preview", 9, 9, false);
      _game.InitializeEntity(beside);
      _game.InitializeEntity(alone);

      // The highlight here is expected to include B even though B is unfinished.
      _game.PreviewSelect(beside);
      Assert.Equal(("AB", DisplayStyle.Flex), (Highlighted(), hint.style.display));
      _game.PreviewUnselect(beside);
      Assert.Equal(("", DisplayStyle.None), (Highlighted(), hint.style.display));
      _game.PreviewSelect(alone);
      Assert.Equal(("", DisplayStyle.None), (Highlighted(), hint.style.display));
    }

    [Fact]
    public void ConnectorsShowForHorizontalTransputsOnShaftsOrGeneratorsAndHideOnDisconnect()
    {
      GameObject a = Map.Piece("A", 0, 0, true);
      _game.LoadEntities(a);
      // Each horizontal transput is expected to have one connector child on the finished model, in
      // the same order; the asserts below assume four of them.
      Transput[] transputs = a.GetComponent<MechanicalNode>().Transputs.Where(transput => transput.Direction3D.IsHorizontal()).ToArray();
      Transform[] connectors = a.GetComponent<BuildingModel>().FinishedModel.transform.Children.ToArray();
      Assert.Equal(transputs.Length, connectors.Length);

      // A connection to a shaft or a generator shows its connector, one to a plain node does not,
      // and the fourth transput stays unconnected and hidden.
      transputs[0].Connect(Map.Node(shaft: true));
      transputs[1].Connect(Map.Node(generator: true));
      transputs[2].Connect(Map.Node());
      Assert.Equal(new[] { true, true, false, false }, connectors.Select(connector => connector.gameObject.activeSelf));
      // Disconnecting hides the first connector again and leaves the others as they were.
      transputs[0].Disconnect();
      Assert.Equal(new[] { false, true, false, false }, connectors.Select(connector => connector.gameObject.activeSelf));
    }

    private static ClusterElement Element(GameObject piece) => piece.GetComponent<ClusterElement>();

    /// <summary>
    /// Sorts and joins the highlighted objects' names, so the result does not depend on dictionary
    /// order and "" means nothing is highlighted.
    /// </summary>
    private string Highlighted() => string.Concat(_game.Get<Highlighter>().SecondaryHighlights.Keys.Select(element => element.gameObject.name).Order());
  }
}
