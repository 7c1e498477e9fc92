/*
 * Draws one timed activity row: a background, a description, a days/hours/minutes countdown and a
 * state sprite. SyncTime(start, end) stores the window and classifies the current time as before,
 * during or after it, and SyncUI then writes the countdown and swaps the sprites. While the
 * activity is running, SyncUI also turns on the main page's double-reward badge and moves main
 * page and activity page elements. UpdateTime is meant to be called repeatedly and recomputes and
 * redraws until the window has ended. Initialize must run before any of these.
 */
using Assets.Game.Component.Page;
using Assets.Game.Util;
using System;
using UnityEngine;

namespace Assets.Game.Component
{
    public class ActivityMultipleIntro : JXComponent
    {
        public string sd = string.Empty;
        /// <summary>
        /// 1 when the activity is not running and 2 while it runs; the ended branch of SyncUI reads
        /// the 2 to know this row turned on the main page badge and must hide it.
        /// </summary>
        public int IsDouble = 1;
        private UI2DSprite _bgSprite;
        private UILabel _desLabel;
        private UI2DSprite _timeLU;
        private UI2DSprite _llTimeDSprite;
        private UI2DSprite _llTimeHSprite;
        private UI2DSprite _llTimeMSprite;
        private UILabel _LLTimeDLabel;
        private UILabel _LLTimeHLabel;
        private UILabel _LLTimeMLabel;
        private UI2DSprite _stateSprite;

        /// <summary>
        /// Set only by the two-argument SyncTime; until then UpdateTime does nothing, so it never
        /// works from default dates.
        /// </summary>
        private bool isTimeSet;
        private bool isStart;
        /// <summary>
        /// Once true, UpdateTime stops; only the two-argument SyncTime can set it back to false.
        /// </summary>
        private bool isComplete;
        /// <summary>
        /// Time left until the start or the end, whichever comes next; zero once the window has
        /// passed.
        /// </summary>
        private TimeSpan timeSpan;
        private DateTime curDateTime;
        private DateTime startDateTime;
        private DateTime endDateTime;

        public override void Initialize()
        {
            _bgSprite = Extension.AddUISprite(gameObject, "Hd_icon10", 20, Vector2.zero);
            Extension.AddCollider<UIDragScrollView>(_bgSprite.gameObject.AddComponent<UIDragScrollView>(), Vector2.one);
            _desLabel = Extension.AddTTLabel(Extension.AddGo(_bgSprite.gameObject, "des", String.Empty), Res.Msyh, 0.013f, new Vector2(-0.403f, 0.001f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _desLabel.pivot = UIWidget.Pivot.Left;
            _desLabel.fontStyle = FontStyle.Bold;
            // This text matches none of the descriptions SyncUI checks when it picks the badge
            // sprite.
            _desLabel.text = "挂机和快速战斗获得双倍";
            _timeLU = Extension.AddUISprite(Extension.AddGo(_bgSprite.gameObject, "timeLU", String.Empty), "Hd_label3", 28, new Vector2(-0.403f, -0.03f), UIWidget.Pivot.Left);
            _llTimeDSprite = Extension.AddUISprite(Extension.AddGo(_bgSprite.gameObject, "timeDU", String.Empty), "Hd_label13", 28, new Vector2(-0.092f, -0.031f));
            _llTimeDSprite.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _llTimeHSprite = Extension.AddUISprite(Extension.AddGo(_bgSprite.gameObject, "timeHU", String.Empty), "Hd_label12", 28, new Vector2(0.007f, -0.031f));
            _llTimeHSprite.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _llTimeMSprite = Extension.AddUISprite(Extension.AddGo(_bgSprite.gameObject, "timeMU", String.Empty), "Hd_label11", 28, new Vector2(0.102f, -0.031f));
            _llTimeMSprite.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _LLTimeDLabel = Extension.AddBMLabel(Extension.AddGo(_bgSprite.gameObject, "timeD", String.Empty), "f10", 0.008f, new Vector2(-0.14f, -0.023f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _LLTimeHLabel = Extension.AddBMLabel(Extension.AddGo(_bgSprite.gameObject, "timeH", String.Empty), "f10", 0.008f, new Vector2(-0.043f, -0.023f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _LLTimeMLabel = Extension.AddBMLabel(Extension.AddGo(_bgSprite.gameObject, "timeM", String.Empty), "f10", 0.008f, new Vector2(0.053f, -0.023f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _LLTimeDLabel.text = "00";
            _LLTimeHLabel.text = "00";
            _LLTimeMLabel.text = "00";
            _stateSprite = Extension.AddUISprite(Extension.AddGo(_bgSprite.gameObject, "state", String.Empty), "Hd_label6", 28, new Vector2(0.398f, -0.028f), UIWidget.Pivot.Right);
        }

        /// <summary>
        /// Replaces the visuals and resets the countdown labels to 00 without touching the timing
        /// state, so the next SyncUI or UpdateTime redraws them from timeSpan and sets both sprites
        /// again by state.
        /// </summary>
        public void Sync(Sprite inBgSprite, string inDes, Sprite inTimeLUSprite, Sprite inStateSprite)
        {
            _bgSprite.sprite2D = inBgSprite;
            _desLabel.text = inDes;
            _timeLU.sprite2D = inTimeLUSprite;
            _LLTimeDLabel.text = "00";
            _LLTimeHLabel.text = "00";
            _LLTimeMLabel.text = "00";
            _stateSprite.sprite2D = inStateSprite;
        }

        public void SyncTime(DateTime inStartDateTime, DateTime inEndDateTime)
        {
            isTimeSet = true;
            // The window is compared against local DateTime.Now, so start and end must be given in
            // local time too.
            curDateTime = DateTime.Now;
            startDateTime = inStartDateTime;
            endDateTime = inEndDateTime;
            // Example with start 10:00 and end 12:00: at 09:30 the activity is pending with 30
            // minutes to go, at 11:15 it is running with 45 minutes left, and at exactly 12:00 the
            // strict comparisons make it complete with a zero span.
            if (curDateTime < startDateTime)
            {
                isStart = false;
                isComplete = false;
                timeSpan = startDateTime - curDateTime;
            }
            else if (curDateTime < endDateTime)
            {
                isStart = true;
                isComplete = false;
                timeSpan = endDateTime - curDateTime;
            }
            else
            {
                isStart = true;
                isComplete = true;
                timeSpan = TimeSpan.FromMilliseconds(0);
            }
            SyncUI();
        }

        /// <summary>
        /// Re-evaluates against the stored window for UpdateTime without redrawing; unlike the
        /// two-argument form, it never clears isComplete.
        /// </summary>
        public void SyncTime()
        {
            curDateTime = DateTime.Now;
            if (curDateTime < startDateTime)
            {
                isStart = false;
                timeSpan = startDateTime - curDateTime;
            }
            else if (curDateTime < endDateTime)
            {
                isStart = true;
                timeSpan = endDateTime - curDateTime;
            }
            else
            {
                isStart = true;
                isComplete = true;
                timeSpan = TimeSpan.FromMilliseconds(0);
            }
        }

        public void SyncUI()
        {
            // Only the day, hour and minute components are shown, padded to two digits: 1 day 3 h
            // 5 min 40 s gives 01, 03, 05, and the seconds are dropped.
            _LLTimeDLabel.text = timeSpan.Days.ToString("D2");
            _LLTimeHLabel.text = timeSpan.Hours.ToString("D2");
            _LLTimeMLabel.text = timeSpan.Minutes.ToString("D2");

            // Before the start, the countdown is visible and counts toward the start, with the
            // pending sprites.
            if (!isStart)
            {
                _timeLU.gameObject.SetActive(true);
                _llTimeDSprite.gameObject.SetActive(true);
                _llTimeHSprite.gameObject.SetActive(true);
                _llTimeMSprite.gameObject.SetActive(true);
                _LLTimeDLabel.gameObject.SetActive(true);
                _LLTimeHLabel.gameObject.SetActive(true);
                _LLTimeMLabel.gameObject.SetActive(true);

                IsDouble = 1;
                _timeLU.sprite2D = Res.SpriteGet("Hd_label1");
                _stateSprite.sprite2D = Res.SpriteGet("Hd_label6");
            }
            else if (!isComplete)
            {
                // While running, the countdown counts toward the end, and the main page and
                // activity page are adjusted as well.
                _timeLU.gameObject.SetActive(true);
                _llTimeDSprite.gameObject.SetActive(true);
                _llTimeHSprite.gameObject.SetActive(true);
                _llTimeMSprite.gameObject.SetActive(true);
                _LLTimeDLabel.gameObject.SetActive(true);
                _LLTimeHLabel.gameObject.SetActive(true);
                _LLTimeMLabel.gameObject.SetActive(true);

                IsDouble = 2;
                _timeLU.sprite2D = Res.SpriteGet("Hd_label3");
                _stateSprite.sprite2D = Res.SpriteGet("Hd_label10");
                MainPage.Instance._doubleAct.gameObject.SetActive(true);
                MainPage.Instance._bigwheel.gameObject.transform.SetPos(-0.324f, 0.120f);
                // Items 5 to 8 are stacked 293.76 units apart below item4, each placed from the
                // one before it, so repeated calls on every UpdateTime put them in the same spots.
                ActivityPage.Instance.item5.transform.localPosition = new Vector3(0, ActivityPage.Instance.item4.transform.localPosition.y - 293.76f);
                ActivityPage.Instance.item6.transform.localPosition = new Vector3(0, ActivityPage.Instance.item5.transform.localPosition.y - 293.76f);
                ActivityPage.Instance.item7.transform.localPosition = new Vector3(0, ActivityPage.Instance.item6.transform.localPosition.y - 293.76f);
                ActivityPage.Instance.item8.transform.localPosition = new Vector3(0, ActivityPage.Instance.item7.transform.localPosition.y - 293.76f);
                // The badge sprite is picked by an exact match on the description text; any other
                // text leaves the badge sprite and its hour and minute labels as they were.
                if (_desLabel.text == "挂机和快速战斗获得装备双倍")
                {
                    MainPage.Instance._doubleAct.sprite2D = Res.SpriteGet("double_07");
                    // The badge has no day field, so a span of 1 day 2 hours shows 02 here.
                    MainPage.Instance._doubleHour.text = timeSpan.Hours.ToString("D2");
                    MainPage.Instance._doubleMin.text = timeSpan.Minutes.ToString("D2");
                }
                else if (_desLabel.text == "挂机和快速战斗获得经验双倍")
                {
                    MainPage.Instance._doubleAct.sprite2D = Res.SpriteGet("double_06");
                    MainPage.Instance._doubleHour.text = timeSpan.Hours.ToString("D2");
                    MainPage.Instance._doubleMin.text = timeSpan.Minutes.ToString("D2");
                }
                else if (_desLabel.text == "挂机和快速战斗获得银两双倍")
                {
                    MainPage.Instance._doubleAct.sprite2D = Res.SpriteGet("double_02");
                    MainPage.Instance._doubleHour.text = timeSpan.Hours.ToString("D2");
                    MainPage.Instance._doubleMin.text = timeSpan.Minutes.ToString("D2");
                }
                else if (_desLabel.text == "快速战斗获得的收益双倍")
                {
                    MainPage.Instance._doubleAct.sprite2D = Res.SpriteGet("double_04");
                    MainPage.Instance._doubleHour.text = timeSpan.Hours.ToString("D2");
                    MainPage.Instance._doubleMin.text = timeSpan.Minutes.ToString("D2");
                }
                else if (_desLabel.text == "出售装备获得的银两双倍")
                {
                    MainPage.Instance._doubleAct.sprite2D = Res.SpriteGet("double_01");
                    MainPage.Instance._doubleHour.text = timeSpan.Hours.ToString("D2");
                    MainPage.Instance._doubleMin.text = timeSpan.Minutes.ToString("D2");
                }
                else if (_desLabel.text == "熔炼装备获得的收益双倍")
                {
                    MainPage.Instance._doubleAct.sprite2D = Res.SpriteGet("double_03");
                    MainPage.Instance._doubleHour.text = timeSpan.Hours.ToString("D2");
                    MainPage.Instance._doubleMin.text = timeSpan.Minutes.ToString("D2");
                }
            }
            else
            {
                // After the end, the countdown is hidden and the ended state sprite is shown.
                _timeLU.gameObject.SetActive(false);
                _llTimeDSprite.gameObject.SetActive(false);
                _llTimeHSprite.gameObject.SetActive(false);
                _llTimeMSprite.gameObject.SetActive(false);
                _LLTimeDLabel.gameObject.SetActive(false);
                _LLTimeHLabel.gameObject.SetActive(false);
                _LLTimeMLabel.gameObject.SetActive(false);

                // Hides the badge only if this row had switched it on, then resets to 1 so a later
                // call does not hide it again.
                if (IsDouble == 2)
                    MainPage.Instance._doubleAct.gameObject.SetActive(false);
                IsDouble = 1;
                _timeLU.sprite2D = Res.SpriteGet("Hd_label3");
                _stateSprite.sprite2D = Res.SpriteGet("Hd_label9");
            }
        }

        public void UpdateTime()
        {
            // Returns without work until a window has been set and after it has ended, so each
            // call while pending or running refreshes both the state and the display.
            if (!isTimeSet)
                return;
            if (isComplete)
                return;
            SyncTime();
            SyncUI();
        }
    }
}
