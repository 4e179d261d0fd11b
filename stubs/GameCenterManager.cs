// Stand-in for Game Center: it sends nothing, and writes a line of what it was asked.
using System;

public static class GameCenterManager
{
	public static void ReportHighscore(int score, int leaderboard) => Console.WriteLine("[game center] score " + score + " to leaderboard " + leaderboard);
}
