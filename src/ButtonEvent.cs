using UnityEngine;
using System.Collections;

/// <summary>
/// A HUD button: when tapped (NGUI sends OnClick) it sends functionName with param to target.
/// Handlers without a parameter are called too; the param is then dropped.
/// </summary>
public class ButtonEvent : MonoBehaviour 
{
	public GameObject target;
	public string functionName;
	public string param = "";
	
	void OnClick()
	{
		if (target == null || string.IsNullOrEmpty(functionName))
			return;
		
		target.SendMessage(functionName, param, SendMessageOptions.DontRequireReceiver);
	}
}
