/*
 * Styles one calendar cell as a small day (SetMin) or a large day (SetMax). Each call toggles the
 * two child objects, writes the day into both text meshes, and sets the tint and scale.
 */
using UnityEngine;

public class dayCalendar : MonoBehaviour
{
    public GameObject min;
    public GameObject max;
    public TextMesh num1;
    public TextMesh num2;
    public Color32 minColor;
    public Color32 maxColor;
    public Color32 lostDay;
    public Color32 normalDay;

    private void Start()
    {
    }

    public void SetMin(int day, int cday)
    {
        min.SetActive(true);
        max.SetActive(false);
        num1.text = day.ToString();
        num2.text = day.ToString();
        GetComponent<SpriteRenderer>().color = minColor;
        transform.localScale = new Vector2(0.7f, 0.7f);
        // Only days before cday get the lostDay colour; for other days SetMin leaves the text
        // colour as it was.
        if (day >= cday)
            return;
        num1.color = lostDay;
        num2.color = lostDay;
    }

    public void SetMax(int day)
    {
        min.SetActive(false);
        max.SetActive(true);
        num1.text = day.ToString();
        num2.text = day.ToString();
        GetComponent<SpriteRenderer>().color = maxColor;
        transform.localScale = new Vector2(1f, 1f);
        num1.color = normalDay;
        num2.color = normalDay;
    }

    private void Update()
    {
    }
}
