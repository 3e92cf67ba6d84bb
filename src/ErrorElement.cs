/*
 * Shows a given message through the assigned UI Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorElement : MonoBehaviour {
	public Text message;


	public void SetText(string text){
		message.text = text;
	}
}
