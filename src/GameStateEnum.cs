/// <summary>
/// Serializable game phases, with Deployment as zero and Battle as one.
/// </summary>
[System.Serializable]
public enum GameStateEnum
{
	Deployment = 0,
	Battle = 1
}
