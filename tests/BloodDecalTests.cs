/*
 * Checks the deparent component on a blood decal: it has no parent for its first 0.2 s, by 0.4 s
 * it sits under the object tagged terrain at height 0 with its rotation cleared, and by 5.1 s it
 * is destroyed while the terrain remains.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BloodDecalTests : GameTest
	{
		[Fact]
		public void DecalMovesOntoTheTerrainAfterAThirdOfASecondAndIsGoneAfterFive()
		{
			GameObject terrain = null, decal = null;
			Engine.Build(() =>
			{
				terrain = new GameObject("Terrain") { tag = "terrain" };
				decal = new GameObject("blood");
				decal.transform.position = new Vector3(2f, 1.5f, 3f);
				decal.transform.rotation = Quaternion.Euler(30f, 40f, 0f);
				decal.AddComponent<deparent>();
			});
			Engine.Run(0.2f);
			Assert.Null(decal.transform.parent);
			Engine.Run(0.2f);
			Assert.Same(terrain.transform, decal.transform.parent);
			Assert.Equal(new Vector3(2f, 0f, 3f), decal.transform.position);
			Assert.Equal(Quaternion.identity, decal.transform.rotation);
			Engine.Run(4.7f);
			Assert.True(decal == null);
			Assert.True(terrain != null);
			NoScriptErrors();
		}
	}
}
