using System;
using UnityEngine;

public class BezierCurve
{
    private Vector2[] dataPoints;
    public int N = 40;

    public int countStep
    {
        get => N;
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
        DrawingPoints = new Vector2[N + 1];
        float num1 = 1f / N;
        float t = 0.0f;
        for (int index = 0; index <= N; ++index)
        {
            DrawingPoints[index] = B(t);
            t += num1;
        }
    }

    private Vector2 B(float t)
    {
        float num1 = (float)(1.0 - t) * (1f - t) * (1f - t);
        float num2 = (float)((1.0 - t) * (1.0 - t) * 3.0) * t;
        float num3 = (1f - t) * t * 3f * t;
        float num4 = t * t * t;
        return new Vector2((float)((double)num1 * dataPoints[0].x + (double)num2 * dataPoints[1].x + (double)num3 * dataPoints[2].x + (double)num4 * dataPoints[3].x), (float)((double)num1 * dataPoints[0].y + (double)num2 * dataPoints[1].y + (double)num3 * dataPoints[2].y + (double)num4 * dataPoints[3].y));
    }

    public void Draw()
    {
        Vector2 start = Vector2.zero;
        if (DrawingPoints.Length > 0)
            start = DrawingPoints[0];
        foreach (Vector2 drawingPoint in DrawingPoints)
        {
            Debug.DrawLine((Vector3)start, (Vector3)drawingPoint);
            start = drawingPoint;
        }
    }
}
