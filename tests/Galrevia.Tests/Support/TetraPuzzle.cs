using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>The puzzle of planet 195 (its games and the Tetralot): the dealt pieces put on the board by drags.</summary>
	public static class TetraPuzzle
	{
		/// <summary>Cells (grid ids from a piece's first) each shape covers, in ascending order, as the pieces' placement check
		/// reads them (the scene's table, SceneBuilder.TetraShapes).</summary>
		public static readonly Dictionary<char, int[]> Shapes = Galrevia.Player.SceneBuilder.TetraShapes.Split(' ')
			.ToDictionary(shape => shape[0], shape => shape.Substring(1).Select(id => id - '0').ToArray());

		/// <summary>The cells the piece covers with its first on the given one.</summary>
		public static int[] Cells(GameObject piece, int first)
		{
			return Shapes[piece.GetComponent<TetraPuzzlePiecesScript>().currentPuzzleType.ToString()[0]].Select(offset => first + offset).ToArray();
		}

		/// <summary>A piece whose cells lie neither in one row nor in one column.</summary>
		public static bool Bent(GameObject piece)
		{
			int[] cells = Cells(piece, 0);
			return !(cells.All(c => c < 4) || cells.All(c => c % 4 == 0));
		}

		/// <summary>
		/// Finds where the dealt pieces fit the two numbers of the sum on the grid's first eight cells (digit for digit), then
		/// drags each there (the board's cells meeting it where it overlaps them), one first over the filled answer row, which
		/// does not place it. Gives the pieces placed.
		/// </summary>
		public static List<GameObject> FitPieces(GameObject[] grid, List<GameObject> dealt, int[] digits)
		{
			List<TetraPuzzlePiecesScript> pieces = dealt.Select(p => p.GetComponent<TetraPuzzlePiecesScript>()).ToList();
			int?[] placed = new int?[pieces.Count];
			bool[] used = new bool[13];
			bool Fit(int cell)
			{
				for (; cell <= 8 && used[cell]; cell++) { }
				if (cell > 8)
					return true;
				for (int i = 0; i < pieces.Count; i++)
				{
					int[] cells = Cells(pieces[i].gameObject, cell);
					if (placed[i] != null || cells.Any(c => c > 8 || used[c]) || cells.Where((c, k) => digits[c - 1] != pieces[i].puzzleValueList[k]).Any())
						continue;
					placed[i] = cell;
					foreach (int c in cells)
						used[c] = true;
					if (Fit(cell))
						return true;
					placed[i] = null;
					foreach (int c in cells)
						used[c] = false;
				}
				return false;
			}
			Assert.True(Fit(1), "the pieces fit no way");
			int[] moved = Enumerable.Range(0, pieces.Count).Where(i => placed[i] != null).ToArray();
			// Let go over the filled answer row first: it is not placed.
			GameObject first = GameScene.Reachable(moved.Select(i => pieces[i].gameObject));
			GameScene.DragThrough(first, grid[8], 1f, GameScene.OffCentre, grid);
			Assert.True(first.activeSelf);
			GameScene.DragEach(moved.Select(i => (pieces[i].gameObject, grid[placed[i].Value - 1])), GameScene.OffCentre, grid);
			foreach (int i in moved)
			{
				Assert.Equal(pieces[i].gameObject, grid[Cells(pieces[i].gameObject, placed[i].Value).Last() - 1].GetComponent<TetraPuzzleGridScript>().collidedObject);
				Assert.False(pieces[i].gameObject.activeSelf, pieces[i].name + " is not placed");
			}
			return moved.Select(i => pieces[i].gameObject).ToList();
		}

		/// <summary>
		/// Drags the first dealt piece of two cells onto the board's first cell, where it fits: it is placed, its digits on the
		/// cells it covers (a board left unfinished). Gives it.
		/// </summary>
		public static GameObject PlacePair(GameObject[] grid, List<GameObject> dealt)
		{
			GameObject[] pairs = dealt.Where(p => p.GetComponent<TetraPuzzlePiecesScript>().pieceActiveNumber == 2).Take(1).ToArray();
			Assert.Single(pairs);
			GameObject pair = GameScene.Reachable(pairs);
			int[] values = pair.GetComponent<TetraPuzzlePiecesScript>().puzzleValueList.Take(2).ToArray();
			GameScene.DragThrough(pair, grid[0], 1f, GameScene.OffCentre, grid);
			Assert.False(pair.activeSelf);
			Assert.Equal(values, Cells(pair, 0).Select(c => grid[c].GetComponent<TetraPuzzleGridScript>().gridValue));
			return pair;
		}
	}
}
