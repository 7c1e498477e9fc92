/*
 * Declares the gift and pay-item responses. NextGiftRP and GetGiftRP share the same five gift-info
 * members at indices 0 to 4. From index 5 they differ: NextGiftRP has MonthEnabled, while
 * GetGiftRP has Type and Succ. GetPayItemRP carries VIP levels, the next requirement, pay
 * configuration entries, an amount and a list of int buys.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class NextGiftRP:Response
    {
        [MessagePackMember(0)]
        public PayGiftInfo PayG { get; set; }
        [MessagePackMember(1)]
        public LoginGiftInfo LoginG { get; set; }
        [MessagePackMember(2)]
        public ServerGiftInfo ServerG { get; set; }
        [MessagePackMember(3)]
        public GradeGiftInfo GradeG { get; set; }
        [MessagePackMember(4)]
        public BossGiftInfo BossG { get; set; }
        /// <summary>
        /// MonthEnabled is an int, not a bool, and it occupies index 5, the slot GetGiftRP uses for
        /// Type.
        /// </summary>
        [MessagePackMember(5)]
        public int MonthEnabled { get; set; }
    }
    public class GetGiftRP : Response
    {
        [MessagePackMember(0)]
        public PayGiftInfo PayG { get; set; }
        [MessagePackMember(1)]
        public LoginGiftInfo LoginG { get; set; }
        [MessagePackMember(2)]
        public ServerGiftInfo ServerG { get; set; }
        [MessagePackMember(3)]
        public GradeGiftInfo GradeG { get; set; }
        [MessagePackMember(4)]
        public BossGiftInfo BossG { get; set; }
        /// <summary>
        /// Type and Succ extend the shared five-member layout, so code reading both gift responses
        /// can treat indices 0 to 4 alike.
        /// </summary>
        [MessagePackMember(5)]
        public int Type { get; set; }
        [MessagePackMember(6)]
        public int Succ { get; set; }
    }

    public class GetPayItemRP : Response
    {
        [MessagePackMember(0)]
        public int VipLevel { get; set; }
        [MessagePackMember(1)]
        public int NextVipLevel { get; set; }
        [MessagePackMember(2)]
        public int NextNeed { get; set; }
        /// <summary>
        /// Items is a public field initialised to an empty list rather than a property, so a
        /// freshly constructed instance has an empty list here, while Buys has no initializer and
        /// starts null.
        /// </summary>
        [MessagePackMember(3)]
        public List<ConfPayVO> Items = new List<ConfPayVO>();
        [MessagePackMember(4)]
        public int Amount { get; set; }
        [MessagePackMember(5)]
        public List<int> Buys { get; set; }
    }
}
