/*
 * Popup for choosing which skills go into one of the player's skill sequences, with the count
 * capped by player level, then saving the choice locally and to the server. Sync creates one
 * SkillIntro row per skill whose limit matches the player's career, keyed by skill id, and must
 * run before Show because Show looks up each given id in that map. Show resets every row, marks
 * the given ids SELECTED and sets Max; the Selected and ReachedMax setters then keep unselected
 * rows ENABLE below the cap and DISABLE at it. OnSave stores the SELECTED ids in the sequence
 * picked by the type given to Show, sends a ChangeSkillRQ and closes, and both Show and OnSave
 * move the "Skill" guide forward.
 */
namespace Assets.Game.Component.Popup
{
    using Assets.Game.Component.Page;
    using Assets.Game.Message;
    using Assets.Game.Prototype;
    using Assets.Game.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class SkillChangePop : Pop
    {
        private static SkillChangePop _instance;
        /// <summary>
        /// Skill id to row; filled by Sync and never cleared, so a second Sync adds only ids not
        /// already present.
        /// </summary>
        private readonly Dictionary<int, SkillIntro> _intros = new Dictionary<int, SkillIntro>();
        private UIPanel _panel;
        public GameObject SaveBtn;
        /// <summary>
        /// Sequence type from the last Show; OnSave uses it to pick the target sequence and request
        /// type.
        /// </summary>
        private SKILL_SEQ_TYPE _seqType;
        private bool _reachedMax;
        private int _selected;

        public override void Initialize()
        {
            if (!base.IsInitialize)
            {
                UI2DSprite sprite;
                base.Initialize();
                base.gameObject.transform.SetPos(0f, 0.04f);
                base.gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.8f));
                UI2DSprite frame = base.gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.8f));
                // Shrinks the inner frame by fixed pixel amounts so it sits inside the outer one
                // drawn at the same size.
                frame.width -= 60;
                frame.height -= 56;
                UILabel label = base.gameObject.AddGo("title").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.03f, new Vector2(0f, 0.35f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                label.text = "更换技能";
                label.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));
                base.gameObject.AddGo("b").AddUISprite("icon19", 4, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.86f, 0.62f));
                this._panel = base.gameObject.AddGo("sv").AddScrollView(new Vector2(0.86f, 0.6f), 11);
                sprite = base.gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(-0.2f, -0.35f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Close))).AddBtnPunchScale<UI2DSprite>();
                sprite.gameObject.AddGo("l").AddUISprite("label13", 8, Vector2.zero);
                sprite = base.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.2f, -0.35f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.OnSave))).AddBtnPunchScale<UI2DSprite>();
                this.SaveBtn = sprite.gameObject;
                sprite.gameObject.AddGo("l").AddUISprite("label18", 8, Vector2.zero);
                base.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each id in seq must already be a key in _intros, or the lookup below throws.
        /// </summary>
        public void Show(List<int> seq, SKILL_SEQ_TYPE type)
        {
            base.Showup();
            this._seqType = type;
            this.Max = 1;
            int level = GameRoot.Instance.CurClient.Self.Level;
            // Cap by level: 35 and above gives 4, 25 to 34 gives 3, 15 to 24 gives 2, anything
            // lower gives 1; for example level 30 gives Max 3.
            if (level >= 0x23)
            {
                this.Max = 4;
            }
            else if (level >= 0x19)
            {
                this.Max = 3;
            }
            else if (level >= 15)
            {
                this.Max = 2;
            }
            SkillIntro topSkillIntro = null;
            // Clears the marks left by the previous Show; topSkillIntro becomes the first row in
            // dictionary order, which the guide steps point at.
            this._intros.Values.ToList<SkillIntro>().ForEach(delegate (SkillIntro s) {
                if (topSkillIntro == null)
                {
                    topSkillIntro = s;
                }
                s.SetHint();
                s.MarkState = SkillMarkState.ENABLE;
            });
            seq.ForEach(delegate (int s) {
                this._intros[s].MarkState = SkillMarkState.SELECTED;
            });
            // Counting the SELECTED rows also drops duplicate ids in seq, since marking a row
            // twice still counts it once.
            this.Selected = (from s in this._intros.Values
                where s.MarkState == SkillMarkState.SELECTED
                select s).Count<SkillIntro>();
            // Set directly as well, because the Selected setter only reacts to crossing Max, and
            // the reset above may have put every row back to ENABLE.
            this.ReachedMax = this.Selected == this.Max;
            if ((GuidesPop.CurGuide == "Skill") && (GuidesPop.CurGuideStep == 3 || GuidesPop.CurGuideStep == 7 || GuidesPop.CurGuideStep == 11))
            {
                // At guide steps 3, 7 and 11, a top row that is already SELECTED or DISABLE ends
                // the guide and saves it; otherwise the guide moves one step on and points at that
                // row's mark.
                SkillMarkState markState = topSkillIntro.MarkState;
                if ((markState == SkillMarkState.SELECTED) || (markState == SkillMarkState.DISABLE))
                {
                    GuidesPop.GuideCompleteList.Add("Skill");
                    GuidesPop.CurGuide = string.Empty;
                    if (!GuidesPop.GuideComplete.Contains($"#{"Skill"}#"))
                    {
                        GuidesPop.GuideComplete = GuidesPop.GuideComplete + $"#{"Skill"}#";
                    }
                    // Completion is kept per player, stored under the player name plus "Guide".
                    PlayerPrefs.SetString(GameRoot.Instance.CurClient.Self.Name + "Guide", GuidesPop.GuideComplete);
                }
                else
                {
                    if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 3)
                    {
                        GuidesPop.Instance.DetectGuide("Skill", 4, topSkillIntro._markGo);
                    }
                    if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 7)
                    {
                        GuidesPop.Instance.DetectGuide("Skill", 8, topSkillIntro._markGo);
                    }
                    if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 11)
                    {
                        GuidesPop.Instance.DetectGuide("Skill", 12, topSkillIntro._markGo);
                    }
                }
            }
        }

        /// <summary>
        /// Rows are spaced 240 units apart starting 140 below the panel's top half-height; a row
        /// whose id is already mapped is destroyed again, so repeated calls do not add duplicates.
        /// </summary>
        public void Sync()
        {
            Assets.Game.Prototype.Player self = GameRoot.Instance.CurClient.Self;
            List<SkillInfo> list = (from s in Assets.Game.Util.Res.SkillInfos
                where s.Value.Limit == (SkillLimit) self.Career
                select s.Value).ToList<SkillInfo>();
            for (int i = 0; i < list.Count; i++)
            {
                SkillIntro introduction = this._panel.gameObject.AddGo("si").AddComponent<SkillIntro>();
                introduction.Initialize();
                introduction.SetPriority(0);
                introduction.Info = list[i];
                introduction.transform.localPosition = new Vector3(0f, (this._panel.height / 2f) - 140f) - (new Vector3(0f, 240f) * i);
                if (!this._intros.ContainsKey(introduction.Info.Id))
                {
                    this._intros.Add(introduction.Info.Id, introduction);
                }
                else
                {
                    UnityEngine.Object.Destroy(introduction.gameObject);
                }
            }
        }

        public bool ReachedMax
        {
            get => 
                this._reachedMax;
            // True turns every ENABLE row to DISABLE and false turns them back; SELECTED rows are
            // never touched, so at the cap only selected rows stay active.
            set
            {
                this._reachedMax = value;
                if (!value)
                {
                    this._intros.Values.ToList<SkillIntro>().Where<SkillIntro>(delegate (SkillIntro s) {
                        return s.MarkState == SkillMarkState.DISABLE;
                    }).ToList<SkillIntro>().ForEach(delegate (SkillIntro s) {
                        s.MarkState = SkillMarkState.ENABLE;
                    });
                }
                else
                {
                    this._intros.Values.ToList<SkillIntro>().Where<SkillIntro>(delegate (SkillIntro s) {
                        return s.MarkState == SkillMarkState.ENABLE;
                    }).ToList<SkillIntro>().ForEach(delegate (SkillIntro s) {
                        s.MarkState = SkillMarkState.DISABLE;
                    });
                }
            }
        }

        public int Max { get; private set; }

        /// <summary>
        /// Changes ReachedMax only when the count crosses Max: with Max 3, going from 2 to 3 sets
        /// it true and 3 to 2 sets it false, while 1 to 2 changes nothing.
        /// </summary>
        public int Selected
        {
            get => 
                this._selected;
            set
            {
                if ((value == this.Max) && (this._selected != this.Max))
                {
                    this.ReachedMax = true;
                }
                else if ((value != this.Max) && (this._selected == this.Max))
                {
                    this.ReachedMax = false;
                }
                this._selected = value;
            }
        }

        private void OnSave()
        {
            // Ids come in the dictionary's enumeration order, not in the order they were selected.
            List<int> seq = this._intros.Values.Where<SkillIntro>(s => s.MarkState == SkillMarkState.SELECTED).Select<SkillIntro, int>(s => s.Info.Id).ToList<int>();
            // An unlisted type updates no local sequence, but the request is still sent.
            switch (this._seqType)
            {
                case SKILL_SEQ_TYPE.NORMAL:
                    GameRoot.Instance.CurClient.Self.NormalSeq = seq;
                    break;

                case SKILL_SEQ_TYPE.BOSS:
                    GameRoot.Instance.CurClient.Self.BossSeq = seq;
                    break;

                case SKILL_SEQ_TYPE.PVP:
                    GameRoot.Instance.CurClient.Self.PvpSeq = seq;
                    break;
            }
            ChangeSkillRQ rq = new ChangeSkillRQ {
                Seq = seq,
                Type = this._seqType
            };
            rq.Send(true);
            base.Close();
            // Guide steps 5 and 9 advance to the BOSS and PVP tabs; step 13 closes the guide and
            // saves it as complete, appending the "#Skill#" marker only once.
            if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 5)
            {
                GuidesPop.Instance.DetectGuide("Skill", 6, SkillPage.Instance.BossT);
            }
            if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 9)
            {
                GuidesPop.Instance.DetectGuide("Skill", 10, SkillPage.Instance.PVPT);
            }
            if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 13)
            {
                GuidesPop.Instance.Close();
                GuidesPop.GuideCompleteList.Add("Skill");
                GuidesPop.CurGuide = string.Empty;
                if (!GuidesPop.GuideComplete.Contains($"#{"Skill"}#"))
                {
                    GuidesPop.GuideComplete = GuidesPop.GuideComplete + $"#{"Skill"}#";
                }
                PlayerPrefs.SetString(GameRoot.Instance.CurClient.Self.Name + "Guide", GuidesPop.GuideComplete);
            }
        }

        /// <summary>
        /// Lazily creates the popup under the first UIRoot and builds it on first access.
        /// </summary>
        public static SkillChangePop Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("changeSkill", "POP").AddComponent<SkillChangePop>();
                    _instance.Initialize();
                }
                return _instance;
            }
        }
    }
}
