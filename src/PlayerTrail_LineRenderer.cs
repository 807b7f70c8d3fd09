/*
 * Trail variant with a line renderer and a path-point list, shown in the editor as green wire
 * spheres of radius 0.25; the last point starts at root.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTrail_LineRenderer : PlayerTrail
{
    public LineRenderer lineRenderer;
    List<Vector3> pathPoints = new List<Vector3>();
    private Vector3 lastPointAdd = Vector3.zero;

    private void Start()
    {
        lastPointAdd = root.position;
    }
        
	void Update()
	{
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        for (int i = 0; i < pathPoints.Count; i++)
        {
			 Gizmos.DrawWireSphere(pathPoints[i], 0.25f);
		}
    }
}
