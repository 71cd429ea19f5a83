/// <summary>
/// 游戏状态（GameMgr.mGameState，尚无代码设置）
/// </summary>
public enum GameState {
}
