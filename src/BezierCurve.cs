/*
 * Evaluates a cubic Bézier curve from exactly four control points and samples it into N + 1
 * points, which Draw joins into a Scene-view polyline. Replacing the point array or one point
 * through the indexer resamples at once. Changing the step count does not, so Invalidate must be
 * called afterwards.
 */
using System;
using UnityEngine;

public class BezierCurve
{
    private Vector2[] dataPoints;
    /// <summary>
    /// Segment count; sampling produces N + 1 points.
    /// </summary>
    public int N = 40;

    public int countStep
    {
        get => N;
        // Clamps to a minimum of 4, so 2 becomes 4 and 20 stays 20. Writing N directly skips this
        // clamp.
        set
        {
            N = value;
            if (N >= 4)
                return;
            N = 4;
        }
    }

    public Vector2[] DrawingPoints { get; private set; }

    public Vector2[] DataPoints
    {
        get => dataPoints;
        set
        {
            if (value.Length != 4)
                throw new ArgumentOutOfRangeException();
            dataPoints = value;
            Invalidate();
        }
    }

    public Vector2 this[int i]
    {
        get => dataPoints[i];
        set
        {
            dataPoints[i] = value;
            Invalidate();
        }
    }

    public BezierCurve(Vector2[] points)
    {
        if (points.Length != 4)
            throw new ArgumentOutOfRangeException();
        dataPoints = points;
        Invalidate();
    }

    public void Invalidate()
    {
        // t advances by 1/N from 0. With N = 4 the samples are at t = 0, 0.25, 0.5, 0.75 and 1.
        DrawingPoints = new Vector2[N + 1];
        float step = 1f / N;
        float t = 0.0f;
        for (int index = 0; index <= N; ++index)
        {
            DrawingPoints[index] = B(t);
            t += step;
        }
    }

    private Vector2 B(float t)
    {
        // Bernstein weights for the four points. They sum to 1, so B(0) is point 0 and B(1) is
        // point 3.
        float b0 = (float)(1.0 - t) * (1f - t) * (1f - t);
        float b1 = (float)((1.0 - t) * (1.0 - t) * 3.0) * t;
        float b2 = (1f - t) * t * 3f * t;
        float b3 = t * t * t;
        return new Vector2((float)((double)b0 * dataPoints[0].x + (double)b1 * dataPoints[1].x + (double)b2 * dataPoints[2].x + (double)b3 * dataPoints[3].x), (float)((double)b0 * dataPoints[0].y + (double)b1 * dataPoints[1].y + (double)b2 * dataPoints[2].y + (double)b3 * dataPoints[3].y));
    }

    public void Draw()
    {
        // Starting at the first sample makes the first line zero length, so each later sample
        // joins the one before it.
        Vector2 start = Vector2.zero;
        if (DrawingPoints.Length > 0)
            start = DrawingPoints[0];
        foreach (Vector2 drawingPoint in DrawingPoints)
        {
            Debug.DrawLine(start, drawingPoint);
            start = drawingPoint;
        }
    }
}
