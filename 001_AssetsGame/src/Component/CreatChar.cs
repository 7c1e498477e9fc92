/*
 * Builds and runs the character-creation screen. Initialize lays out the background, the name
 * input, the create and return buttons, the career and gender icons, two character portraits and
 * the description labels, and it fills the per-career description and keyword tables. Show takes a
 * career, swaps in that career's portraits, icons and text, and brings the male portrait forward.
 * Switch is reached from Show, from SwipeEnd or from a tap on the back portrait; it tweens the two
 * portraits between a front slot and a back slot and updates the gender icon. OnCreateClick
 * validates the typed name and sends a NewPlayerRQ with the current career and gender.
 */
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Assets.Game.Component
{
    public class CreatChar : JXComponent
    {
        private UI2DSprite _femaleSprite;
        private UI2DSprite _maleSprite;
        private UI2DSprite _careerSprite;
        private UI2DSprite _genderSprite;
        /// <summary>
        /// Maps a career's int value (1 to 3) to the long text shown in _desclLabel; CareerKey uses
        /// the same keys for the shorter keyword line shown in _keyLabel.
        /// </summary>
        private Dictionary<int, string> CareerDesc = new Dictionary<int, string>();
        private Dictionary<int, string> CareerKey = new Dictionary<int, string>();
        private UILabel _desclLabel;
        private UILabel _keyLabel;
        private UIInput _nameInput;
        private GENDER _curGender;
        private CAREER _curCareer;
        /// <summary>
        /// Tint for whichever portrait is in the back slot; Switch tweens each portrait between
        /// this and white.
        /// </summary>
        private readonly Color _dark = Extension.ParseColor("505050", .68f);
        /// <summary>
        /// True while the male portrait is in front and false while the female one is; SwipeEnd
        /// reads it to flip to the other gender.
        /// </summary>
        private bool _TuGender;
        /// <summary>
        /// Back and front local X positions, set in Initialize as fractions of the UI root's manual
        /// width; a width of 720 gives -144 and 72.
        /// </summary>
        private float _left;
        private float _right;
        /// <summary>
        /// Accepts any 1 to 8 characters; OnCreateClick checks the 2-character minimum separately,
        /// before this runs.
        /// </summary>
        private readonly Regex _nameRegex = new Regex("^.{1,8}$");

        public override void Initialize()
        {
            CareerDesc[1] = "原为西域波斯一教派，传入中原后历经几十载，与中原文化混合。第七任明教教主为去除邪教之称呼，与西域波斯教派断绝联系。后与西域波斯明教使者大战光明顶，赶走西域波斯明教使者，中原明教名声鹊起。明教修外功，使用武器为双刀，单挑高手。";
            CareerDesc[2] = "中原四大家族之一，唐氏一门人丁兴旺，均是制作暗器、使用暗器的高手。因族中一女子行走江湖与武林盟主产生纠葛，致使整个唐门深陷武林风云之中，让暗器之道广为人知，才稳稳位居中原四大家族之一。唐门修外功，使用武器为暗器，控制系高手。";
            CareerDesc[3] = "天下道教武学圣地，是天下巅峰势力之一。武当弟子修的乾坤阴阳八卦之功，一身浩然正气，将侠义之道展现得淋漓尽致。正所谓“仗剑行江湖，潇洒醉红尘”便说得是武当弟子。武当派修内功，使用武器为长剑，群战高手。";
            CareerKey[1] = "外功、双刀、单攻、高攻";
            CareerKey[2] = "外功、暗器、控制、高暴";
            CareerKey[3] = "内功、剑、群攻、高防";
            var screenWidth = UIRoot.list[0].manualWidth;
            var screenHeight = UIRoot.list[0].manualHeight;
            _left = screenWidth * -.2f;
            _right = screenWidth * .1f;
            var clothBg = gameObject.AddGo("b1").AddUISprite("icon18", 6, new Vector2(0, -0.35f), new Vector4(48, 48, 48, 48), new Vector2(1, .3f))
                .gameObject.AddGo("s").AddUISprite("p2", 4, Vector2.zero, Vector4.one, new Vector2(1, .3f));
            clothBg.color = Color.black;
            clothBg.alpha = .6f;
            var nameBg = gameObject.AddGo("b2").AddUISprite("icon18", 6, new Vector2(-.12f, -.44f), new Vector4(48, 48, 48, 48), new Vector2(.62f, .06f));
            nameBg.gameObject.AddGo("b").AddUISprite("icon20", 4, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(.59f, .044f));
            nameBg.gameObject.AddGo("s").AddUISprite("icon77", 6, new Vector2(-0.2f, 0));
            _nameInput = nameBg.gameObject.AddGo("b").AddUISprite("icon19", 8, new Vector2(.08f, 0), new Vector4(30, 30, 30, 30), new Vector2(.38f, .03f)).gameObject.AddComponent<UIInput>();
            var nameLabel = _nameInput.gameObject.AddGo("l").AddTTLabel(Res.LiTi, .028f, Vector2.zero, UILabel.Overflow.ClampContent, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            nameLabel.SetWidth(.36f);
            _nameInput.label = nameLabel;
            _nameInput.characterLimit = 7;
            _nameInput.activeTextColor = Extension.ParseColor("510800");
            _nameInput.value = string.Empty;
            _nameInput.AddCollider(new Vector2(nameLabel.width - UIRoot.list[0].manualWidth * .2f, nameLabel.height + 40));
            // The create button runs OnCreateClick, and the return button hands control back to
            // MainPage's career selection.
            gameObject.AddGo("create").AddUISprite("icon75", 8, new Vector2(.34f, -.44f)).AddTrigger(new EventDelegate(OnCreateClick)).AddBtnPunchScale();
            gameObject.AddGo("return").AddUISprite("icon76", 12, new Vector2(.4f, -0.2f)).AddTrigger(new EventDelegate(() => { MainPage.Instance.BackToChoseCareer(); })).AddBtnPunchScale();
            _genderSprite = gameObject.AddGo("gender").AddUISprite("icon85", 40, new Vector2(.4f, .4f));
            _careerSprite = gameObject.AddGo("career").AddUISprite("icon80", 40, new Vector2(-0.22f, -0.16f));
            var female = gameObject.AddGo("f");
            // Tapping a portrait calls Switch with that portrait's gender; Switch turns on the
            // collider of the back portrait only, so only the back one responds.
            _femaleSprite = female.AddGo("f").AddBGSprite("c10", 8, new Vector2(.1f, .12f)).AddTrigger(new EventDelegate(() => { Switch(GENDER.FEMALE); }), new Vector2(800, 0)).AddBtnPunchScale();
            _maleSprite = gameObject.AddGo("m").AddBGSprite("c11", 3, new Vector2(-.2f, .12f)).AddTrigger(new EventDelegate(() => { Switch(GENDER.MALE); }), new Vector2(800, 0)).AddBtnPunchScale();
            // The male portrait starts in the back state (dark, 0.8 scale) to match _curGender
            // being FEMALE at the end of Initialize.
            _maleSprite.color = _dark;
            _maleSprite.transform.localScale = new Vector3(.8f, .8f);
            _desclLabel = gameObject.AddGo("desc").AddTTLabel(Res.Msyh, .023f, new Vector2(0, -.29f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            _desclLabel.SetDimensions(Convert.ToInt32(screenWidth * .95f), Convert.ToInt32(screenHeight * .2f));
            _desclLabel.text = string.Empty;
            var key = gameObject.AddGo("key").AddTTLabel(Res.Msyh, .023f, new Vector2(-.41f, -.38f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            key.text = "关键字:";
            key.color = Extension.ParseColor("00ff00");
            _keyLabel = gameObject.AddGo("key").AddTTLabel(Res.Msyh, .023f, new Vector2(-.33f, -.38f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Left, UIWidget.Pivot.Left);
            _keyLabel.text = string.Empty;
            _keyLabel.color = Extension.ParseColor("00ff00");
            // Must agree with the visual start state above, because Switch returns early when
            // asked for the gender that is already current.
            _curGender = GENDER.FEMALE;
        }
        public void SwipeEnd()
        {
            // Flips to whichever gender is currently in the back slot.
            if (!_TuGender)
            {
                Switch(GENDER.MALE);
            }
            else
            {
                Switch(GENDER.FEMALE);
            }
        }
        private void OnCreateClick()
        {
            // Checks run in this order: too short, then DFAFilter (a true result rejects the
            // name), then the 1-8 character regex; a request is sent only when all three pass.
            if (_nameInput.value.Length < 2)
            {
                GameRoot.Instance.ErrorInfo = "请输入2-8个字符的昵称";
                return;
            }
            if (DFAFilter.Validate(_nameInput.value))
            {
                GameRoot.Instance.ErrorInfo = "昵称中含有敏感词";
                return;
            }
            if (_nameRegex.IsMatch(_nameInput.value))
            {
                print("发送新建人物");
                // Name carries the login name and PlayerName carries the typed nickname; career
                // and gender are sent as their int values.
                var req = new NewPlayerRQ
                {
                    Career = (int)_curCareer,
                    Gender = (int)_curGender,
                    Name = GameRoot.Instance.LoginName,
                    PlayerName = _nameInput.value,
                    Partner = GameUpdate.GetInstance().Partner,
                };
                req.Send(true);
            }
            else
            {
                GameRoot.Instance.ErrorInfo = "请输入2-8个字符的昵称";
            }
        }
        public void Show(CAREER c)
        {
            // If _curGender is already MALE this returns without moving anything, so the collider,
            // text and icon assignments below set the male-front state directly. Switch also runs
            // before _curCareer changes, so any gender icon it sets uses the previous career and
            // is overwritten in the switch below.
            Switch(GENDER.MALE);
            _curCareer = c;
            _femaleSprite.GetComponent<BoxCollider2D>().enabled = true;
            _maleSprite.GetComponent<BoxCollider2D>().enabled = false;
            // A career whose int value is not a key in CareerDesc or CareerKey makes these
            // indexers throw KeyNotFoundException.
            _desclLabel.text = CareerDesc[(int)c];
            _keyLabel.text = CareerKey[(int)c];
            // Portrait keys follow c10/c11, c20/c21, c30/c31, with female first and male second;
            // GAIB leaves every sprite as it was.
            switch (c)
            {
                case CAREER.MINGJ:
                    _femaleSprite.sprite2D = Res.MBGSprites["c10"];
                    _maleSprite.sprite2D = Res.MBGSprites["c11"];
                    _careerSprite.sprite2D = Res.SpriteGet("icon80");
                    _genderSprite.sprite2D = Res.SpriteGet("icon84");
                    break;
                case CAREER.TANGM:
                    _femaleSprite.sprite2D = Res.MBGSprites["c20"];
                    _maleSprite.sprite2D = Res.MBGSprites["c21"];
                    _careerSprite.sprite2D = Res.SpriteGet("icon79");
                    _genderSprite.sprite2D = Res.SpriteGet("icon82");
                    break;
                case CAREER.WUD:
                    _femaleSprite.sprite2D = Res.MBGSprites["c30"];
                    _maleSprite.sprite2D = Res.MBGSprites["c31"];
                    _careerSprite.sprite2D = Res.SpriteGet("icon78");
                    _genderSprite.sprite2D = Res.SpriteGet("icon86");
                    break;
                case CAREER.GAIB:
                    break;
            }
        }
        private void Switch(GENDER gender)
        {
            // A request for the current gender does nothing, so a repeated tap or swipe does not
            // restart the tweens.
            if (gender == _curGender) return;
            _curGender = gender;
            if (_curGender == GENDER.FEMALE)
            {
                // The front slot moves to _right at scale 1, white, depth 12; the back slot moves
                // to _left at scale 0.8, _dark, depth 3. All tweens last 0.5 seconds, and the
                // moves use OutBack easing, so they overshoot slightly before settling.
                _femaleSprite.transform.DOLocalMoveX(_right, .5f).SetEase(Ease.OutBack);
                _maleSprite.transform.DOLocalMoveX(_left, .5f).SetEase(Ease.OutBack);
                _femaleSprite.transform.DOScale(Vector3.one, .5f);
                _maleSprite.transform.DOScale(new Vector3(.8f, .8f), .5f);
                DOTween.To(() => _femaleSprite.color, x => _femaleSprite.color = x, Color.white, .5f);
                DOTween.To(() => _maleSprite.color, x => _maleSprite.color = x, _dark, .5f);
                _femaleSprite.depth = 12;
                _maleSprite.depth = 3;
                // The front portrait's collider is off and the back one's is on, so only a tap on
                // the back portrait triggers a switch.
                _femaleSprite.GetComponent<BoxCollider2D>().enabled = false;
                _maleSprite.GetComponent<BoxCollider2D>().enabled = true;
                _TuGender = false;
            }
            else
            {
                _femaleSprite.transform.DOLocalMoveX(_left, .5f).SetEase(Ease.OutBack);
                _maleSprite.transform.DOLocalMoveX(_right, .5f).SetEase(Ease.OutBack);
                _femaleSprite.transform.DOScale(new Vector3(.8f, .8f), .5f);
                _maleSprite.transform.DOScale(Vector3.one, .5f);
                DOTween.To(() => _femaleSprite.color, x => _femaleSprite.color = x, _dark, .5f);
                DOTween.To(() => _maleSprite.color, x => _maleSprite.color = x, Color.white, .5f);
                _femaleSprite.depth = 3;
                _maleSprite.depth = 12;
                _femaleSprite.GetComponent<BoxCollider2D>().enabled = true;
                _maleSprite.GetComponent<BoxCollider2D>().enabled = false;
                _TuGender = true;
            }
            // The gender icon depends on both career and gender; for example, TANGM shows icon82
            // for male and icon83 for female, and GAIB keeps the current icon.
            switch (_curCareer)
            {
                case CAREER.MINGJ:
                    _genderSprite.sprite2D = gender == GENDER.MALE ? Res.SpriteGet("icon84") : Res.SpriteGet("icon85");
                    break;
                case CAREER.TANGM:
                    _genderSprite.sprite2D = gender == GENDER.MALE ? Res.SpriteGet("icon82") : Res.SpriteGet("icon83");
                    break;
                case CAREER.WUD:
                    _genderSprite.sprite2D = gender == GENDER.MALE ? Res.SpriteGet("icon86") : Res.SpriteGet("icon81");
                    break;
                case CAREER.GAIB:
                    break;
            }
        }
    }
}
