// Stand-in for the NGUI kit: the widgets, tweens and lists the game's scripts touch; each only keeps the values set on it.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public Color color { get; set; }
	public int depth { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
	public int fontSize { get; set; }
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
	public UIAtlas atlas { get; set; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
}

public class UIProgressBar : MonoBehaviour
{
	public float value { get; set; }
}

public class UISlider : UIProgressBar
{
}

public class UIButton : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UICenterOnChild : MonoBehaviour
{
}

public class UITweener : MonoBehaviour
{
	public float duration;
	/// <summary>
	/// This body is empty here; in NGUI it sets the tween back to its start.
	/// </summary>
	public void ResetToBeginning() { }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public class TweenHeight : UITweener
{
	public int from;
	public int to;
}
