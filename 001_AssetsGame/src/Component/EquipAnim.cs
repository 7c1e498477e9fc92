/*
 * Plays a looping 10-frame sprite animation over an equipment cell, showing frames named Prefix
 * plus 1 to 10 from Res.AnimSprites at roughly 0.03-second steps; an empty Prefix stops and hides
 * it.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class EquipAnim : JXComponent
    {
        public UI2DSprite _sprite;
        public bool _ok;
        public float _interval = 0.03f;
        public int _idx = 1;
        private string _prefix;
        public string Prefix
        {
            get { return _prefix; }
            set
            {
                _prefix = value;
                if (string.IsNullOrEmpty(value))
                {
                    _ok = false;
                    _sprite.enabled= false;
                }
                else
                {
                    _ok = true;
                    _sprite.enabled = true;
                }
            }
        }

        protected void Update()
        {
            if (!_ok) return;
            _interval -= Time.deltaTime;
            if (_interval < 0f)
            {
                _interval = .03f;
                // The key is Prefix followed by the frame index (for example, sa8_ and 3 give
                // sa8_3); the sprite is sized 30 units larger than an equipment cell.
                _sprite.sprite2D = Res.AnimSprites[string.Format("{0}{1}", Prefix, _idx)];              
                _sprite.width = _sprite.height = EquipCell.EWidth+30;
                _idx++;
                if (_idx > 10) _idx = 1;
            }
        }

        public override void Initialize()
        {
            _sprite = gameObject.AddComponent<UI2DSprite>();
            _sprite.depth = 60;
            // The Prefix setter reads _sprite, so _sprite must be created first.
            Prefix = string.Empty;
        }
    }
}
