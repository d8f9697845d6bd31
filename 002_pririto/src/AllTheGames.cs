/// <summary>
/// The game apps GameAppBootstrapper can start; each name is the folder and prefab suffix of
/// its GameApp under Resources/game.
/// </summary>
public enum AllTheGames
{
	Bingo,
	BibleSlots,
	FairyTale,
	Shakespeare,
	SlotsHeaven,
	DragonTale
}
