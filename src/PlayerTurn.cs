/// <summary>
/// Vị trí người chơi; Turn1 là ghế 0, người chơi thật.
/// </summary>
public enum PlayerTurn { Turn1, Turn2, Turn3, Turn4, Turn5, Turn6, Turn7, Turn8 }
