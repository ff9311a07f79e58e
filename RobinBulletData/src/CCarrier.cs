/// <summary>
/// Keeps one lazily created shared object that carries play data: the current play state with its
/// previous value, a Result record for scores and gold, and round start values written in one call
/// by setLoadInfo. SetState is the only way to change state, and it keeps the value it replaces.
/// </summary>
public class CCarrier
{
    private static CCarrier _instance;
    public CCarrier()
    {
        // Both state fields start at START, so the first SetState call returns START.
        state = STATE.START;
        prevstate = STATE.START;
        isLevelUp = false;
        playResult = new Result();
    }
    public static CCarrier Instance
    {
        get
        {
            // The object is built on the first read of Instance; since the constructor is public,
            // objects made with new do not share this instance.
            return _instance ?? (_instance = new CCarrier());
        }
    }

    private STATE prevstate;
    private STATE state;
    public bool isLevelUp;
    public bool isBestScore;

    public int specialMatchType;
    public int specialMatchIdx;

    public int retGold;
    public int retJewel;

    public enum STATE
    {
        START = 0,
        DEFAULT,
        INGAME_TUTORIAL,
        INGAME_SINGLE_PLAY,
        INGAME_MULTI_PLAY,
        INGAME_SPECIAL_MATCH,
        UI_RESULT_SINGLE_PLAY,
        UI_RESULT_MULTI_PLAY_WIN,
        UI_RESULT_MULTI_PLAY_LOSE,
        UI_RESULT_SPECIAL_MATCH,
        UI_EXIT_SINGLE_PLAY,
        UI_EXIT_MULTI_PLAY,
        UI_EXIT_SPECIAL_MATCH,
        UI_EXIT_TUTORIAL,
        MAX_STATE
    };

    public STATE SetState(STATE newstate)
    {
        // The old state is saved before it is overwritten and then returned; setting the same
        // state twice makes both fields equal.
        prevstate = state;
        state = newstate;

        return prevstate;
    }

    public STATE State()
    {
        return state;
    }

    public uint firstRoundMBossHP;

    public uint obtainGold;

    public byte bombCnt;
    public int continueCount;

    public ushort hpgauge;
    public ushort mapIdx;
    public byte playerPos;
    public byte mapDifficulty;
    public byte mapFlip;
    public byte[] itemInfo;
    public ushort rewardItem;


    public class Result
    {
        public uint score;
        public uint otherScore;

        public uint highScore;

        public uint obtainGold;

        public uint levelBonus;
        public uint otherGold;

        public uint round;

        public int eventGold;
        public int eventExp;
    };

    public Result playResult;

    public void setLoadInfo(byte bombCnt, ushort hpgauge, ushort mapIdx, byte playerPos, byte mapDifficulty, byte mapFlip, uint mbossHP, byte[] itemInfo)
    {
        this.firstRoundMBossHP = mbossHP;

        this.bombCnt = bombCnt;
        this.hpgauge = hpgauge;
        this.mapIdx = mapIdx;
        this.playerPos = playerPos;
        this.mapDifficulty = mapDifficulty;
        this.mapFlip = mapFlip;
        // The array reference is stored as given, so later changes the caller makes to that array
        // show up here.
        this.itemInfo = itemInfo;
    }
}
