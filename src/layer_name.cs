/*
 * Applies the chosen sorting layer and order to this object's Renderer, also in edit mode,
 * re-applying in LateUpdate only when either field changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class layer_name : MonoBehaviour 
{
	public string name_layer;
	public int id;

	string oldname;
	int oldid;
	
	void Awake () 
	{
		GetComponent<Renderer> ().sortingLayerName = name_layer;
		GetComponent<Renderer> ().sortingOrder = id;
	}

	void LateUpdate ()
	{
		if (name_layer != oldname || id != oldid) 
		{
			GetComponent<Renderer> ().sortingLayerName = name_layer;
			GetComponent<Renderer> ().sortingOrder = id;
			oldname = name_layer;
			oldid = id;
		}
	}
}
