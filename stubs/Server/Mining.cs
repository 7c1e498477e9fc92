// Stand-in for the game server (not the real server's rules): 九州宝地, the mining state of an
// account (pickaxes, the current dig, the challenge cooldown), the dig tick setting, and the
// plainest numbers that agree with what MiningPage and DigMiningPop show.
using System;
using System.Threading;

namespace ServerStub
{
    public partial class Settings
    {
        /// <summary>
        /// dig-tick: seconds between two digs of a mine (180 in the game; a test may shorten it).
        /// </summary>
        public int DigTick = 180;

        /// <summary>
        /// chest-digs: digs per chest (40 in the game, DigMiningPop's 2.5%; a test may make it 1).
        /// </summary>
        public int ChestDigs = 40;
    }

    public partial class Account
    {
        /// <summary>
        /// Pickaxes (矿镐), one spent by each dig; one comes back every 6 minutes up to 200.
        /// </summary>
        public int Picks = Rules.MaxPicks;

        /// <summary>
        /// When the last pickaxe came back (ms since 1970, 0 = not yet counted).
        /// </summary>
        public long PickTime;

        // Pickaxe purchases made on PickBuyDay.
        public int PickBuys;
        public DateTime PickBuyDay;

        // The current dig: its mine (0 = none), digs made, silver and chests gained, the time of
        // the start or of the last dig, and the timer that digs.
        public int DigMine;
        public int DigCount;
        public int DigGold;
        public int DigChest;
        public long DigTime;
        public Timer DigTimer;

        /// <summary>
        /// The last fight for a place (ms since 1970); challenges wait 10 minutes after it.
        /// </summary>
        public long LastPkTime;

        // The challenge ordered by MineRQ Type 1, fought by the following Type 2 with Pid.
        public int OrderPid;
        public int OrderMine;
    }

    public static partial class Rules
    {
        public const int MaxPicks = 200;
        public const long PickBackMs = 6 * 60 * 1000;
        public const long PkCoolMs = 10 * 60 * 1000;

        /// <summary>
        /// Price of 50 pickaxes by the purchases made today (MiningPage's table).
        /// </summary>
        public static readonly int[] PickPrices = { 80, 150, 200, 250, 300 };

        /// <summary>
        /// The level each normal mine (1-5) asks for, as MiningPage's labels show it.
        /// </summary>
        public static readonly int[] MineLevels = { 0, 30, 45, 60, 75, 90 };

        /// <summary>
        /// Places in the contested mines 6 (山海), 7 (龙泉) and 8 (连城).
        /// </summary>
        public static int MinePlaces(int mineId)
        {
            return mineId == 6 ? 1 : mineId == 7 ? 3 : 9;
        }

        /// <summary>
        /// Silver a dig gives, as DigMiningPop shows it: fixed for mines 1-5, by level for 6-8.
        /// </summary>
        public static int DigGold(int mineId, int level)
        {
            var factor = Math.Pow(level, 1.8f) + 20 * level;
            switch (mineId)
            {
                case 1:
                    return 2400;
                case 2:
                    return 4100;
                case 3:
                    return 6200;
                case 4:
                    return 8700;
                case 5:
                    return 11500;
                case 6:
                    return (int)Math.Round(4.5 * factor);
                case 7:
                    return (int)Math.Round(3.0 * factor);
            }
            return (int)Math.Round(1.8 * factor);
        }

        /// <summary>
        /// A chest (2.5% of the digs: every 40th, by the chest-digs setting) is the bag item 22-25
        /// by the mine's reward tier (DigMiningPop lists the same rewards for 1-5, better ones for
        /// 8, 7 and 6).
        /// </summary>
        public static int ChestId(int mineId)
        {
            return mineId <= 5 ? FirstChest : 31 - mineId;
        }

        /// <summary>
        /// Gives back the pickaxes of the 6-minute steps passed since the last one, up to 200.
        /// </summary>
        public static void PicksBack(Account a)
        {
            var now = NowMs();
            if (a.PickTime == 0)
            {
                a.PickTime = now;
            }
            var steps = (now - a.PickTime) / PickBackMs;
            a.PickTime += steps * PickBackMs;
            if (a.Picks < MaxPicks)
            {
                a.Picks = (int)Math.Min(MaxPicks, a.Picks + steps);
            }
            if (a.PickBuyDay != DateTime.Today)
            {
                a.PickBuyDay = DateTime.Today;
                a.PickBuys = 0;
            }
        }
    }
}
