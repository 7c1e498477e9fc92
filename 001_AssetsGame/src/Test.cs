/*
 * Debug behaviour: pressing A clones the "TT" prefab from Resources under this object and fills
 * its first two SpriteRenderers with sprites from Res.
 */
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Game
{
	public class Test:MonoBehaviour
	{
		GameObject _tt=null;
		protected void Start()
		{
			_tt=Resources.Load("TT")as GameObject;
		}
		protected void Update()
		{
			if(Input.GetKeyDown(KeyCode.A))
			{
				var t=Object.Instantiate(_tt)as GameObject;
				t.transform.parent=transform;
				// The prefab needs at least two SpriteRenderers among its children, or s[1]
				// throws.
				var s=t.GetComponentsInChildren<SpriteRenderer>();
				s[0].sprite=Res.SpriteGet("icon44");
				s[1].sprite=Res.MBGSprites["c10"];
			}
		}
	}
}
