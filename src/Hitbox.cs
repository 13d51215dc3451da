/*
 * Holds the static collision rectangles and answers whether a point, a padded point or a straight
 * line hits them. RegisterStatic keeps staticMesh sorted by X ascending and keeps edges parallel
 * to it, with four LineGen equations per rectangle, so index i in both arrays means the same
 * rectangle. Point relies on that order to stop early, and Line tests every stored edge against
 * the line through two points.
 */
using Microsoft.Xna.Framework;

namespace Belvinix
{
	static class Hitbox
	{
		static Rectangle[] staticMesh = new Rectangle[0];
		/// <summary>
		/// edges[i][e] holds the {A, B, C, m} result of LineGen for edge e of staticMesh[i]: 0 top,
		/// 1 left, 2 right, 3 bottom.
		/// </summary>
		static float[][][] edges = new float[0][][];
		public static Rectangle[] StaticMesh
		{
			get { return staticMesh; }
		}

		//Clears out the static mesh.
		public static void ClearStatic()
		{
			staticMesh = new Rectangle[0];
			edges = new float[0][][];
		}

		//Adds in a static mesh to the check arrays.
		public static void RegisterStatic(Rectangle box)
		{
			if (staticMesh.Length == 0)
			{
				staticMesh = new Rectangle[1];
				staticMesh[0] = box;
				edges = new float[1][][];
				edges[0] = new float[4][];
				edges[0][0] = LineGen(new Vector2(staticMesh[0].X, staticMesh[0].Y), new Vector2(staticMesh[0].X + staticMesh[0].Width, staticMesh[0].Y));
				edges[0][1] = LineGen(new Vector2(staticMesh[0].X, staticMesh[0].Y), new Vector2(staticMesh[0].X, staticMesh[0].Y + staticMesh[0].Height));
				edges[0][2] = LineGen(new Vector2(staticMesh[0].X + staticMesh[0].Width, staticMesh[0].Y), new Vector2(staticMesh[0].X + staticMesh[0].Width, staticMesh[0].Y + staticMesh[0].Height));
				edges[0][3] = LineGen(new Vector2(staticMesh[0].X, staticMesh[0].Y + staticMesh[0].Height), new Vector2(staticMesh[0].X + staticMesh[0].Width, staticMesh[0].Y + staticMesh[0].Height));
			}
			else
			{
				int i = 0;
				// Inserts after every rectangle with a smaller X, so a box with an equal X goes
				// before existing ones: X values 10, 40 plus a new 40 give 10, new 40, old 40.
				while (i < staticMesh.Length && staticMesh[i].X < box.X)
					i++;
				Rectangle[] old = staticMesh;
				staticMesh = new Rectangle[staticMesh.Length + 1];
				for (int j = 0; j < i; j++)
					staticMesh[j] = old[j];

				staticMesh[i] = box;

				for (int j = i; j < old.Length; j++)
					staticMesh[j + 1] = old[j];

				// The edges array is grown and shifted at the same index so it stays aligned with
				// staticMesh.
				float[][][] oldEdges = edges;
				edges = new float[edges.Length + 1][][];
				for (int j = 0; j < i; j++)
					edges[j] = oldEdges[j];
				edges[i] = new float[4][];
				edges[i][0] = LineGen(new Vector2(staticMesh[i].X, staticMesh[i].Y), new Vector2(staticMesh[i].X + staticMesh[i].Width, staticMesh[i].Y));
				edges[i][1] = LineGen(new Vector2(staticMesh[i].X, staticMesh[i].Y), new Vector2(staticMesh[i].X, staticMesh[i].Y + staticMesh[i].Height));
				edges[i][2] = LineGen(new Vector2(staticMesh[i].X + staticMesh[i].Width, staticMesh[i].Y), new Vector2(staticMesh[i].X + staticMesh[i].Width, staticMesh[i].Y + staticMesh[i].Height));
				edges[i][3] = LineGen(new Vector2(staticMesh[i].X, staticMesh[i].Y + staticMesh[i].Height), new Vector2(staticMesh[i].X + staticMesh[i].Width, staticMesh[i].Y + staticMesh[i].Height));
				for (int j = i; j < oldEdges.Length; j++)
					edges[j + 1] = oldEdges[j];
			}
		}

		//Returns if a single point is occupied by a static mesh object.
		public static bool Point(Vector2 pos)
		{
			for (int i = 0; i < staticMesh.Length; i++)
			{
				// Since rectangles are sorted by X, once one starts right of pos none after it can
				// contain it, so the loop breaks; points on an edge count as inside.
				if (staticMesh[i].X <= pos.X)
				{
					if (staticMesh[i].X + staticMesh[i].Width >= pos.X)
					{
						if (staticMesh[i].Y <= pos.Y && staticMesh[i].Y + staticMesh[i].Height >= pos.Y)
						{
							return true;
						}
					}
				}
				else
					break;
			}
			return false;
		}

		//Returns if the point lies inside an object, and returns the direction to push it back out if it does.
		public static Vector2 Point(Vector2 pos, float radius)
		{
			// Same test with each rectangle grown by radius on every side, using strict bounds and
			// no early break.
			for (int i = 0; i < staticMesh.Length; i++)
			{
				if (staticMesh[i].X - radius < pos.X)
				{
					if (staticMesh[i].X + staticMesh[i].Width + radius > pos.X)
					{
						if (staticMesh[i].Y - radius < pos.Y && staticMesh[i].Y + staticMesh[i].Height + radius > pos.Y)
						{
							// The push vector runs from the middle of the rectangle's bottom edge
							// to pos: box (0,0,20,10), pos (5,12) and radius 4 give (-5,2).
							return pos - new Vector2(staticMesh[i].X + staticMesh[i].Width / 2, staticMesh[i].Y + staticMesh[i].Height);
						}
					}
				}
			}
			return Vector2.Zero;
		}
		public static bool Line (Vector2 pos, Vector2 pos2)
		{
			// The line through pos and pos2, in the same A x + B y = C form that LineGen produces.
			float A1 = pos2.Y - pos.Y;
			float B1 = pos.X - pos2.X;
			float C1 = A1 * pos.X + B1 * pos.Y;
			for (int i = 0; i < staticMesh.Length; i++)
			{
				for (int e = 0; e < 4; e++)
				{
					// Cramer's rule on the two line equations; det is zero when they are parallel,
					// which leaves x and y at -1000.
					float det = A1 * edges[i][e][1] - edges[i][e][0] * B1;
					float x = -1000;
					float y = -1000;
					if (det != 0)
					{

						x = (edges[i][e][1] * C1 - B1 * edges[i][e][2]) / det;
						y = (A1 * edges[i][e][2] - edges[i][e][0] * C1) / det;
					}

					if (i == 50)
					{
						FastDebug.Write(e);
						FastDebug.Write(staticMesh[i].X);
						FastDebug.Write((int)x);
						FastDebug.Write(staticMesh[i].X + staticMesh[i].Width);
						FastDebug.Write(staticMesh[i].Y);
						FastDebug.Write((int)y);
						FastDebug.Write(staticMesh[i].Y + staticMesh[i].Height);
						FastDebug.Write(edges[i][e][3]);
					}

					// m 0 marks a mostly vertical edge: a hit needs the truncated x to equal the
					// box's left or right side and y to lie within its height.
					if (edges[i][e][3] == 0)
					{
						if (staticMesh[i].X == (int)x || staticMesh[i].X + staticMesh[i].Width == (int)x)
						{
							if (staticMesh[i].Y <= y && staticMesh[i].Y + staticMesh[i].Height >= y)
								return true;
						}
					}
					// m 1 marks a mostly horizontal edge and is tested the same way with x and y
					// swapped.
					if (edges[i][e][3] == 1)
					{
						if (staticMesh[i].Y == (int)y || staticMesh[i].Y + staticMesh[i].Height == (int)y)
						{
							if (staticMesh[i].X <= x && staticMesh[i].X + staticMesh[i].Width >= x)
								return true;
						}
					}
				}
			}
			return false;
		}

		//Generates line function.
		static float[] LineGen(Vector2 pos, Vector2 pos2)
		{
			// Returns {A, B, C, m} for A x + B y = C. Example: edge (0,0)-(10,0) gives A 0, B -10,
			// C 0, and m 1 because it runs more across than down.
			float A1 = pos2.Y - pos.Y;
			float B1 = pos.X - pos2.X;
			float C1 = A1 * pos.X + B1 * pos.Y;
			float m = 0;
			// When |A| equals |B| the edge keeps m 0.
			if (System.Math.Abs(A1) < System.Math.Abs(B1))
				m = 1;
			return new float[] { A1, B1, C1, m};
		}
	}
}
