/// <summary>
/// Four promotion kinds; VideoPromoteManager sets offer text for every kind except MakeMoney.
/// </summary>
public enum TypePromoteVideo { DoubleBet, DoubleWin, DecreaseLose,MakeMoney };
