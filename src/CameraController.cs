using UnityEngine;
using System.Collections;

/// <summary>
/// Marks the main camera of a level; playerController fetches it, nothing of it is called.
/// </summary>
public class CameraController : MonoBehaviour 
{
}
