/*
 * Shows one mercenary slot as either a filled portrait or an empty placeholder button, built in
 * code under its own object. Initialize must run first: it creates the filled and empty children,
 * the ten level pips and the click triggers. The Mercenary and Simple setters and SyncToDo all
 * rely on those objects. Assigning Mercenary switches which child is visible and refreshes the
 * border, quality, name, head, career icon and pips from the mercenary's fields. SyncToDo rebinds
 * both click handlers so that a tap opens a different popup depending on the to-do type.
 */
using System.Collections.Generic;
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// 侠客图标
    /// </summary>
    public class MerIcon : JXComponent
    {
        /// <summary>
        /// 待办
        /// </summary>
        public string ToDoType;

        /// <summary>
        /// 待办
        /// </summary>
        public int ToDoId;

        /// <summary>
        /// Backing field for Mercenary; null means the slot shows its empty placeholder.
        /// </summary>
        private Mercenary _mercenary;

        private UI2DSprite _borderSprite;
        /// <summary>
        /// 头像
        /// </summary>
        public UI2DSprite HeadSprite;
        private UI2DSprite _careerSprite;
        private UILabel _nameLabel;
        private UILabel _qLabel;
        /// <summary>
        /// Ten level pips, created by Initialize; the Mercenary setter indexes 0 to 9, so it needs
        /// Initialize to have run first.
        /// </summary>
        private readonly List<UI2DSprite> _lSprites = new List<UI2DSprite>();

        private bool _simple;

        /// <summary>
        /// Child shown when a mercenary is set; it holds the portrait, border, labels and pip row.
        /// </summary>
        private GameObject _curmer;
       
        /// <summary>
        /// Placeholder child shown when no mercenary is set; its trigger opens a selection popup.
        /// </summary>
        private GameObject _empty;

        /// <summary>
        /// 当前侠客
        /// </summary>
        public Mercenary Mercenary
        {
            get { return _mercenary; }
            set
            {
                _mercenary = value;
                // On null only the visibility flips; the sprites and labels keep the previous
                // mercenary's content on the hidden child.
                if (value == null)
                {
                    _empty.SetActive(true);
                    _curmer.SetActive(false);
                    return;
                }
                _empty.SetActive(false);
                _curmer.SetActive(true);
                _borderSprite.sprite2D =  Res.SpriteGet(string.Format("mq{0}", value.QLv));
                _qLabel.text = string.Format("{0}{1}",value.GetQLvColor(),value.Quality );
                _nameLabel.text = value.Name;
                // Portrait sprite name joins Career, QLv + 1 and IsLastQuality; MakePixelPerfect
                // then resizes the widget to the new sprite.
                HeadSprite.sprite2D = Res.SpriteGet(string.Format("m{0}_{1}_{2}", value.Career, value.QLv + 1,value.IsLastQuality));
                HeadSprite.MakePixelPerfect();
                _careerSprite.sprite2D = Res.SpriteGet(string.Format("i{0}", value.Career));
                // Pips below LLevel use icon121 and the rest use icon120: LLevel 3 sets pips 0, 1
                // and 2 to icon121 and leaves 3 to 9 on icon120.
                for (var i = 0; i < 10; i++)
                {
                    _lSprites[i].sprite2D = Res.SpriteGet(i<value.LLevel? "icon121":"icon120");
                }
                
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public bool Simple
        {
            get { return _simple; }
            set
            {
                // Simple hides the name and quality labels; the click handler bound in SyncToDo
                // also skips the detail popup while it is set.
                _simple = value;
                _nameLabel.gameObject.SetActive(!value);
                _qLabel.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// 图标
        /// </summary>
        public GameObject LGo { get; set; }

        public override void Initialize()
        {

            _curmer = gameObject.AddGo("1");
            HeadSprite =_curmer.AddUISprite("m1_1_0", 22);
            HeadSprite.AddTrigger(new EventDelegate());
            var borderGo = _curmer.AddGo("Go");
            _borderSprite = borderGo.AddUISprite("mq0", 20);
            var qGo = _curmer.AddGo("Go");
            _qLabel = qGo.AddBMLabel("f9", 0.02f, new Vector2(0.06f, 0.04f));
            var qImgGo = _qLabel.gameObject.AddGo("Go");
            qImgGo.AddUISprite("icon125", 22);
           
            var catGo = _curmer.AddGo("Go");
            _careerSprite = catGo.AddUISprite("i1", 22, new Vector2(-0.06F, 0.04f));

            var nameGo = _curmer.AddGo("Go");
            _nameLabel = nameGo.AddTTLabel(Res.LiTi, .02f, new Vector2(0, -0.07f));
            var nameBackGo = _nameLabel.gameObject.AddGo("Go");
            nameBackGo.AddUISprite("icon126", 22);
            _curmer.SetActive(false);

            _empty = gameObject.AddGo("2");
            var btnSprite =_empty.AddUISprite("icon129", 20);
            btnSprite.AddTrigger(new EventDelegate());
            _empty.SetActive(true);

            LGo = _curmer.AddGo("l");
            LGo.transform.SetPos(0, -0.04f);
            for (var i = 0; i < 10;i++)
            {
                // Pips are spaced 0.018 apart starting at x = -0.08, so pip 9 sits at -0.08 + 9 ×
                // 0.018 = 0.082.
                _lSprites.Add(LGo.AddGo("Go").AddUISprite("icon120", 24, new Vector2(-0.08F+i*0.018f, 0)));
            }
            // Binds the default handlers (empty type, id 0), so the slot is clickable before any
            // caller sets a to-do.
            SyncToDo();
        }

        /// <summary>
        /// 快速待办
        /// </summary>
        /// <param name="inToDoType"></param>
        /// <param name="inId"></param>
        public void SyncToDo(string inToDoType = "", int inId = 0)
        {
            ToDoType  = inToDoType;
            ToDoId = inId;

            if (ToDoType == "ToInherit")
            {
				if(InheritPop.Instance.CandMers != null 
					&& InheritPop.Instance.CandMers.Count > ToDoId)
				{
					InheritPop.Instance.CandMers[ToDoId].Mercenary = null;
				}
                var trigger = _empty.GetComponent<UIEventTrigger>();
                // onClick is cleared before adding so that repeated SyncToDo calls replace the
                // handler instead of stacking it.
                trigger.onClick.Clear();
                trigger.onClick.Add(new EventDelegate(() => MerChangePop.Instance.ShowInherit(ToDoId)));
                trigger.AddBtnPunchScale();

                _curmer.gameObject.AddComponent<UIDragScrollView>();
                var trigger2 = _curmer.GetComponent<UIEventTrigger>();

                trigger2.onClick.Clear();
                trigger2.onClick.Add(new EventDelegate(() => MerChangePop.Instance.ShowInherit(ToDoId)));
                trigger2.AddBtnPunchScale();
            }
            else
            {
                var trigger = _empty.GetComponent<UIEventTrigger>();
                trigger.onClick.Clear();
                trigger.onClick.Add(new EventDelegate(() => MerChangePop.Instance.ShowSelectCompany(ToDoId)));
                trigger.AddBtnPunchScale();

                _curmer.gameObject.AddComponent<UIDragScrollView>();
                var trigger2 = _curmer.GetComponent<UIEventTrigger>();
                trigger2.onClick.Clear();
                trigger2.onClick.Add(new EventDelegate(() =>
                {
                    if (!Simple)
                    {
                        MerDetailPop.Instance.Show(Mercenary);
                    }
                    if (ToDoType == "ShowSelectCompany")
                        MoreAttrPop.Instance.Show(Mercenary.Id);

                }));
                trigger2.AddBtnPunchScale();

            }       
        }

       
    }
}
