// Stand-in for MegaFiers (MegaStretch, MegaBend mesh deformers): plain components that hold the values the
// scripts set; they deform no mesh (that is the renderer's part, which the stand-in does not draw).
using UnityEngine;

public class MegaStretch : MonoBehaviour
{
	public float from;
	public float amount;
}

public class MegaBend : MonoBehaviour
{
	public float angle;
}
