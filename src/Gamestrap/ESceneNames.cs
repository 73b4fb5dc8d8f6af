/*
 * Scene identifiers in the Gamestrap namespace: main menu, levels and gameplay, numbered 0 to 2.
 */
namespace Gamestrap
{
	public enum ESceneNames
	{
		MainMenu = 0,
		Levels = 1,
		Gameplay = 2
	}
}
