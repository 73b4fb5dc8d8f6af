/*
 * String constants: PlayerPrefs keys for saved levels and language, and the scene names used for
 * loading.
 */
using UnityEngine;

public static class Consts
{
	public static class PlayerPrefs
	{
		public const string LevelsKey = "LevelsKey";
		public const string LanguageKey = "LanguageKey";
	}

	public static class Scenes
	{
		public const string MainScene = "MainScene";
		/// <summary>
		/// The constant is named LevelScene, but its value is "Level".
		/// </summary>
		public const string LevelScene = "Level";
		public const string CustomBattleLevel = "CustomBattle";
	}
}
