/// <summary>
/// UI layers of UIMgr, from the bottom up.
/// </summary>
public enum E_Layer
{
    bot,
    mid,
    top,
    system
}
