// Stand-in for Unity Standard Assets' WaypointCircuit (not here): the closed loop through its waypoints (its children, in order) and the position at a distance along it.
using UnityEngine;

namespace UnityStandardAssets.Utility {
	public class WaypointCircuit : MonoBehaviour {
		// The loop's corners: each waypoint's position, then the first again to close it.
		public Vector3[] points;
		float[] distances;

		public Transform[] Waypoints {
			get {
				Transform[] waypoints = new Transform[transform.childCount];
				for (int i = 0; i < waypoints.Length; i++)
					waypoints[i] = transform.GetChild(i);
				return waypoints;
			}
		}

		public Vector3 GetRoutePosition(float dist) {
			CachePositionsAndDistances();
			int n = points.Length - 1;
			if (n <= 0)
				return transform.position;
			float length = distances[n];
			if (length <= 0f)
				return points[0];
			dist %= length;
			if (dist < 0f)
				dist += length;
			int i = 0;
			while (i < n - 1 && distances[i + 1] <= dist)
				i++;
			float segment = distances[i + 1] - distances[i];
			return segment > 0f ? Vector3.Lerp(points[i], points[i + 1], (dist - distances[i]) / segment) : points[i];
		}

		void CachePositionsAndDistances() {
			Transform[] waypoints = Waypoints;
			if (points != null && distances != null && points.Length == waypoints.Length + 1) {
				bool stale = false;
				for (int i = 0; i < waypoints.Length && !stale; i++)
					stale = points[i] != waypoints[i].position;
				if (!stale)
					return;
			}
			points = new Vector3[waypoints.Length + 1];
			distances = new float[waypoints.Length + 1];
			for (int i = 0; i < points.Length; i++) {
				points[i] = waypoints.Length > 0 ? waypoints[i % waypoints.Length].position : transform.position;
				distances[i] = i == 0 ? 0f : distances[i - 1] + (points[i] - points[i - 1]).magnitude;
			}
		}
	}
}
