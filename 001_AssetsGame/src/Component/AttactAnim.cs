/*
 * Plays a one-shot frame animation on a sprite: Play picks a frame-name prefix by career, and
 * Update shows one numbered frame every 0.1 seconds until that career's last frame, then hides the
 * sprite. The prefix table is static, filled by the first Initialize and shared by every instance.
 * Initialize must run before Play.
 */
using Assets.Game.Prototype;
using UnityEngine;
using Assets.Game.Util;
using System.Collections.Generic;

namespace Assets.Game.Component
{
    public class AttactAnim : JXComponent
    {
        private bool _isplay;
        private float _interval;
        private const float Interval = 0.1f;
        private int _career;
        /// <summary>
        /// Keys 0 to 3; careers outside that range fall back to key 0 in Update.
        /// </summary>
        private static Dictionary<int, string> _careerattact; 
        private UI2DSprite _sprite;
        private int _index;
        public override void Initialize()
        {
            _isplay = false;
            _interval = 0;
            _career = 0;
            if (_careerattact == null)
            {
                _careerattact = new Dictionary<int, string>();
                _careerattact.Add(1,"gj_mingjiao000");
                _careerattact.Add(2,"gj_tanmen000");
                _careerattact.Add(3,"gj_wudang000");
                _careerattact.Add(0,"gj_pugong000");
            }
            // The sprite sits on this object itself, so hiding it deactivates the object and stops
            // Update until Play activates it again.
            _sprite = gameObject.AddComponent<UI2DSprite>();
            _sprite.transform.localScale = new Vector3(1.6f, 1.6f, 1.2f);
            _sprite.depth = 60;
            _index = 1;
        }

        public void SetLocalPosition(Vector3 inlocalposition)
        {
            _sprite.transform.localPosition = inlocalposition;
        }

        public void Play(int incareer)
        {
            _isplay = true;
            // The timer starts full, so the first frame appears one interval after Play; until
            // then the sprite keeps its previous image.
            _interval = Interval;
            _career = incareer;
            _index = 1;
            _sprite.gameObject.SetActive(true);
        }

        protected void Update()
        {
            if (!_isplay)
                return;

            _interval -= Time.deltaTime;
            if (_interval < 0)
            {
                // The timer is reset rather than reduced by the overshoot, and at most one frame
                // advances per Update, so a 0.25 s frame still moves only one step.
                _interval = Interval;
                switch (_career)
                {
                    case 1:  
                        _sprite.sprite2D = Res.SpriteGet(string.Format("{0}{1}", _careerattact[1], _index));
                        _index++;
                        // Frames are suffixed from 1 upward: career 1 shows frames 1 to 7, and
                        // after the seventh the index reaches 8 and playback stops; careers 2, 3
                        // and 0 stop after 9, 5 and 6 frames.
                        if (_index > 7)
                        {
                            _isplay = false;
                            _index = 1;
                            _sprite.gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        _sprite.sprite2D = Res.SpriteGet(string.Format("{0}{1}", _careerattact[2], _index));
                        _index++;
                        if (_index > 9)
                        {
                            _isplay = false;
                            _index = 1;
                            _sprite.gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        _sprite.sprite2D = Res.SpriteGet(string.Format("{0}{1}", _careerattact[3], _index));
                        _index++;
                        if (_index > 5)
                        {
                            _isplay = false;
                            _index = 1;
                            _sprite.gameObject.SetActive(false);
                        }
                        break;
                    case 0:
                        _sprite.sprite2D = Res.SpriteGet(string.Format("{0}{1}", _careerattact[0], _index));
                        _index++;
                        if (_index > 6)
                        {
                            _isplay = false;
                            _index = 1;
                            _sprite.gameObject.SetActive(false);
                        }
                        break;
                    // Any other career reuses the key 0 frames and frame count.
                    default:
                        _sprite.sprite2D = Res.SpriteGet(string.Format("{0}{1}", _careerattact[0], _index));
                        _index++;
                        if (_index > 6)
                        {
                            _isplay = false;
                            _index = 1;
                            _sprite.gameObject.SetActive(false);
                        }
                        break;
                }
            }

        }
    }
}
