using UnityEngine;

//скрипт для задания сортировочных слоев для спрайт рендереров

[ExecuteInEditMode]
public class layerMode : MonoBehaviour {

	public string layer;
	public int order;
	public Renderer rend;

	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer> ();
		if(rend.sortingLayerName!=layer || rend.sortingOrder!=order)
		{
			rend.sortingLayerName = layer;
			rend.sortingOrder = order;
		}
	}
	
	// Update is called once per frame
	/// Обновялет иначе в редакторе не обновлятеся сортировочный слой
  void Update () {
		if(rend.sortingLayerName!=layer || rend.sortingOrder!=order)
		{
			
			if(GetComponent<Renderer>() != rend)
				rend = GetComponent<Renderer> ();
			rend.sortingLayerName = layer;
			rend.sortingOrder = order;
		}
	}
}
