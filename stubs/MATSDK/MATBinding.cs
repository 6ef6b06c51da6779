// Stand-in for the MAT (Mobile App Tracking) SDK binding (not here): records the package name, sessions and events it is given; sends nothing.
using System.Collections.Generic;

namespace MATSDK {
	public static class MATBinding {
		public static string PackageName;
		// Every measure in order: a session is recorded as the event "session", a named event as a MATEvent of that name.
		public static readonly List<MATEvent> Measured = new List<MATEvent>();

		// Test hook: forget everything recorded.
		public static void ResetForTest() {
			PackageName = null;
			Measured.Clear();
		}

		public static void Init(string advertiserId, string conversionKey) {
		}

		public static void SetPackageName(string packageName) {
			PackageName = packageName;
		}

		public static void SetDebugMode(bool debugMode) {
		}

		public static void SetAllowDuplicates(bool allowDuplicates) {
		}

		public static void MeasureSession() {
			Measured.Add(new MATEvent("session"));
		}

		public static void MeasureEvent(string eventName) {
			Measured.Add(new MATEvent(eventName));
		}

		public static void MeasureEvent(MATEvent matEvent) {
			Measured.Add(matEvent);
		}
	}
}
