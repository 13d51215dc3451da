/*
 * Picks hiding spots next to the static rectangles held by Hitbox. Reset builds one row of eight
 * slot flags per registered rectangle, so it has to run after the mesh is complete and before
 * Find. Find takes the rectangle whose center is nearest pos and builds eight candidate spots
 * around its corners. It returns the free one farthest from the point being hidden from and marks
 * that spot taken, so later calls spread out.
 */
using Microsoft.Xna.Framework;

namespace Belvinix
{
	static class Cover
	{
		/// <summary>
		/// One row per StaticMesh index, with eight flags per row matching the candidate indexes in
		/// Find.
		/// </summary>
		static bool[][] occupied;

		//Resets the occupied cover locations.
		public static void Reset()
		{
			occupied = new bool[Hitbox.StaticMesh.Length][];
			for (int i = 0; i < occupied.Length; i++)
				occupied[i] = new bool[8];
		}

		//Selects a spot on cover from a target location.
		public static Vector2 Find(Vector2 from, Vector2 pos, Vector2 size)
		{
			float[] distances = new float[Hitbox.StaticMesh.Length];
			Vector2[] posNew = new Vector2[8];

			//Generates the distance between a potential cover object and the position the player is in.
			distances[0] = GraphicsSettings.ResolutionWidth * 2;
			int nearest = 0;
			int retVal = 0;
			float greatest = 0;
			for (int i = 0; i < Hitbox.StaticMesh.Length; i++)
			{
				// Needs at least one registered rectangle; on ties the lower index is kept.
				distances[i] = Vector2.Distance(pos, Hitbox.StaticMesh[i].Center.ToVector2());
				if (distances[i] < distances[nearest])
					nearest = i;
			}

			//Decides the best fit location from the nearest cover object.
			posNew[0] = new Vector2(Hitbox.StaticMesh[nearest].X - size.X / 2, Hitbox.StaticMesh[nearest].Y + size.Y / 2);
			// Like posNew[0], each corner gets a pair of centers half of size outside one side:
			// for a rectangle at (100,50) and size 10x10 the top-left pair is (95,55) and
			// (105,45).
			posNew[1] = new Vector2(Hitbox.StaticMesh[nearest].X + size.X / 2, Hitbox.StaticMesh[nearest].Y - size.Y / 2);
			posNew[2] = new Vector2(Hitbox.StaticMesh[nearest].X + Hitbox.StaticMesh[nearest].Width - size.X / 2, Hitbox.StaticMesh[nearest].Y - size.Y / 2);
			posNew[3] = new Vector2(Hitbox.StaticMesh[nearest].X + Hitbox.StaticMesh[nearest].Width + size.X / 2, Hitbox.StaticMesh[nearest].Y + size.Y / 2);
			posNew[4] = new Vector2(Hitbox.StaticMesh[nearest].X - size.X / 2, Hitbox.StaticMesh[nearest].Y + Hitbox.StaticMesh[nearest].Height - size.Y / 2);
			posNew[5] = new Vector2(Hitbox.StaticMesh[nearest].X + size.X / 2, Hitbox.StaticMesh[nearest].Y + Hitbox.StaticMesh[nearest].Height + size.Y / 2);
			posNew[6] = new Vector2(Hitbox.StaticMesh[nearest].X + Hitbox.StaticMesh[nearest].Width - size.X / 2, Hitbox.StaticMesh[nearest].Y + Hitbox.StaticMesh[nearest].Height + size.Y / 2);
			posNew[7] = new Vector2(Hitbox.StaticMesh[nearest].X + Hitbox.StaticMesh[nearest].Width + size.X / 2, Hitbox.StaticMesh[nearest].Y + Hitbox.StaticMesh[nearest].Height - size.Y / 2);

			for (int i = 0; i < 8; i++)
			{
				float posDistance = Vector2.Distance(from, posNew[i]);
				// greatest and retVal both start at 0, so if every slot is taken the result falls
				// back to slot 0.
				if (posDistance > greatest && !occupied[nearest][i])
				{
					greatest = posDistance;
					retVal = i;
				}
			}

			// Turns the chosen center into a top-left position: (95,55) becomes (90,50).
			posNew[retVal] -= size / 2;
			occupied[nearest][retVal] = true;
			return posNew[retVal];
		}
	}
}
