// Stand-in for NGUI (widgets: UIWidget, UILabel, UISprite, UITexture, UIFont, UIDraggablePanel, UIGrid): plain,
// draws nothing; the widgets hold what the scripts set and read, and UIGrid lays out its children.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;

	// Sizes a sprite to its atlas art; the stand-in has no art, so the size stays as it is.
	public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
	public Material material;
}

public class UIFont : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 100f;
	public bool repositionNow;

	// The frame after repositionNow is set, the active children are put in a row along x, cellWidth apart,
	// in their order under the grid (y = 0, z kept), and the flag clears.
	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
			i++;
		}
	}
}
