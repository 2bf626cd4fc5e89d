/*
 * Serializable progress data holding a per-level list of entries with cents, unlock and withdrawal
 * status flags and a display string.
 */
using System.Collections.Generic;

[System.Serializable]
public class GodCashModel
{
    public List<GodCashItemModel> caishenList;
    public double caishenProcess;
    public int caishenLevel;// 当前财神等级
    public int maxLevel;// 最大财神等级
}

[System.Serializable]
public class GodCashItemModel
{
    public int level;
    public int cents; // 预估现金
    public int status; // 是否解锁
    public int wdStatus; // 是否提现
    public string cashStr;
}
