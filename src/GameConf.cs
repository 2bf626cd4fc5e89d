/*
 * Holds editor-assigned references to the game's prefabs and audio clips as one ScriptableObject
 * asset that other code can read. Every field is a plain public reference, so any slot left
 * unassigned in the Inspector stays null.
 */
using UnityEngine;

/// <summary>
/// Adds an entry to Unity's Create menu so this asset can be made from the editor, with GameConf as
/// its default file name.
/// </summary>
[CreateAssetMenu(fileName = "GameConf", menuName = "GameConf Menu")]
public class GameConf : ScriptableObject {
    [Tooltip("预制体(小块)")]
    public GameObject CubeItem;
    [Tooltip("预制体(消除特效)")]
    public GameObject Clean;
    [Tooltip("预制体(爆炸特效)")]
    public GameObject Bomb;
    [Tooltip("预制体(水平闪电)")]
    public GameObject LightingH;
    [Tooltip("预制体(竖直闪电)")]
    public GameObject LightingV;

    [Tooltip("游戏音乐Clip")]
    public AudioClip fightBgClip;
    [Tooltip("UI音乐Clip")]
    public AudioClip clickClip;
    [Tooltip("爆炸音乐Clip")]
    public AudioClip bombClip;
    [Tooltip("闪电音乐Clip")]
    public AudioClip lightingClip;
    [Tooltip("重置音乐Clip")]
    public AudioClip waveClip;
    [Tooltip("清理音乐Clip")]
    public AudioClip[] cleanClips;
    [Tooltip("红包群Clip")]
    public AudioClip redGroupCLip;
    [Tooltip("话费Clip")]
    public AudioClip phoneMoneyClip;
    [Tooltip("财神Clip")]
    public AudioClip godMoneyClip;
    [Tooltip("过关Clip")]
    public AudioClip passLevelClip;
    [Tooltip("邀请Clip")]
    public AudioClip inviteClip;
    [Tooltip("领外卖劵Clip")]
    public AudioClip wmCoponClip;
    [Tooltip("关闭弹框Clip")]
    public AudioClip closeClip;
    [Tooltip("惊喜红包和消除红包Clip")]
    public AudioClip redToastClip;
    [Tooltip("每关刚开始Clip")]
    public AudioClip levelBeginClip;
    [Tooltip("过关弹窗1Clip")]
    public AudioClip passToastOneClip;
    [Tooltip("过关弹窗2Clip")]
    public AudioClip passToastTwoClip;
    [Tooltip("顾客打对钩Clip")]
    public AudioClip customerHappyClip;
    [Tooltip("飞红包Clip")]
    public AudioClip flyRedClip;
}
