/*
 * Builds a gang header: level, name, ID, member count, a horizontal experience bar with its
 * numbers, and a notice block. Initialize creates every label with placeholder text. Assigning
 * GangVo then rewrites the labels from that object, and Notice edits the notice on the held object
 * and refreshes only its label. Notice needs GangVo set to a non-null value first, since both its
 * getter and setter read through it.
 */
using System;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Message;

namespace Assets.Game.Component
{
    public class GangIntro : JXComponent
    {

        private UILabel _lvLabel;
        private UILabel _nameLabel;
        private UILabel _idLabel;
        private UILabel _membercountLabel;
        public UI2DSprite _expSprite;
        private UILabel _expLabel;
        private UILabel _noticeLabel;


        private GangVO _gangVo;


        public GangVO GangVo
        {
            get { return _gangVo; }
            set
            {
                _gangVo = value;
                // Assigning null stores it but leaves the labels showing the previous gang.
                if (_gangVo != null)
                {
                    _lvLabel.text = _gangVo.Level.ToString();
                    _nameLabel.text = _gangVo.GangName;
                    _idLabel.text = "ID:" + _gangVo.Id.ToString();
                    _membercountLabel.text = "人数:" + _gangVo.MemberCount + "/" + _gangVo.MaxCount;
                    if (_gangVo.Level == 10) //最大了就满格
                    {
                        _expSprite.fillAmount = 1;
                        if (_gangVo.NextExp != 0)
                        {
                            _expLabel.text = _gangVo.Exp.ToString() + "/" + _gangVo.NextExp;
                        }
                    }
                    else if (_gangVo.NextExp != 0)
                    {
                        _expSprite.fillAmount = ((float)_gangVo.Exp) / Convert.ToSingle(_gangVo.NextExp);
                        if (_gangVo.NextExp != 0)
                        {
                            _expLabel.text = _gangVo.Exp.ToString() + "/" + _gangVo.NextExp;
                        }
                    }
                    _noticeLabel.text = "公告:" + _gangVo.Notice;
                }

            }
        }

        public string Notice
        {
            get { return  _gangVo.Notice; }
            set { _gangVo.Notice = value;
                _noticeLabel.text = "公告:" + _gangVo.Notice;
            }
        }

        public override void Initialize()
        {
            _lvLabel = gameObject.AddGo("lv").AddBMLabel("f2", 0.016f, new Vector2(-0.388f, 0.406f), UIWidget.Pivot.Left);
            _lvLabel.gameObject.AddGo("b").AddUISprite("lv", 60, new Vector2(-0.032f, -0.004f));
            _lvLabel.text = string.Empty;
            _nameLabel = gameObject.AddGo("name").AddTTLabel(Res.LiTi, 0.025f, new Vector2(-0.304f, 0.398f), UIWidget.Pivot.Left);
            _nameLabel.text = string.Empty;
            _nameLabel.effectStyle = UILabel.Effect.Outline8;

            _idLabel = gameObject.AddGo("id").AddTTLabel(Res.Msyh, 0.019f, new Vector2(0.089f, 0.398f), UIWidget.Pivot.Left);
            _idLabel.color = "14bfff".ParseColor();
            _idLabel.text = "ID:";

            _membercountLabel = gameObject.AddGo("membercount").AddTTLabel(Res.Msyh, 0.019f, new Vector2(0.452f, 0.397f), UIWidget.Pivot.Right);
            _membercountLabel.color = "00fd5f".ParseColor();
            _membercountLabel.text = string.Empty;

            
            _expSprite = gameObject.AddGo("exp").AddUISprite("gang_experience", 8, new Vector2(-0.473f, 0.368f), UIWidget.Pivot.Left);
            
            // A horizontally filled sprite draws only fillAmount of its width, which is how the
            // bar shows progress; it starts empty.
            _expSprite.type = UIBasicSprite.Type.Filled;
            _expSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            _expSprite.fillAmount = 0;
            // The background at depth 7 sits under the bar at depth 8 and uses the same left
            // pivot, so both start at the same edge.
            _expSprite.gameObject.AddGo("expbg").AddUISprite("gang_experiencebg", 7, Vector2.zero, UIWidget.Pivot.Left);
            _expLabel = _expSprite.gameObject.AddGo("expvalue").AddBMLabel("f2", 0.008f, new Vector2(0.893f, -0.001f), UIWidget.Pivot.Right);
            // Placeholder until a GangVo is assigned.
            _expLabel.text = "0/5000";

            var noticeSprite = gameObject.AddGo("noticebg").AddUISprite("icon55", 3, new Vector2(0, 0.303f), new Vector4(0f, 6, 0f, 6), new Vector2(1, 0.09f));
            _noticeLabel = noticeSprite.gameObject.AddGo("notice").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.45f, 0.04f), UIWidget.Pivot.TopLeft);
            // ResizeHeight keeps the width set below and grows the label downward from its
            // top-left pivot as the notice wraps.
            _noticeLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _noticeLabel.spacingX = 4;
            _noticeLabel.spacingY = 6;
            _noticeLabel.SetWidth(0.901f);
            _noticeLabel.color = "00fd5f".ParseColor();
            _noticeLabel.text = "公告:";

        }


    }
}
