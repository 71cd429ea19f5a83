/*
 * Keeps the save data in one shared instance, created when the class loads and reached through
 * Inst. Every property is a plain get/set value that starts at zero or false, except the two mode
 * best scores, which start at -1.
 */
using UnityEngine;

/// <summary>
/// 存档数据（由 ConfigHelper 读写 Config.xml）
/// </summary>
public class GameData {
	/// <summary>
	/// The constructor is public, so other instances can be created, but only the one behind Inst
	/// is shared.
	/// </summary>
	public GameData(){}
	private static GameData _Inst = new GameData();
	public static GameData Inst{
		get{
			return _Inst;
		}
	}

	public int CoinCount { get; set; }                      //币心数
	public int BestScore { get; set; }                      //无尽模式最高分
	public int LevelBestScore { get; set; } = -1;           //关卡模式最高分，小于0时长关卡锁定
	public int LongLevelBestScore { get; set; } = -1;       //长关卡模式最高分，小于0时无尽模式锁定
	public int OldBestScore { get; set; }                   //结算前的最高分（结算界面判断新纪录）
	public int OldLevelBestScore { get; set; }
	public int OldLongLevelBestScore { get; set; }
	public int GameCount { get; set; }                      //游戏加载后游戏次数
	public int ThisGameCount { get; set; }                  //游戏本次运行次数
	public bool GradeOnClick { get; set; }                  //是否评论应用
	public bool FacebookOnClick { get; set; }               //是否在FACEBOOK上分享过
}
