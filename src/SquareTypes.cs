/// <summary>
/// Types of a square of the mini-game's board.
/// </summary>
public enum SquareTypes {
}
