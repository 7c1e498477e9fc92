using System.Collections.Generic;
using System.Text;
using Assets.Game.Component.Page;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// One fighter slot of the combat page: portrait, name, HP and MP bars with their numbers, the
    /// skill just used, the states it carries and the attack effect that hits it. Flip must be set
    /// before Initialize, because an enemy slot lays itself out mirrored.
    /// </summary>
    public class CombatCopyIntro : JXComponent
    {
        public UILabel _mpLabel;
        public UI2DSprite _mpSprite;
        /// <summary>
        /// Background of the MP bar; the combat page hides it with the bar for monsters.
        /// </summary>
        public UI2DSprite us;

        private UIBasicSprite.Flip _flip = UIBasicSprite.Flip.Nothing;
        private Vector3 _intialLocalPosition;
        private CombatCopy _copy;
        private int _hp;
        private int _mp;
        private UI2DSprite _headSprite;
        private UILabel _nameLabel;
        private UI2DSprite _hpSprite;
        private UILabel _hpLabel;
        private UILabel _skillLabel;
        private UILabel _stateLabel;
        private UILabel _evaLabel;
        private AttactAnim _attactAnim;
        private Tween _skillTween;
        private Tween _evaTween;
        private readonly List<StateInfo> _states = new List<StateInfo>();

        public UIBasicSprite.Flip Flip
        {
            set { _flip = value; }
        }

        /// <summary>
        /// Where the slot was placed; SetCopy and TurnOver put it back there after the punches.
        /// </summary>
        public Vector3 IntialLocalPosition
        {
            set { _intialLocalPosition = value; }
        }

        /// <summary>
        /// Side sign: 1 for the player's side on the left, -1 for the flipped enemy side, so a
        /// punch of X * 20 goes toward the other side.
        /// </summary>
        public float X
        {
            get { return _flip == UIBasicSprite.Flip.Horizontally ? -1f : 1f; }
        }

        public string Name
        {
            get { return _copy.Name; }
        }

        public int Career
        {
            get { return _copy.Career; }
        }

        /// <summary>
        /// Plays the attack effect of that career on this slot (0 is the plain attack).
        /// </summary>
        public int AttactCareer
        {
            set { _attactAnim.Play(value); }
        }

        /// <summary>
        /// Shows a skill name over the slot for two seconds.
        /// </summary>
        public string Skills
        {
            set
            {
                if (_skillTween != null) _skillTween.Kill();
                _skillLabel.text = value;
                _skillLabel.alpha = 1f;
                _skillTween = DOTween.To(() => _skillLabel.alpha, (a) => _skillLabel.alpha = a, 0f, 1f).SetDelay(1f);
            }
        }

        /// <summary>
        /// Kept between 0 and the copy's maximum.
        /// </summary>
        public int Hp
        {
            get { return _hp; }
            set
            {
                _hp = value < 0 ? 0 : (value > _copy.HpMax ? _copy.HpMax : value);
                _hpSprite.fillAmount = _copy.HpMax > 0 ? 1f * _hp / _copy.HpMax : 0f;
                _hpLabel.text = string.Format("{0}/{1}", _hp, _copy.HpMax);
            }
        }

        public int Mp
        {
            get { return _mp; }
            set
            {
                _mp = value < 0 ? 0 : (value > _copy.MpMax ? _copy.MpMax : value);
                _mpSprite.fillAmount = _copy.MpMax > 0 ? 1f * _mp / _copy.MpMax : 0f;
                _mpLabel.text = string.Format("{0}/{1}", _mp, _copy.MpMax);
            }
        }

        public override void Initialize()
        {
            var x = X;
            _headSprite = gameObject.AddGo("head").AddUISprite("head11", 8, new Vector2(-0.13f * x, 0f));
            _headSprite.flip = _flip;
            _nameLabel = gameObject.AddGo("name").AddTTLabel(Res.Msyh, 0.018f, new Vector2(0.03f * x, 0.025f));
            _nameLabel.color = "510800".ParseColor();
            _nameLabel.fontStyle = FontStyle.Bold;

            gameObject.AddGo("hpb").AddUISprite("icon31", 7, new Vector2(0.03f * x, 0.002f), Vector4.zero, new Vector2(0.2f, 0.012f));
            _hpSprite = gameObject.AddGo("hp").AddUISprite("icon30", 8, new Vector2(0.03f * x, 0.002f), Vector4.zero, new Vector2(0.2f, 0.012f));
            _hpSprite.type = UIBasicSprite.Type.Filled;
            _hpSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            _hpSprite.flip = _flip;
            _hpLabel = gameObject.AddGo("hpl").AddTTLabel(Res.Msyh, 0.012f, new Vector2(0.03f * x, 0.002f));
            _hpLabel.depth = 9;

            us = gameObject.AddGo("mpb").AddUISprite("icon31", 7, new Vector2(0.03f * x, -0.016f), Vector4.zero, new Vector2(0.2f, 0.012f));
            _mpSprite = gameObject.AddGo("mp").AddUISprite("icon30", 8, new Vector2(0.03f * x, -0.016f), Vector4.zero, new Vector2(0.2f, 0.012f));
            _mpSprite.type = UIBasicSprite.Type.Filled;
            _mpSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            _mpSprite.flip = _flip;
            _mpSprite.color = "2e6dff".ParseColor();
            _mpLabel = gameObject.AddGo("mpl").AddTTLabel(Res.Msyh, 0.012f, new Vector2(0.03f * x, -0.016f));
            _mpLabel.depth = 9;

            _stateLabel = gameObject.AddGo("state").AddTTLabel(Res.Msyh, 0.013f, new Vector2(0.03f * x, -0.033f));
            _stateLabel.color = "c800c1".ParseColor();
            _skillLabel = gameObject.AddGo("skill").AddTTLabel(Res.LiTi, 0.02f, new Vector2(-0.13f * x, 0.035f));
            _skillLabel.color = "2036bd".ParseColor();
            _skillLabel.depth = 12;
            _evaLabel = gameObject.AddGo("eva").AddTTLabel(Res.LiTi, 0.02f, new Vector2(-0.13f * x, 0f));
            _evaLabel.color = "96ff00".ParseColor();
            _evaLabel.depth = 12;
            _evaLabel.text = "闪避";
            _evaLabel.alpha = 0f;

            _attactAnim = gameObject.AddGo("attack").AddComponent<AttactAnim>();
            _attactAnim.Initialize();
            _attactAnim.SetLocalPosition(_headSprite.transform.localPosition);
            _attactAnim.gameObject.SetActive(false);
        }

        /// <summary>
        /// Binds the slot to a fighter at the start of a battle and shows it.
        /// </summary>
        public void SetCopy(CombatCopy copy)
        {
            _copy = copy;
            gameObject.SetActive(true);
            transform.localPosition = _intialLocalPosition;
            _nameLabel.text = copy.Name;
            _headSprite.sprite2D = Res.SpriteGet(string.Format("head{0}{1}", copy.Career, copy.Gender));
            Hp = copy.Hp;
            Mp = copy.Mp;
            _skillLabel.text = string.Empty;
            ResetState();
        }

        /// <summary>
        /// A state of a type the slot already carries replaces the old one.
        /// </summary>
        public void AddState(StateInfo state)
        {
            _states.RemoveAll((s) => s.Type == state.Type);
            _states.Add(state);
            ShowStates();
        }

        public void ResetState()
        {
            _states.Clear();
            ShowStates();
        }

        public void ToEva()
        {
            if (_evaTween != null) _evaTween.Kill();
            _evaLabel.alpha = 1f;
            _evaTween = DOTween.To(() => _evaLabel.alpha, (a) => _evaLabel.alpha = a, 0f, 0.6f).SetDelay(0.4f);
        }

        /// <summary>
        /// End of a round: the slot goes back to its place and every state loses a round.
        /// </summary>
        public void TurnOver()
        {
            transform.localPosition = _intialLocalPosition;
            for (var i = _states.Count - 1; i >= 0; i--)
            {
                _states[i].Remain--;
                if (_states[i].Remain <= 0) _states.RemoveAt(i);
            }
            ShowStates();
        }

        /// <summary>
        /// One entry per state: its type and the rounds left, and the repeats when it has any.
        /// </summary>
        private void ShowStates()
        {
            var sb = new StringBuilder();
            foreach (var s in _states)
            {
                if (sb.Length > 0) sb.Append(" ");
                sb.Append(s.Type).Append(":").Append(s.Remain);
                if (s.Repeat > 0) sb.Append("x").Append(s.Repeat);
            }
            _stateLabel.text = sb.ToString();
        }
    }
}
