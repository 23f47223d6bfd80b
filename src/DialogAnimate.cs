using UnityEngine;

/// <summary>
/// GameController keeps a field of this type and calls nothing on it; it animates the bill box
/// itself in paperAnimation.
/// </summary>
public class DialogAnimate : MonoBehaviour 
{
}
