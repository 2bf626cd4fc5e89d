/// <summary>
/// Names of the Messenger events; callers broadcast and listen with ToString().
/// </summary>
public enum MessageEventDef
{
    GameReport,
    RedPacketToast,
    PassLevelReload,
    HomeInfo,
    PlayedRewardAndFull,
    GuideReload,
    GuideFinished,
    TimeRed,
    GodCashList,
    RedPacket,
    DailyTaskList
}
