/*
 * Shows a read-only popup with another player's portrait, name, level, HP and MP, three stat
 * columns, power, speed and ten equipment cells. The lazy Instance property builds the single
 * popup once under the first UIRoot and runs Initialize, which lays out every widget and keeps
 * references to the labels, the portrait and the cells. InitChar then opens the popup through
 * Pop.Showup, which closes any other open popups, and fills these widgets from a Player, binding
 * the player's equipment slots to the prebuilt cells. The widgets are reused on every call, so
 * each InitChar overwrites what the previous player showed.
 */
using System.Collections.Generic;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class OtherCharPop : Pop
    {
        /// <summary>
        /// Single shared popup, created on first access to Instance and kept for later calls.
        /// </summary>
        private static OtherCharPop _instance;
        private UILabel _nameLabel, _levelLabel, _hpLabel, _mpLabel, _col1Label, _col2Label, _col3Label, _powerLabel, _spdLabel;
        private UIPanel _MainPanel;

        private UI2DSprite RootSprite;

        private bool FristShow;

        public static OtherCharPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // Only the first UIRoot in the list is used as the parent, and Initialize runs
                // right away so callers always get a fully built popup.
                _instance = UIRoot.list[0].gameObject.AddGo("OtherCharPop", "POP").AddComponent<OtherCharPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        #region 获取控件

        private UI2DSprite person;

        #endregion

        /// <summary>
        /// Keyed 0 to 9 in creation order; InitChar relies on these keys to match each equipment
        /// type to a fixed screen position.
        /// </summary>
        private Dictionary<int, EquipCell> Equips;

        /// <summary>
        /// The IsInitialize check stops a second call from building a duplicate set of widgets;
        /// base.Initialize sets that flag and adds the popup's own panel.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }

            base.Initialize();

            Equips = new Dictionary<int, EquipCell>();

            // This inner panel keeps depth 11 for good, because Pop.Showup only restacks the outer
            // Panel when popups are reordered.
            _MainPanel = gameObject.AddGo("panel").AddComponent<UIPanel>();
            _MainPanel.depth = 11;

            RootSprite = _MainPanel.gameObject.AddGo("OtherChar").AddBGSprite("char", 2, new Vector2(0, 0.06f));
            RootSprite.gameObject
                .AddGo("b")
                .AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(1, 0.886f));
            RootSprite.gameObject
                .AddGo("b")
                .AddUISprite("icon87", 3, new Vector2(0, 0.44f), new Vector4(50, 0, 50, 0), new Vector2(1, 0),
                             UIWidget.Pivot.Top).height = 569;

            // The name, level, HP and MP labels are kept in fields because InitChar rewrites their
            // text for each player.
            _nameLabel = RootSprite.gameObject.AddGo("name")
                .AddTTLabel(Res.LiTi, 0.036f, new Vector2(-0.24f, 0.4f), UIWidget.Pivot.Left);

            _levelLabel = RootSprite.gameObject.AddGo("lv").AddBMLabel("f2", 0.019f, new Vector2(-0.355f, 0.41f),
                                                                       UIWidget.Pivot.Left);
            _levelLabel.gameObject
                .AddGo("b")
                .AddUISprite("lv", 60, new Vector2(0, -0.005f), new Vector4(0, 0, 0, 0), new Vector2(0.073f, 0.033f),
                             UIWidget.Pivot.Right);

            RootSprite.gameObject
                .AddGo("b")
                .AddUISprite("icon33", 6, new Vector2(-0.26f, 0.38f), UIWidget.Pivot.Top);
            RootSprite.gameObject.AddGo("b").AddUISprite("icon72", 8, new Vector2(-0.39f, 0.366f));
            RootSprite.gameObject
                .AddGo("b")
                .AddUISprite("icon32", 6, new Vector2(0.15f, 0.38f), UIWidget.Pivot.Top);
            RootSprite.gameObject.AddGo("b").AddUISprite("icon71", 8, new Vector2(0.02f, 0.366f));

            _hpLabel = RootSprite.gameObject.AddGo("hp").AddBMLabel("f2", 0.012f, new Vector2(-0.2f, 0.37f),
                                                                    UILabel.Overflow.ResizeFreely,
                                                                    NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            _mpLabel = RootSprite.gameObject.AddGo("mp").AddBMLabel("f2", 0.012f, new Vector2(0.22f, 0.37f),
                                                                    UILabel.Overflow.ResizeFreely,
                                                                    NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            // The three stat columns start at the same height and grow downwards from their
            // top-left corners; InitChar writes four lines into each, with 5 extra pixels between
            // lines.
            _col1Label = RootSprite.gameObject.AddGo("col1")
                .AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.46f, 0.35f), UIWidget.Pivot.TopLeft);
            _col2Label = RootSprite.gameObject.AddGo("col1")
                .AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.24f, 0.35f), UIWidget.Pivot.TopLeft);
            _col3Label = RootSprite.gameObject.AddGo("col1")
                .AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.12f, 0.35f), UIWidget.Pivot.TopLeft);
            _col1Label.spacingY = _col2Label.spacingY = _col3Label.spacingY = 5;

            RootSprite.gameObject.AddGo("b").AddUISprite("icon73", 6, new Vector2(-0.4f, 0.2f));
            RootSprite.gameObject.AddGo("b").AddUISprite("icon70", 6, new Vector2(-0.4f, 0.17f));

            _powerLabel = RootSprite.gameObject.AddGo("power").AddBMLabel("f3", 0.014f, new Vector2(-0.32f, 0.206f),
                                                                          UIWidget.Pivot.Left);
            _spdLabel = RootSprite.gameObject.AddGo("power").AddBMLabel("f4", 0.014f, new Vector2(-0.32f, 0.176f),
                                                                        UIWidget.Pivot.Left);

            // The portrait starts with the "c11" sprite and is scaled to 90 percent; InitChar
            // swaps the sprite for the player being shown.
            person = RootSprite.gameObject.AddGo("b").AddBGSprite("c11", 4, new Vector2(0f, -0.12f));
            person.transform.localScale = new Vector3(0.9f, 0.9f);
            // The bottom-right button closes the popup through Closed and carries its label as a
            // child sprite.
            RootSprite.gameObject.AddGo("b")
                .AddUISprite("icon15", 6, new Vector2(0.341f, -0.4f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                .AddTrigger(new EventDelegate(() => { Closed(); }))
                .AddBtnPunchScale()
                .gameObject.AddGo("l").AddUISprite("label25", 8, Vector2.zero);

            // The cells are display-only: clicks are turned off, and they stay in Equips for the
            // life of the popup.
            for (var i = 0; i < 10; i++)
            {
                var cell = RootSprite.gameObject.AddGo("Go").AddComponent<EquipCell>();
                cell.Initialize();
                cell.EnableClick = false;
                Equips.Add(i, cell);
            }

            // Layout traced with InitChar's bindings: cells 0 and 1 (main and off hand) sit side
            // by side at the bottom; the left column at x -0.36 holds, top to bottom, 2 helmet, 8
            // ring, 7 accessory and 3 cloth; the right column at x 0.36 holds 9 necklace, 4
            // bracer, 6 shoe and 5 legging, with rows 0.12 apart.
            Equips[0].transform.SetPos(-0.12f, -0.34f);
            Equips[1].transform.SetPos(0.12f, -0.34f);
            Equips[2].transform.SetPos(-0.36f, 0.06f);
            Equips[3].transform.SetPos(-0.36f, -0.3f);
            Equips[4].transform.SetPos(0.36f, -0.06f);
            Equips[5].transform.SetPos(0.36f, -0.3f);
            Equips[6].transform.SetPos(0.36f, -0.18f);
            Equips[7].transform.SetPos(-0.36f, -0.18f);
            Equips[8].transform.SetPos(-0.36f, -0.06f);
            Equips[9].transform.SetPos(0.36f, 0.06f);
        }              

        #region 交互

        /// <summary>
        /// Uses Showup's default, which closes every other open popup before stacking this one.
        /// </summary>
        public void Show()
        {
            Showup();         
        }

        public void Closed()
        {
            Close();
        }

        /// <summary>
        /// Show runs first so the popup is active and on top before its widgets are filled; each
        /// call replaces all the text, the portrait and the slot bindings.
        /// </summary>
        public void InitChar(Player player)
        {
            var sPlayer = player;
            Show();
            var s = string.Empty;
            // The sprite key is "c", then a digit for the career, then 1 when Gender is 1 or 0 for
            // any other gender; for example, WUD with Gender 1 gives "c31".
            switch (((CAREER) sPlayer.Career))
            {
                case CAREER.MINGJ:
                    s = sPlayer.Gender == 1 ? "c11" : "c10";
                    break;
                case CAREER.TANGM:
                    s = sPlayer.Gender == 1 ? "c21" : "c20";
                    break;
                case CAREER.WUD:
                    s = sPlayer.Gender == 1 ? "c31" : "c30";
                    break;
                case CAREER.GAIB:

                default:
                    break;
            }
            person.sprite2D = Res.MBGSprites[s];

            // Each slot of the player is pointed at a fixed cell, so the same ten cells are handed
            // to whichever player was passed last.
            sPlayer.ESlots[EQUIP_TYPE.MAIN_HAND ].Cell = Equips[0];
            sPlayer.ESlots[EQUIP_TYPE.OFF_HAND  ].Cell = Equips[1];
            sPlayer.ESlots[EQUIP_TYPE.HELMET    ].Cell = Equips[2];
            sPlayer.ESlots[EQUIP_TYPE.CLOTH     ].Cell = Equips[3];
            sPlayer.ESlots[EQUIP_TYPE.BRACER    ].Cell = Equips[4];
            sPlayer.ESlots[EQUIP_TYPE.LEGGING   ].Cell = Equips[5];
            sPlayer.ESlots[EQUIP_TYPE.SHOE      ].Cell = Equips[6];
            sPlayer.ESlots[EQUIP_TYPE.ACCESSORY ].Cell = Equips[7];
            sPlayer.ESlots[EQUIP_TYPE.RING      ].Cell = Equips[8];
            sPlayer.ESlots[EQUIP_TYPE.NECKLACE  ].Cell = Equips[9];

            // For example, Level 25 shows as "Lv.25".
            _levelLabel.text = string.Format("Lv.{0}", sPlayer.Level);
            _nameLabel.text = sPlayer.Name;

            _hpLabel.text = sPlayer.Attrs[AID.HP].GetValue().ToString();
            _mpLabel.text = sPlayer.Attrs[AID.MP].GetValue().ToString();

            // All three stat columns are drawn in bold.
            _col1Label.fontStyle = FontStyle.Bold;
            // The four base stats are the same in every branch; only the row highlighted in green
            // changes with career (1 highlights the first row, 2 the second, 3 the third). Any
            // other career value shows the stats with no row highlighted.
            _col1Label.text = string.Format("力道:{0}\n身法:{1}\n内功:{2}\n根骨:{3}",
                                            sPlayer.Attrs[AID.STR].GetValue(),
                                            sPlayer.Attrs[AID.AGI].GetValue(),
                                            sPlayer.Attrs[AID.INT].GetValue(),
                                            sPlayer.Attrs[AID.STA].GetValue());
            if (sPlayer.Career == 1)
            {
                _col1Label.text = string.Format("[96ff00]力道:{0}[-]\n身法:{1}\n内功:{2}\n根骨:{3}",
                                                sPlayer.Attrs[AID.STR].GetValue(),
                                                sPlayer.Attrs[AID.AGI].GetValue(),
                                                sPlayer.Attrs[AID.INT].GetValue(),
                                                sPlayer.Attrs[AID.STA].GetValue());
            }
            if (sPlayer.Career == 2)
            {
                _col1Label.text = string.Format("力道:{0}\n[96ff00]身法:{1}[-]\n内功:{2}\n根骨:{3}",
                                               sPlayer.Attrs[AID.STR].GetValue(),
                                               sPlayer.Attrs[AID.AGI].GetValue(),
                                               sPlayer.Attrs[AID.INT].GetValue(),
                                               sPlayer.Attrs[AID.STA].GetValue());
            }
            if (sPlayer.Career == 3)
            {
                _col1Label.text = string.Format("力道:{0}\n身法:{1}\n[96ff00]内功:{2}[-]\n根骨:{3}",
                                                sPlayer.Attrs[AID.STR].GetValue(),
                                                sPlayer.Attrs[AID.AGI].GetValue(),
                                                sPlayer.Attrs[AID.INT].GetValue(),
                                                sPlayer.Attrs[AID.STA].GetValue());
            }


            _col2Label.fontStyle = FontStyle.Bold;
            // The attack row is always highlighted and shows a range from ATK to twice ATK; for
            // example, ATK 150 displays "150-300". The other rows are plain.
            _col2Label.text = string.Format("[96ff00]攻击力:{0}-{1}[-]\n防御力:{2}\n外功抗性:{3}\n内功抗性:{4}",
                                            sPlayer.Attrs[AID.ATK].GetValue(),
                                            sPlayer.Attrs[AID.ATK].GetValue() * 2,
                                            sPlayer.Attrs[AID.DEF].GetValue(),
                                            sPlayer.Attrs[AID.N_RESIST].GetValue(),
                                            sPlayer.Attrs[AID.S_RESIST].GetValue());

            _col3Label.fontStyle = FontStyle.Bold;
            _col3Label.text = string.Format("命中值:{0}\n闪避值:{1}\n会心值:{2}\n御劲值:{3}",
                                            sPlayer.Attrs[AID.HIT].GetValue(),
                                            sPlayer.Attrs[AID.EVA].GetValue(),
                                            sPlayer.Attrs[AID.CRI].GetValue(),
                                            sPlayer.Attrs[AID.TOU].GetValue());

            // Power is read from the player directly, while speed comes from the attribute table
            // like the other stats.
            _powerLabel.text = sPlayer.Power.ToString();
            _spdLabel.text = sPlayer.Attrs[AID.SPD].GetValue().ToString();
        }

        #endregion
    }
}
