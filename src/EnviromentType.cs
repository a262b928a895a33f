/// <summary>
/// Môi trường chơi: bàn có người chơi thật, hoặc chỉ có AI.
/// </summary>
public enum EnviromentType { RealPlay, TestAI }
