/*
 * Checks the box and cover rules directly on the statics, with no game running.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Belvinix.Tests
{
	public class RulesTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test starts from these two boxes and
		/// a fresh Cover, with the right box registered first.
		/// </summary>
		public RulesTests()
		{
			Hitbox.ClearStatic();
			Hitbox.RegisterStatic(new Rectangle(300, 100, 50, 100));
			Hitbox.RegisterStatic(new Rectangle(100, 100, 50, 100));
			Cover.Reset();
		}

		[Fact]
		public void APointInsideABoxIsFoundWhateverOrderTheBoxesCameIn()
		{
			// StaticMesh lists the boxes left to right even though the right one came first.
			Assert.Equal(new[] { 100, 300 }, Hitbox.StaticMesh.Select(box => box.X));
			Assert.True(Hitbox.Point(new Vector2(120, 150)));
			Assert.True(Hitbox.Point(new Vector2(320, 150)));
			Assert.False(Hitbox.Point(new Vector2(200, 150)));
		}

		[Fact]
		public void ARadiusKeepsAPointOffABoxAndTellsWhichSideItIsOn()
		{
			// At radius 10, 95 reaches the box starting at 100 and gives a negative X, 155 reaches
			// past its right edge at 150 and gives a positive X, and 85 clears it.
			Assert.True(Hitbox.Point(new Vector2(95, 150), 10).X < 0);
			Assert.True(Hitbox.Point(new Vector2(155, 150), 10).X > 0);
			Assert.Equal(Vector2.Zero, Hitbox.Point(new Vector2(85, 150), 10));
		}

		[Fact]
		public void ALineIsBlockedByABoxCrossedThroughItsSidesOrThroughItsTopAndBottom()
		{
			Assert.True(Hitbox.Line(new Vector2(0, 150), new Vector2(200, 150)));
			Assert.True(Hitbox.Line(new Vector2(120, 0), new Vector2(130, 300)));
			Assert.False(Hitbox.Line(new Vector2(0, 50), new Vector2(400, 50)));
		}

		[Fact]
		public void CoverHandsOutEachSpotBehindTheNearestBoxOnceUntilReset()
		{
			Vector2 player = new Vector2(0, 150), goal = new Vector2(330, 150), size = new Vector2(20, 20);
			Vector2 first = Cover.Find(player, goal, size);
			// Both spots lie on the right edge at 350, away from the player: first the top at 100,
			// then the bottom less the 20 height, 180.
			Assert.Equal(new Vector2(350, 100), first);
			Assert.Equal(new Vector2(350, 180), Cover.Find(player, goal, size));
			Cover.Reset();
			Assert.Equal(first, Cover.Find(player, goal, size));
		}
	}
}
