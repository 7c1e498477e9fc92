/*
 * Drives a singleton popup for a timed activity and its countdown. Instance builds the popup
 * lazily under the first UIRoot and initializes it once. Show, GetSongssGift and SongssTime send
 * ActivityRQ actions 7, 8 and 9, and GetSongssGift follows its claim with Show to refresh.
 * showSync sets the claim button's sprite from TodayGet and shows the popup. SyncUI checks whether
 * the server time falls inside the activity window and stores the time left in SssTime. Update
 * then counts SssTime down once per elapsed second, redraws the day, hour and minute labels and
 * toggles the main page's activity entry.
 */
using System;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;
using Assets.Game.Component;

namespace Assets.Game.Component.Popup
{
    public class AcitvitySongPop : Pop
    {
        private static AcitvitySongPop _instance;
        private UILabel CurTimeDay;
        private UILabel CurTimeHour;
        private UILabel CurTimeMins;
        /// <summary>
        /// Time left until the activity ends; it is set by SyncUI and counted down by Update.
        /// </summary>
        private TimeSpan SssTime;

        private UI2DSprite GotGift;

        public static AcitvitySongPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("AcitvitySongPop", "POP").AddComponent<AcitvitySongPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Set to -2 in Initialize as a sentinel that keeps Update idle. Once SyncUI sets it to 1,
        /// it serves as the seconds accumulator for the countdown.
        /// </summary>
        public float S1 { get; set; }

        /// <summary>
        /// One second, subtracted from SssTime on each countdown tick.
        /// </summary>
        private TimeSpan timex = new TimeSpan(0, 0, 0, 1);

        public override void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }
            base.Initialize();
            gameObject.SetActive(false);
            gameObject.AddGo("bg").AddUISprite("Act_songBg", 5, new Vector2(0f, 0f));

            this.CurTimeDay = gameObject.AddGo("day").AddBMLabel("f3", 0.016f, new Vector2(-0.0278f, 0.1f));
            this.CurTimeDay.text = "10";
            this.CurTimeDay.gameObject.AddGo("day").AddUISprite("Hd_label13", 6, new Vector2(0.0574f, -0.009f),
                new Vector4(0, 0, 0, 0), new Vector2(0.054f, 0.023f));
            this.CurTimeHour = gameObject.AddGo("hour").AddBMLabel("f3", 0.016f, new Vector2(0.088f, 0.1f));
            this.CurTimeHour.text = "10";
            this.CurTimeHour.gameObject.AddGo("hour").AddUISprite("Hd_label12", 6, new Vector2(0.0574f, -0.009f),
                new Vector4(0, 0, 0, 0), new Vector2(0.054f, 0.023f));

            this.CurTimeMins = gameObject.AddGo("mins").AddBMLabel("f3", 0.016f, new Vector2(0.208f, 0.1f));
            this.CurTimeMins.text = "10";
            this.CurTimeMins.gameObject.AddGo("mins").AddUISprite("Hd_label11", 6, new Vector2(0.0574f, -0.009f),
                new Vector4(0, 0, 0, 0), new Vector2(0.054f, 0.023f));

            EffectsUtil.AddBtnPunchScale(gameObject.AddGo("buy").AddUISprite("Act_icon1", 6, new Vector2(-0.149f, -0.143f)).AddTrigger(new EventDelegate(delegate
                    {
                        RechargePop.Instance.Show();
                    })).AddCollider());
            GotGift = EffectsUtil.AddBtnPunchScale(gameObject.AddGo("get").AddUISprite("Act_icon2", 6, new Vector2(0.149f, -0.143f)).AddTrigger(new EventDelegate(GetSongssGift)).AddCollider());
            EffectsUtil.AddBtnPunchScale(gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.342f, 0.111f)).AddTrigger(new EventDelegate(Close), new Vector2(100, 100)));

            UI2DSprite spiGo1 = gameObject.AddGo("Go").AddUISprite("item5", 7, new Vector2(-0.082f, 0f));
            UI2DSprite quality1 = spiGo1.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0f, 0f));
            // The chained assignment sets the icon and its quality frame to 160 by 160.
            quality1.width = quality1.height = spiGo1.width = spiGo1.height = 160;
            UILabel labelGo1 = spiGo1.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.056f));
            labelGo1.fontStyle = FontStyle.Bold;
            labelGo1.text = "[510800]5级宝石*1";


            UI2DSprite spiGo2 = gameObject.AddGo("Go").AddUISprite("item17", 7, new Vector2(0.131f, 0f));
            UI2DSprite quality2 = spiGo2.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0f, 0f));
            quality2.width = quality2.height = spiGo2.width = spiGo2.height = 160;
            UILabel labelGo2 = spiGo2.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.056f));
            labelGo2.fontStyle = FontStyle.Bold;
            labelGo2.text = "[510800]强化玄晶*10";
            // Keeps the countdown from running before the first SyncUI reply arrives.
            S1 = -2;
        }

        public void SongssTime()
        {
            var Rp = new Assets.Game.Message.ActivityRQ();
            Rp.Action = 9;
            Rp.Send();
        }

        public void GetSongssGift()
        {
            var Rp = new Assets.Game.Message.ActivityRQ();
            Rp.Action = 8;
            Rp.Send();
            Show();
        }

        public void Show()
        {
            var Rp = new Assets.Game.Message.ActivityRQ();
            Rp.Action = 7;
            Rp.Send();
        }

        public void showSync(GotoActivitySssRP _rp)
        {
            if (_rp.TodayGet == 0)
            {
                GotGift.sprite2D = Res.SpriteGet("Act_icon2");
            }
            else
            {
                GotGift.sprite2D = Res.SpriteGet("Act_icon3");
            }
            Showup();
        }

        public void SyncUI(CheckActivitySssRP _rp)
        {
            // time1 is positive once the activity has begun, and time2 is negative while it has
            // not yet ended. For example, with begin at 10:00, end at 12:00 and now at 11:00,
            // time1 is +1h and time2 is -1h, so the entry is shown and SssTime becomes 1h.
            TimeSpan time1 = GetTime(_rp.Nowtime) - GetTime(_rp.Begintime);
            TimeSpan time2 = GetTime(_rp.Nowtime) - GetTime(_rp.Endtime);
            if (time1.TotalSeconds > 0 && time2.TotalSeconds < 0)
            {
                MainPage.Instance.goActivitySss.gameObject.SetActive(true);
                SssTime = GetTime(_rp.Endtime) - GetTime(_rp.Nowtime);
                S1 = 1;
            }
            else
            {
                MainPage.Instance.goActivitySss.gameObject.SetActive(false);
            }
            // Redraws from SssTime whichever branch ran, so the labels and the entry's visibility
            // follow the stored time left.
            SyncTimeUi();
        }

        public void SyncTimeUi()
        {
            if (SssTime.TotalSeconds > 0)
            {
                MainPage.Instance.goActivitySss.gameObject.SetActive(true);
                // Only the Days, Hours and Minutes parts are shown. For example, 1 day 2:30:15
                // displays as 1, 2 and 30, and the seconds are not shown.
                CurTimeDay.text = SssTime.Days.ToString();
                CurTimeHour.text = SssTime.Hours.ToString();
                CurTimeMins.text = SssTime.Minutes.ToString();
                
            }
            else
            {
                MainPage.Instance.goActivitySss.gameObject.SetActive(false);
            }
        }

        protected void Update()
        {
            if (SssTime.TotalSeconds > 0)
            {
                // This branch is taken only for the initial -2 sentinel, since the countdown
                // itself never lowers S1 below -1.
                if (S1 < -1)
                {
                    return;
                }
                else
                {
                    // Each frame subtracts its duration from S1, and when S1 passes zero one
                    // second comes off SssTime and S1 resets to 1. The fraction past zero is
                    // dropped. At 60 fps a tick comes about every 60 frames, and once SssTime
                    // reaches zero the last SyncTimeUi hides the entry and ticking stops.
                    S1 -= Time.deltaTime;
                    if (S1 < 0)
                    {
                        SssTime -= timex;
                        SyncTimeUi();
                        S1 = 1;
                    }
                }
            }

        }
    }
}
