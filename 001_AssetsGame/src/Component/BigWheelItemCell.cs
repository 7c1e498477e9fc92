/*
 * Shows one prize cell: a border sprite that opens the item detail popup on tap, an item image and
 * a label sprite. Sync picks the image by id, with 200, 201 and 202 mapped to fixed sprites and
 * any other id to item{id}, and records the id, name and description for the popup.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;
namespace Assets.Game.Component
{
    public class BigWheelItemCell : JXComponent
    {
       private UI2DSprite _borderSprite;
        private UI2DSprite ImgSprite;
        private UI2DSprite ImgLabel;
        private Item item = new Item();
        public override void Initialize()
        {
            _borderSprite = Extension.AddUISprite(gameObject,"q0", 28, UnityEngine.Vector2.zero);
            ImgSprite = Extension.AddUISprite(Extension.AddGo(gameObject, "b"),"q0", 30, UnityEngine.Vector2.zero, new UnityEngine.Vector4(0, 0, 0, 0),new UnityEngine.Vector2(0.111f,0.0625f));
           Extension.AddTrigger(_borderSprite, new EventDelegate(shows));
           
         }



        public void Sync(int id, string label, string desc, string itemName)
        {
             // The label object is created here, not in Initialize, so a cell has no label until
             // Sync runs.
             ImgLabel = Extension.AddUISprite(Extension.AddGo(gameObject, "b"),label, 30,  new UnityEngine.Vector2(0f, -0.038f));
              if (id == 200)
              {
                  ImgSprite.sprite2D = Res.SpriteGet("item_sw");
              }
              else if (id ==201)
              {
                  ImgSprite.sprite2D = Res.SpriteGet("item_fm");
              }
              else if (id ==202)
              {
                  ImgSprite.sprite2D = Res.SpriteGet("icon110");
                   // Id 202 also gets a black backing at depth 27, just under the border at 28 and
                   // the image at 30.
                   var _bg = Extension.AddUISprite(Extension.AddGo(_borderSprite.gameObject, "bg"),"white", 27, UnityEngine.Vector2.zero,new UnityEngine.Vector4(10, 10, 10, 10),new UnityEngine.Vector2(0.129f,0.073f)); 
                 _bg.color=Color.black;
              }
              else
              {
                  ImgSprite.sprite2D = Res.SpriteGet(string.Format("item{0}", id));
              }
           
             ImgLabel.sprite2D = Res.SpriteGet(label);
            item.Desc = desc;
            item.Id = id;
            item.Name = itemName;
        }
        /// <summary>
        /// Before any Sync, this shows a default Item.
        /// </summary>
        public void shows()
        {
            ItemDetailPop.Instance.Show(item, false);
        }

    }
}
