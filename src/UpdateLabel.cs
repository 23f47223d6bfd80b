using UnityEngine;

/// <summary>
/// Writes a HUD value, as a whole number, into the TextMesh beside it.
/// </summary>
public class UpdateLabel : MonoBehaviour 
{
	// The population stands alone: the worldText label is its caption.
	public void ChangePopLabel (double value)
	{
		GetComponent<TextMesh> ().text = value.ToString ("0");
	}
	
	public void ChangeRateLabel (double value)
	{
		GetComponent<TextMesh> ().text = "Rating: " + value.ToString ("0");
	}
	
	public void ChangeHiLabel (double value)
	{
		GetComponent<TextMesh> ().text = "High Score: " + value.ToString ("0");
	}
}
