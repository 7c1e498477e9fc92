/*
 * Shows one seal slot as a treasure icon framed by its quality sprite, plus a hidden add icon.
 * Sync loads the icon and frame for an id and grays both. SyncCur then restores normal rendering
 * and reveals the add icon, so Sync should run first.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class TreasureSealIntro : JXComponent
    {
        private UI2DSprite _treasure;
        private UI2DSprite _treasurebox;
        private UI2DSprite _treasureAdd;

        public override void Initialize()
        {
            _treasure = gameObject.AddGo("treasure")
                .AddUISprite("equip2001", 6, new Vector2(0f, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.074f, 0.042f));
            _treasurebox = _treasure.gameObject.AddGo("box")
                .AddUISprite("q1", 7, new Vector2(0f, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.074f, 0.042f));
            // Hidden until SyncCur; it is a child of the treasure sprite, offset to its lower
            // right.
            _treasureAdd = _treasure.gameObject.AddGo("box")
                .AddUISprite("icon49", 7, new Vector2(0.0148f, -0.009f), new Vector4(0, 0, 0, 0), new Vector2(0.038f, 0.026f));
            _treasureAdd.gameObject.SetActive(false);
        }

        public void Sync(int id)
        {
            _treasure.sprite2D = Res.SpriteGet(string.Format("Treasure_{0}", id));
            _treasurebox.sprite2D = Res.SpriteGet(string.Format("q{0}", Res.Treasures[id].quality));
            // Shader.Find looks shaders up by name at run time and returns null for a shader not
            // included in the build.
            _treasure.shader =Shader.Find("Sprites/Gray");
            _treasurebox.shader = Shader.Find("Sprites/Gray");
        }
        public void SyncCur(bool open)
        {
            if (open)
            {
                _treasure.shader = Shader.Find("Unlit/Transparent Colored");
                _treasurebox.shader = Shader.Find("Unlit/Transparent Colored");
            }
            else
            {
                _treasure.shader = Shader.Find("Unlit/Transparent Colored");
                _treasurebox.shader = Shader.Find("Unlit/Transparent Colored");
            }
            _treasureAdd.gameObject.SetActive(true);
        }
    }
}
