using UnityEngine;

public class maniID : MonoBehaviour
{
    public int id;
}

public class curveDraw : MonoBehaviour
{
    public BezierCurve bezier;
    public GameObject[] manipulators;
    public Vector2[] points = new Vector2[4];
    public int countSteps = 40;
    public maniID selectedID;

    private void Start()
    {
        bezier = new BezierCurve(points);
        manipulators = new GameObject[points.Length];
        for (int index = 0; index < manipulators.Length; ++index)
        {
            manipulators[index] = new GameObject();
            manipulators[index].name = "manipulator-" + (index + 1);
            manipulators[index].AddComponent<CircleCollider2D>().radius = 0.2f;
            manipulators[index].transform.position = (Vector3)points[index];
            manipulators[index].AddComponent<maniID>().id = index;
        }
    }

    private void Update()
    {
        bezier.N = countSteps;
        for (int index = 0; index < points.Length; ++index)
        {
            points[index] = (Vector2)manipulators[index].transform.position;
            bezier.DataPoints[index] = points[index];
            Vector2 vector2_1 = new Vector2(points[index].x - 0.1f, points[index].y - 0.1f);
            Vector2 vector2_2 = new Vector2(points[index].x + 0.1f, points[index].y + 0.1f);
            Vector2 vector2_3 = new Vector2(points[index].x + 0.1f, points[index].y - 0.1f);
            Vector2 vector2_4 = new Vector2(points[index].x - 0.1f, points[index].y + 0.1f);
            Debug.DrawLine((Vector3)vector2_1, (Vector3)vector2_2, new Color32(255, 50, 50, 255));
            Debug.DrawLine((Vector3)vector2_3, (Vector3)vector2_4, new Color32(255, 50, 50, 255));
        }
        bezier.Invalidate();
        bezier.Draw();
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D raycastHit2D = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), (Vector2)Vector3.forward);
            if ((Object)raycastHit2D.collider != (Object)null && (Object)raycastHit2D.collider.GetComponent<maniID>() != (Object)null)
                selectedID = raycastHit2D.collider.GetComponent<maniID>();
        }
        if (Input.GetMouseButton(0) && (Object)selectedID != (Object)null)
            selectedID.gameObject.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (!Input.GetMouseButtonUp(0))
            return;
        selectedID = null;
    }
}
