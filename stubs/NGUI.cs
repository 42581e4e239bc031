// Stand-in for the three NGUI widgets the project uses: they hold their values; nothing draws them.
using UnityEngine;

public class UI2DSprite : MonoBehaviour {
	public Sprite sprite2D;
	public float fillAmount = 1;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
	public Rect uvRect = new Rect (0, 0, 1, 1);
}

public class UILabel : MonoBehaviour {
	public string text = "";
}
