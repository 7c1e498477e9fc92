/*
 * Declares reply messages, each deriving from Response, that carry the results of requests:
 * rankings, package changes, settings, activity progress, gang actions and gang boss ranking.
 * MsgPack-CLI packs every member by its MessagePackMember number, not by its name. That number
 * decides where a value sits in the packed array, so both ends must agree on it. Several replies
 * share one shape: an int named Succ, sometimes with an int Type, or a resulting Money or
 * GangValue. Nested payloads use the VO types declared alongside in the Message namespace.
 */
using System.Collections.Generic;
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    /// <summary>
    /// Four ranking lists of the same SortVO shape travel in one reply. Only a list's index, 0 to
    /// 3, identifies it in the packed data, so renumbering would swap the rankings for any reader
    /// built on the old numbers.
    /// </summary>
    public class GetSortRP : Response
    {
        [MessagePackMember(0)]
        public List<SortVO> AllSorts { get; set; }

        [MessagePackMember(1)]
        public List<SortVO> WudangSorts { get; set; }

        [MessagePackMember(2)]
        public List<SortVO> TangSorts { get; set; }

        [MessagePackMember(3)]
        public List<SortVO> MingSorts { get; set; }
    }

    public class AddPackageRP : Response
    {
        [MessagePackMember(0)]
        public List<int> Caps { get; set; }

        [MessagePackMember(1)]
        public int Money { get; set; }
    }

    /// <summary>
    /// Succ is an int rather than a bool, so whatever values it takes are set by the sender; these
    /// classes only transport it.
    /// </summary>
    public class SaveSettingRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }

    public class ChangeSignRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }

    public class NextActivityQunXiongRP : Response
    {
        [MessagePackMember(0)]
        public ActivityQunXiongVO Act { get; set; }
    }

    public class NextActivityTtcjRP : Response
    {
        [MessagePackMember(0)]
        public ActivityTtcjVO Act { get; set; }
    }

    public class GotActivityTtcjRP : Response
    {
        [MessagePackMember(0)]
        public int Money { get; set; }
    }

    public class BuyActivityLiLianRP : Response
    {
        [MessagePackMember(0)]
        public int Money { get; set; }
    }

    public class NextActivityLiLianRP : Response
    {
        [MessagePackMember(0)]
        public ActivityLiLianVO Act { get; set; }
    }

    public class GotActivityLiLianRP : Response
    {
        [MessagePackMember(0)]
        public int Money { get; set; }
    }

    public class GangCreateRP : Response
    {
        [MessagePackMember(0)]
        public int Money { get; set; }

        [MessagePackMember(1)]
        public GangVO Gang { get; set; }
    }

    public class GangJoinRP : Response
    {
        [MessagePackMember(0)]
        public GangVO Gang { get; set; }
    }

    public class GangExitRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }
    
    public class GangEditPowerRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }

    public class GangEditNoticeRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }

    /// <summary>
    /// The up-right, down-right and change-master replies share the same Succ and Type pair at
    /// indices 0 and 1. A change to that shape has to be made in each class separately.
    /// </summary>
    public class GangUpRightRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
        [MessagePackMember(1)]
        public int Type { get; set; }
    }

    public class GangDownRightRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
        [MessagePackMember(1)]
        public int Type { get; set; }
    }

    /// <summary>
    /// The sign-in result bundles personal figures (Exp, Gold, Level) and gang figures (GangLevel,
    /// GangValue, TotalGangValue) as six consecutive indices from 0 to 5.
    /// </summary>
    public class GangSignRP : Response
    {
        [MessagePackMember(0)]
        public int Exp { get; set; }
        [MessagePackMember(1)]
        public int Gold { get; set; }
        [MessagePackMember(2)]
        public int Level { get; set; }
        [MessagePackMember(3)]
        public int GangLevel { get; set; }

        [MessagePackMember(4)]
        public int GangValue { get; set; }

        [MessagePackMember(5)]
        public int TotalGangValue { get; set; }
    }

    public class GangKickedRP : Response
    {
        [MessagePackMember(0)]
        public int Type { get; set; }
    }

    public class GangChangeMasterRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
        [MessagePackMember(1)]
        public int Type { get; set; }
    }

    public class GangListRP : Response
    {
        [MessagePackMember(0)]
        public List<GangVO> Gangs { get; set; }

        [MessagePackMember(1)]
        public int Type { get; set; }
    }

    public class GangMemberListRP : Response
    {
        [MessagePackMember(0)]
        public List<GangMemberVO> Members { get; set; }
    }

    public class GangInfoRP : Response
    {
        [MessagePackMember(0)]
        public GangVO Gang { get; set; }
        [MessagePackMember(1)]
        public int Type { get; set; }
    }

    public class GangShopListRP : Response
    {
        [MessagePackMember(0)]
        public List<Prototype.Item> Items { get; set; }
    }

    public class GangShopBuyRP : Response
    {
        [MessagePackMember(0)]
        public int GangValue { get; set; }
    }

    /// <summary>
    /// The boss times and the server time arrive here as strings. Type and BossLastTime are
    /// numbered after SelfPlusCount, so they occupy 5 and 6 in the packed array even though
    /// BossLastTime sits with the other times by meaning.
    /// </summary>
    public class GangBossRankRP : Response
    {
        [MessagePackMember(0)]
        public List<GangBossRankVO> Gbrs { get; set; }

        [MessagePackMember(1)]
        public string BossBeginTime { get; set; }

        [MessagePackMember(2)]
        public string BossEndTime { get; set; }

        [MessagePackMember(3)]
        public string ServerTime { get; set; }

        [MessagePackMember(4)]
        public int SelfPlusCount { get; set; }
        [MessagePackMember(5)]
        public int Type { get; set; }
        [MessagePackMember(6)]
        public string BossLastTime { get; set; }
    }

    public class GangPlusRP : Response
    {
        [MessagePackMember(0)]
        public int PlusCount { get; set; }
    }

    public class JoinBossRP : Response
    {
        [MessagePackMember(0)]
        public bool On { get; set; }
    }

    /// <summary>
    /// Two bools are packed at indices 0 and 1. Change and IsAdd are separate values, so a reader
    /// has to check both.
    /// </summary>
    public class GangRefreshRP : Response
    {
        [MessagePackMember(0)]
        public bool Change { get; set; }
        [MessagePackMember(1)]
        public bool IsAdd { get; set; }//true为加false为减
    }
}
