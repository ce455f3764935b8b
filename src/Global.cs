// The round's state, shared by the game's scripts and kept across scene loads.
public static class Global
{
	/// <summary>The password the saved preferences are kept under.</summary>
	public const string PASSWORD = "c0mm4nd0-pr3f5";

	public static bool isGameStarted, isPause, isGameOver, isSuccess, genObjs;
	public static int score, gold, totalKill, headShots, targetKill, targetHeadShots;
	public static float objGenerateTime, playerHealth = 100, playerHealthReduceRatio;
}
