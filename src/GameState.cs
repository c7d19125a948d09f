/// <summary>
/// States the game moves between, and the furniture the player stands beside.
/// </summary>
public enum GameState
{
	Idle,
	Conversing,
	Online,
	Sitting,
	Sleeping
}

public enum InteractionType
{
	None,
	Laptop,
	Sofa,
	Bed
}
