namespace Assets.Game.Component.Page
{
    /// <summary>
    /// GangRQ actions of the gang page, beside the numbered ones sent elsewhere (1-8, 10, 11, 13,
    /// 16). Get is 12, as MainPage sends it; InspireStrike is 20, the raid query that GameRoot
    /// sends after JoinBossRP. BeatRank and BinRank are GangRQ.Type / GangBossRankRP.Type values:
    /// 2 is the raid state sync, 5 a strike result.
    /// </summary>
    public enum GangR
    {
        BeatRank = 2,
        BinRank = 5,
        Sign0 = 9,
        Get = 12,
        Store0 = 14,
        Store1 = 15,
        Boss = 17,
        BossRank = 18,
        Inspire = 19,
        InspireStrike = 20
    }
}
