/*
 * Plays tic-tac-toe against TicTacToe.AI with immediate-mode GUI while a coroutine counts seconds.
 * DrawBoard draws a 3x3 grid of buttons. A click disables that cell, and SetSymbol writes X, tells
 * the AI the cell as a number from 1 to 9 in row order, and has computerMove answer with O. Once
 * ai.isGameOver is nonzero the timer stops. On a player win or a draw, the opponent, session and
 * tick count go into ChallengeScene's static fields and the "Challenge" scene loads. session and
 * oppn are static so another scene can set them before this one loads.
 */
using System;
using UnityEngine;
using System.Collections;
using Playblazer;

using Events = Playblazer.Events;
using System.Collections.Generic;

public class CoreGameScene : MonoBehaviour {

	public const string DEFAULT_TIME_FORMAT = "{0:d2}:{1:d2}:{2:d2}";

	private float xPos;
	private float yPos;
	private float yOff = 100;
	private float boxWidth = 300;
	private float boxHeight = 300;
	public GUIStyle headerStyle;
	public GUIStyle timerStyle;
	/// <summary>
	/// Indexed [row][col]; a cell is still playable while its flag is true and its text in texts is
	/// empty.
	/// </summary>
	private bool[][] enabledValues = new bool[][] { 
		new bool[] {true, true, true},
		new bool[] {true, true, true},
		new bool[] {true, true, true},
	};
	private string[][] texts = new string[][] { 
		new string[] { string.Empty , string.Empty , string.Empty },
		new string[] { string.Empty , string.Empty , string.Empty },
		new string[] { string.Empty , string.Empty , string.Empty }, 
	};
	private string[] symbols = new string[] { "X", "O" };

	/// <summary>
	/// SetSymbol returns this value unchanged, so it stays true and the player always places
	/// symbols[0], "X".
	/// </summary>
	private bool turn = true;
	private long ticks;

	public GUISkin gameSkin;
	private bool done = false;
	private TicTacToe.AI ai;

	public static PBSession session;
	public static PBUser oppn;

	private IEnumerator timer_routine;
	private PBUser cur_user;

	// Use this for initialization
	void Start () {
		xPos = (Screen.width - boxWidth) / 2;
		yPos = yOff + (Screen.height - boxHeight) / 2;
		timerStyle = headerStyle;
		if (PBManager.User != null) {
			cur_user = PBManager.User;
		}
		timer_routine = TimerCoroutine();
		StartCoroutine(timer_routine);
	}

	void Awake() {
		ai = new TicTacToe.AI();
	}

	/// <summary>
	/// Adds one tick per second of waiting until done is set or the coroutine is stopped in
	/// SetSymbol.
	/// </summary>
	private IEnumerator TimerCoroutine() {
		while (!done)
		{
			yield return new WaitForSeconds(1f);
			ticks++;
		}
	}

	void OnGUI() {
		GUILayout.BeginArea(new Rect(xPos, 10, Screen.width, 100));
		// For example, ticks 3725 gives seconds 62 and remainder 5, then minutes 1 and seconds 2,
		// shown as "01:02:05".
		long seconds = ticks/60;
		long remainderTics = ticks % 60;
		long minutes = 0;
		if (seconds >= 60)
		{
			minutes = seconds/ 60;
			seconds = seconds % 60;
		}
		
		var formatedTime = string.Format(DEFAULT_TIME_FORMAT, minutes, seconds, remainderTics);

		GUILayout.Label(formatedTime, timerStyle);
		GUILayout.EndArea();

		GUILayout.Space(50.0f);
		GUILayout.BeginArea(new Rect(xPos, yPos, boxWidth, boxHeight));
		DrawBoard();
		GUILayout.EndArea();


	}

	void DrawBoard() {
		GUILayout.BeginVertical();
		for (int i = 0; i < 3; i++) {
			GUILayout.BeginHorizontal();
			for (int j = 0; j < 3; j++) {
				// A disabled cell draws greyed out and its button cannot return true; enabling
				// again afterwards keeps later controls active.
				GUI.enabled = enabledValues[i][j];
				if (GUILayout.Button(texts[i][j], gameSkin.button))
				{
					enabledValues[i][j] = false;
					turn = SetSymbol(i,j,turn);
				}
				GUI.enabled = true;
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
	}

	bool SetSymbol(int row, int col, bool turn)
	{
		int symbolNumber = (turn == true)?0:1; 
		bool won = false;
		
		// Only acts on the cell just disabled by the click and still empty, so a filled cell is
		// never overwritten.
		if (!enabledValues[row][col] && string.IsNullOrEmpty(texts[row][col]))
		{
			texts[row][col] = symbols[symbolNumber];
			int aiResult = ai.isGameOver();
			
			// Converts to the AI's 1 to 9 numbering; row 1, col 2 gives 6.
			int move = (3 * row + col) + 1;
			
			// The computer answers only if the AI accepts the player's move and the game was not
			// already over before it.
			if (ai.Move(move, 1) == true &&
			    aiResult == 0)
			{
				computerMove(-1, -1, symbols[1]);
			}
			
			aiResult = ai.isGameOver();
			// The AI reports -1 for a computer win, 1 for a player win and 2 for a draw; only 1
			// and 2 set won, so after a computer loss the board stays here with the timer stopped.
			if (aiResult != 0)
			{
				// Calculate final result
				String winner = null;
				String winningText = null;
				switch (aiResult) {
				case -1:
					winner = "Computer";
					winningText = "Wins";
					break;
				case 1:
					winner = "You";
					winningText = "Win";
					won = true;
					break;
				case 2:
					winner = "Nobody";
					winningText = "wins - it's a draw";
					won = true;
					break;
				}
				
				var finalResult = winner + " " + winningText;
				
				Debug.Log("Final result: "+finalResult);
				StopCoroutine(timer_routine);

				if (won)
				{
					ChallengeScene.oppn = oppn;
					ChallengeScene.completed = won;
					ChallengeScene.session = session;
					// The score is the tick count, that is, the seconds elapsed.
					ChallengeScene.score = ticks;
					Application.LoadLevel("Challenge");
				}
			}
		}

		return turn;
	}

	/// <summary>
	/// The first loop asks the AI for a cell, up to 50 times, shifting its 1 to 9 answer to 0 to 8.
	/// Its second argument switches from 1 to 0 once the counter falls below 30. The second loop
	/// maps the cell to row and column and retries while that cell is taken. A valid cell is marked
	/// and reported to the AI as move + 1 for player.
	/// </summary>
	private void computerMove(int player, int move, string symbol) {
		int debugCounter = 50;
		while (move == -1 && debugCounter > 0)
		{
			// When the game is already over, move becomes -1 and then -2 after the shift, which
			// ends the loop and returns below.
			move = (ai.isGameOver() == 0) ? ai.GenerateMove(player, (debugCounter < 30)?0:1) : -1;
			move -= 1;
			if (move >= 0)
			{
				break;
			}
			debugCounter--;
		}
		
		// Still couldn't suggest valid move, so leave
		if (move < 0) {
			Debug.Log("computer move is < 0 - returning");
			return;
		}
		
		int col = 0;
		int row = 0;
		bool foundValidMove = false;
		
		debugCounter = 50;
		while (!foundValidMove && debugCounter > 0)
		{
			// For example, move 5 gives row 1, col 2.
			col = move % 3; 
			row = move / 3;
			
			// Testing move >= 0 first keeps -1 from indexing the arrays with column -1.
			if (move >= 0 && enabledValues[row][col]) {
				foundValidMove = true;
				break;	
			}

			// A cell 1..9 as above; no move (0) gives -1, which the check above skips.
			move = ai.GenerateMove(player, (debugCounter < 30)?0:1) - 1;
			--debugCounter;
		}
		
		if (foundValidMove) 
		{
			Debug.Log("computer move -> ("+row+", "+col+")");
			enabledValues[row][col] = false;
			texts[row][col] = symbol;
			ai.Move(move + 1, player);
		} 
		else 
		{
			Debug.LogWarning("Computer move not found");
		}
		
	}
}
