/// <summary>
/// Counts traps of one type at one upgrade level; the level defaults to 0 and cannot change after
/// construction, while Count, Oil and Parts stay writable.
/// </summary>
public class TrapInfo
{
    public Enums.TRAPS TrapType { get; private set; }
    public int UpgradeLevel { get; private set; }
    public int Count { get; set; }

    public int Oil;
    public int Parts;

    public TrapInfo(Enums.TRAPS trapType, int count)
    {
        TrapType = trapType;
        Count = count;
        UpgradeLevel = 0;
    }
    public TrapInfo(Enums.TRAPS trapType, int count, int upgradeLevel) : this(trapType, count)
    {
        UpgradeLevel = upgradeLevel;
    }
}
