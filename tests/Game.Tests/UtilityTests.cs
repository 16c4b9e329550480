/*
 * Checks two layout steps in MainGame: merging the ground tiles into one mesh under Decoration,
 * and moving the HUD on a 480-wide screen.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void GroundTilesCombineIntoOneMeshOfTheParent()
        {
            Play.Start("MainGame");
            GameObject deco = GameObject.Find("Decoration");
            Mesh mesh = deco.GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(8, mesh.vertices.Length);
            Assert.Contains(new Vector3(-10, 0, -6), mesh.vertices);
            Assert.Contains(new Vector3(10, 0, 6), mesh.vertices);
            // Two quads of four vertices each; both use the same pattern, the second offset by 4.
            Assert.Equal(new[] { 0, 2, 1, 0, 3, 2, 4, 6, 5, 4, 7, 6 }, mesh.triangles);
            // Only the merged mesh is drawn: the parent renderer is on and each tile's is off.
            Assert.True(deco.renderer.enabled && !GameObject.Find("Tile0").renderer.enabled);
        }

        [Fact]
        public void A480WideScreenMovesTheHudQuads()
        {
            Screen.width = 480;
            try { Play.Start("MainGame"); }
            finally { Screen.width = 854; }
            Assert.Equal(new Vector2(820, 440 - 50), Host.Commands.Find("Run").Location);
            Assert.Equal(new Vector2(600, 20 + 45), Host.Commands.Find("Bomb").Location);
        }
    }
}
