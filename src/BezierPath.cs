using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Smooths sampled stroke points into a chain of cubic Bezier curves and returns points along them.
/// Every curve gives the same number of points, so the drawing point count only grows as sampled
/// points are added (StrokeRenderer never shrinks its buffer).
/// </summary>
public class BezierPath
{
	private const int SEGMENTS_PER_CURVE = 10;

	private List<Vector3> controlPoints = new List<Vector3>();
	private int curveCount = 0;

	/// <summary>
	/// Keeps each point at least minSqrDist (squared) away from the last kept one; points are only
	/// ever kept from the front, so adding points never drops an earlier one. maxSqrDist is not
	/// used: every curve gets the same number of points however long it is. scale sets how far the
	/// control points reach along the neighbours' direction.
	/// </summary>
	public void SamplePoints(List<Vector3> sourcePoints, float minSqrDist, float maxSqrDist, float scale)
	{
		List<Vector3> samplePoints = new List<Vector3>();
		for (int i = 0; i < sourcePoints.Count; i++)
		{
			if (samplePoints.Count == 0 || (sourcePoints[i] - samplePoints[samplePoints.Count - 1]).sqrMagnitude >= minSqrDist)
			{
				samplePoints.Add(sourcePoints[i]);
			}
		}
		Interpolate(samplePoints, scale);
	}

	/// <summary>
	/// Four control points per curve: the two ends and one inner point beside each end, along the
	/// direction from the previous to the next sampled point.
	/// </summary>
	private void Interpolate(List<Vector3> segmentPoints, float scale)
	{
		controlPoints.Clear();
		curveCount = 0;
		if (segmentPoints.Count == 1)
		{
			controlPoints.Add(segmentPoints[0]);
			return;
		}
		for (int i = 0; i < segmentPoints.Count - 1; i++)
		{
			Vector3 p0 = segmentPoints[i];
			Vector3 p1 = segmentPoints[i + 1];
			Vector3 before = i > 0 ? segmentPoints[i - 1] : p0;
			Vector3 after = i + 2 < segmentPoints.Count ? segmentPoints[i + 2] : p1;
			// At the ends the missing neighbour is the end itself, so the curve leaves straight.
			Vector3 tangent0 = (p1 - before) * (i > 0 ? 0.5f : 1f);
			Vector3 tangent1 = (after - p0) * (i + 2 < segmentPoints.Count ? 0.5f : 1f);
			controlPoints.Add(p0);
			controlPoints.Add(p0 + tangent0 * scale);
			controlPoints.Add(p1 - tangent1 * scale);
			controlPoints.Add(p1);
			curveCount++;
		}
	}

	private Vector3 CalculateBezierPoint(int curveIndex, float t)
	{
		int nodeIndex = curveIndex * 4;
		Vector3 p0 = controlPoints[nodeIndex];
		Vector3 p1 = controlPoints[nodeIndex + 1];
		Vector3 p2 = controlPoints[nodeIndex + 2];
		Vector3 p3 = controlPoints[nodeIndex + 3];
		float u = 1 - t;
		return u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
	}

	/// <summary>
	/// SEGMENTS_PER_CURVE points per curve plus the last end: n sampled points give
	/// (n-1)*SEGMENTS_PER_CURVE+1 points, one point gives itself and none gives an empty list.
	/// </summary>
	public List<Vector3> GetDrawingPoints3()
	{
		List<Vector3> drawingPoints = new List<Vector3>();
		if (curveCount == 0)
		{
			drawingPoints.AddRange(controlPoints);
			return drawingPoints;
		}
		for (int curveIndex = 0; curveIndex < curveCount; curveIndex++)
		{
			for (int j = 0; j < SEGMENTS_PER_CURVE; j++)
			{
				drawingPoints.Add(CalculateBezierPoint(curveIndex, j / (float)SEGMENTS_PER_CURVE));
			}
		}
		drawingPoints.Add(controlPoints[controlPoints.Count - 1]);
		return drawingPoints;
	}
}
