// Stand-in for the tic-tac-toe AI of the Playblazer demo (not available here): a plain 3x3 board and a simple strategy.
namespace TicTacToe
{
	/// <summary>
	/// Cells are 1..9 row-major; player 1 is the user, -1 the computer. isGameOver: 0 running, 1 or -1
	/// the player with three in a line, 2 a full board without a line.
	/// </summary>
	public class AI
	{
		static readonly int[][] lines = {
			new[] {0, 1, 2}, new[] {3, 4, 5}, new[] {6, 7, 8},
			new[] {0, 3, 6}, new[] {1, 4, 7}, new[] {2, 5, 8},
			new[] {0, 4, 8}, new[] {2, 4, 6},
		};
		static readonly int[] corners = {0, 2, 6, 8};
		readonly int[] board = new int[9];

		public int isGameOver()
		{
			foreach (var l in lines) {
				int sum = board[l[0]] + board[l[1]] + board[l[2]];
				if (sum == 3) return 1;
				if (sum == -3) return -1;
			}
			foreach (var v in board) if (v == 0) return 0;
			return 2;
		}

		/// <summary>Places player's mark on cell 1..9; false if the cell is out of range or taken, the player is not 1 or -1, or the game is over.</summary>
		public bool Move(int cell, int player)
		{
			if (cell < 1 || cell > 9 || (player != 1 && player != -1) || board[cell - 1] != 0 || isGameOver() != 0) return false;
			board[cell - 1] = player;
			return true;
		}

		/// <summary>
		/// A cell 1..9 for player, 0 when the game is over. Mode 0 picks any free cell at random; otherwise:
		/// complete own line, block the other's line, centre, a corner, the first free cell.
		/// </summary>
		public int GenerateMove(int player, int mode)
		{
			if (isGameOver() != 0) return 0;
			if (mode == 0) {
				int free = 0;
				foreach (var v in board) if (v == 0) free++;
				int pick = UnityEngine.Random.Range(0, free);
				for (int i = 0; i < 9; i++) if (board[i] == 0 && pick-- == 0) return i + 1;
			}
			int c = LineFinisher(player);
			if (c < 0) c = LineFinisher(-player);
			if (c < 0 && board[4] == 0) c = 4;
			if (c < 0) foreach (var k in corners) if (board[k] == 0) { c = k; break; }
			if (c < 0) c = System.Array.IndexOf(board, 0);
			return c + 1;
		}

		/// <summary>The free cell of a line where who already has two, or -1.</summary>
		int LineFinisher(int who)
		{
			foreach (var l in lines) {
				int mine = 0, empty = -1;
				foreach (var i in l) { if (board[i] == who) mine++; else if (board[i] == 0) empty = i; }
				if (mine == 2 && empty >= 0) return empty;
			}
			return -1;
		}
	}
}
