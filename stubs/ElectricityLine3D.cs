// Stand-in for the ElectricityLine3D line effect: keeps the polyline it is given.
using UnityEngine;

public class ElectricityLine3D : MonoBehaviour
{
	private Vector3[] points = new Vector3[0];

	public void SetPoints(params Vector3[] points) { this.points = points == null ? new Vector3[0] : (Vector3[])points.Clone(); }

	public void Clear() { points = new Vector3[0]; }
}
