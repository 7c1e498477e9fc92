/*
 * Builds a small panel of two icon sprites, each carrying a number label, plus a marker sprite
 * below them; Sync then rewrites both numbers and shows or hides the marker. Initialize has to run
 * before Sync, because Sync writes to the fields that Initialize creates.
 */
using Assets.Game.Util;

public class BigWheelIntro : Assets.Game.Component.JXComponent
{
    private UILabel _bgUpT;
    private UILabel _bgDownT;
    private UI2DSprite _ToRight;

    public override void Initialize()
    {
        var up = Extension.AddUISprite(Extension.AddGo(gameObject, "up"),"icon19", 7, new UnityEngine.Vector2(0, -0.005f),  new UnityEngine.Vector4(24, 24, 24, 24), new UnityEngine.Vector2(0.092f, 0.025f));
        var down = Extension.AddUISprite(Extension.AddGo(gameObject, "down"),"icon19", 7, new UnityEngine.Vector2(0, -0.044f), new UnityEngine.Vector4(24, 24, 24, 24), new UnityEngine.Vector2(0.092f, 0.025f));
        _bgUpT = Extension.AddTTLabel(Extension.AddGo(up.gameObject, "upt"), Res.Msyh, 0.016f,
            new UnityEngine.Vector2(0, 0), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
            UIWidget.Pivot.Center);
        _bgDownT = Extension.AddTTLabel(Extension.AddGo(down.gameObject, "upt"), Res.Msyh, 0.016f,
            new UnityEngine.Vector2(0, 0), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
            UIWidget.Pivot.Center);
        // The "[510800]" prefix is an NGUI color tag; 6 and 1 are the values shown until the first
        // Sync.
        _bgUpT.text = "[510800]6";
        _bgDownT.text = "[510800]1";
        _ToRight = Extension.AddUISprite(Extension.AddGo(gameObject, "true"),"bigwheel_true", 7, new UnityEngine.Vector2(0, -0.066f));
	}

    public void Sync(int up,int down, bool Right)
    {
        _bgUpT.text =  string.Format("[510800]{0}",up);
        _bgDownT.text = string.Format("[510800]{0}", down);
        // The marker's visibility follows Right directly, so every Sync sets it one way or the
        // other.
        if (Right)
        {
            _ToRight.gameObject.SetActive(true);
        }
        else
        {
            _ToRight.gameObject.SetActive(false);
        }
        
    }
}
