/// <summary>
/// 游戏进行中的状态
/// </summary>
public enum PlayingState {
	WAIT,       //等待开始
	FLY,        //行星飞向玩家
	WAVE,       //压力指针摆动，等待打击
	STRIKE,     //打击中
}
