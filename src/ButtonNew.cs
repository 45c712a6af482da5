/*
 * Clicking this object's collider calls the method named methodToCall on control.
 */
using UnityEngine;

public class ButtonNew : MonoBehaviour 
{
	public MonoBehaviour control;
	
	public string methodToCall;

	void OnMouseDown()
	{
		control.Invoke(methodToCall, 0.0f);
	}
}
