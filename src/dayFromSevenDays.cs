/*
 * Holds one day cell's box, texts and gem sprites for sevenDays to recolor.
 */
using UnityEngine;

public class dayFromSevenDays : MonoBehaviour {
    public SpriteRenderer boxDay;
    public TextMesh[] texts;
    public SpriteRenderer[] gems;

	void Start () {
	}
	
	void Update () {
	}
}
