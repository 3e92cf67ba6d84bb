/*
 * Moves its object backwards along a sampled Bézier path, from the last sample to the first, one
 * segment at a time. The object rotates and shrinks with progress, and at the end it credits a
 * star to starBar and destroys itself. Init must run first, followed by SetPoints or the endpoint
 * setters, which add the path length to allDist before Update relies on it. Each segment lasts its
 * length times speed.
 */
using UnityEngine;

public class curvePathSeek : MonoBehaviour
{
    public BezierCurve bezier;
    public Vector2[] points = new Vector2[4];
    public int id;
    public float time;
    public float dist;
    public Vector2 oldPos;
    public Vector2 newPos;
    public float t;
    public float speed;
    public float allDist;
    public float curdist;
    private bool destroy;

    public void Init()
    {
        points = new Vector2[4];
        // The inner control points are fixed; points 0 and 3 stay zero until the endpoints are
        // set.
        points[1] = new Vector2(-9.37f, 2.25f);
        points[2] = new Vector2(-9.08f, 2.42f);
        bezier = new BezierCurve(points);
        // 20 segments give 21 samples, so travel starts at index 20.
        bezier.countStep = 20;
        bezier.Invalidate();
        id = bezier.DrawingPoints.Length - 1;
        speed = 0.1f;
    }

    public void SetPoints(Vector2 startPoint, Vector2 endPoint)
    {
        // The start goes into point 3 because travel runs from the last sample down to sample 0.
        points[0] = endPoint;
        points[3] = startPoint;
        bezier.Invalidate();
        Vector2 previous = bezier.DrawingPoints[0];
        for (int index = 0; index < bezier.DrawingPoints.Length; ++index)
        {
            // Sums the polyline length; the first iteration adds zero. The total is added to
            // allDist rather than replacing it.
            allDist += Vector2.Distance(bezier.DrawingPoints[index], previous);
            previous = bezier.DrawingPoints[index];
        }
    }

    public void setEndtPoint(Vector2 point)
    {
        points[0] = point;
        bezier.Invalidate();
        Vector2 previous = bezier.DrawingPoints[0];
        for (int index = 0; index < bezier.DrawingPoints.Length; ++index)
        {
            allDist += Vector2.Distance(bezier.DrawingPoints[index], previous);
            previous = bezier.DrawingPoints[index];
        }
    }

    public void setStartPoint(Vector2 point)
    {
        points[3] = point;
        bezier.Invalidate();
        Vector2 previous = bezier.DrawingPoints[0];
        for (int index = 0; index < bezier.DrawingPoints.Length; ++index)
        {
            allDist += Vector2.Distance(bezier.DrawingPoints[index], previous);
            previous = bezier.DrawingPoints[index];
        }
    }

    private void Update()
    {
        bezier.Draw();
        // The current segment ends at time and lasts dist * speed seconds. For example, dist 0.5
        // and speed 0.1 give 0.05 s, and with 0.025 s left t is 0.5.
        this.t = (float)(1.0 - ((double)time - (double)Time.time) / ((double)dist * (double)speed));
        if (this.t < 0.0f)
            this.t = 0.0f;
        if (this.t > 1f)
            this.t = 1f;
        transform.position = Vector2.Lerp(oldPos, newPos, this.t);
        // When a segment finishes and an earlier sample remains, the next segment is scheduled.
        // The speed factor grows by 0.005 per segment, and past 60% of the path it changes by a
        // net -0.005. If it drops below 0, it is reset to 0.01.
        if (id - 1 >= 0 && this.t >= 1f)
        {
            dist = Vector2.Distance(bezier.DrawingPoints[id], bezier.DrawingPoints[id - 1]);
            speed += 0.005f;
            if ((double)curdist / (double)allDist > 0.600000023841858)
            {
                speed -= 0.01f;
                if (speed < 0.0f)
                    speed = 0.01f;
            }
            time = Time.time + dist * speed;
            oldPos = bezier.DrawingPoints[id];
            newPos = bezier.DrawingPoints[id - 1];
            --id;
        }
        curdist = 0.0f;
        // Progress equals the lengths of completed segments plus the part of the current segment
        // already covered.
        for (int index = bezier.DrawingPoints.Length - 1; index > id + 1; --index)
            curdist += Vector2.Distance(bezier.DrawingPoints[index], bezier.DrawingPoints[index - 1]);
        curdist += dist - Vector2.Distance(transform.position, newPos);
        // As progress goes from 0 to 1, rotation goes from 0 to 360 degrees and scale goes from 1
        // to 0.4.
        transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, Mathf.Lerp(0.0f, 360f, curdist / allDist)));
        transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero + new Vector3(0.4f, 0.4f), curdist / allDist);
        // Fires once, when the first sample is reached. The flag blocks repeats, and the sprite is
        // hidden now while the object is destroyed a second later.
        if (id != 0 || this.t != 1f || destroy)
            return;
        destroy = true;
        starBar.instance.AddStar();
        Destroy(gameObject, 1f);
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }
}
