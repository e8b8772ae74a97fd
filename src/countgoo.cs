/*
 * At Start, takes this object's direct child count as the goo total for hud.Manager and the
 * player's maxgoo.
 */
using UnityEngine;

public class countgoo : MonoBehaviour 
{
	int totalgoo = 0;	
	
	void Awake () {}
	
	void Start () 
	{
		hud.Manager.numberofgoo = transform.childCount;
		Level.Manager.Player.maxgoo = hud.Manager.numberofgoo;
	}
	
	void Update () {}	
}
