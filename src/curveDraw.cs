/*
 * Interactive Bézier editor. Start creates one clickable marker per control point, and the mouse
 * can drag those markers. Each frame, the marker positions are copied into points, the curve is
 * resampled and drawn, and a red cross marks each control point. maniID stores a marker's index so
 * a raycast hit can be traced back to it.
 */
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
        // The curve keeps this same points array, so the inspector array must hold exactly four
        // entries or the constructor throws.
        bezier = new BezierCurve(points);
        manipulators = new GameObject[points.Length];
        for (int index = 0; index < manipulators.Length; ++index)
        {
            manipulators[index] = new GameObject();
            manipulators[index].name = "manipulator-" + (index + 1);
            // This 0.2-radius collider is what the mouse raycast hits.
            manipulators[index].AddComponent<CircleCollider2D>().radius = 0.2f;
            manipulators[index].transform.position = points[index];
            manipulators[index].AddComponent<maniID>().id = index;
        }
    }

    private void Update()
    {
        // Writes N directly, bypassing the minimum of 4 in countStep. The Invalidate below applies
        // the new count.
        bezier.N = countSteps;
        for (int index = 0; index < points.Length; ++index)
        {
            points[index] = manipulators[index].transform.position;
            // Writes into the array returned by DataPoints instead of going through the indexer,
            // so nothing is resampled here. That is why Invalidate is called after the loop.
            bezier.DataPoints[index] = points[index];
            // The two diagonals of a 0.2-wide square centred on the point form the cross.
            Vector2 bottomLeft = new Vector2(points[index].x - 0.1f, points[index].y - 0.1f);
            Vector2 topRight = new Vector2(points[index].x + 0.1f, points[index].y + 0.1f);
            Vector2 bottomRight = new Vector2(points[index].x + 0.1f, points[index].y - 0.1f);
            Vector2 topLeft = new Vector2(points[index].x - 0.1f, points[index].y + 0.1f);
            Debug.DrawLine(bottomLeft, topRight, new Color32(255, 50, 50, 255));
            Debug.DrawLine(bottomRight, topLeft, new Color32(255, 50, 50, 255));
        }
        bezier.Invalidate();
        bezier.Draw();
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (hit.collider != null && hit.collider.GetComponent<maniID>() != null)
                selectedID = hit.collider.GetComponent<maniID>();
        }
        // The selected marker follows the cursor while the button is held; releasing the button
        // drops the selection.
        if (Input.GetMouseButton(0) && selectedID != null)
            selectedID.gameObject.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (!Input.GetMouseButtonUp(0))
            return;
        selectedID = null;
    }
}
