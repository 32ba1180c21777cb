using UnityEngine;

namespace EvdaVan.MobileSnapSHOT{
	/// <summary>
	/// Routes FingerGestures taps: while a run sequence is picked a tap on a strip collider adds that
	/// strip to the sequence; otherwise the point hit moves the waypoint cursor.
	/// </summary>
	public class TapScript : MonoBehaviour {

		void OnTap(TapGesture gesture)
		{
			if (gesture.Selection == null)
				return;

			if (ConfigurationFilesLoader.SnapShotInteraction_Instance.IsPickSequence) {
				if (gesture.Selection.name.Contains ("Strip Collider")) {
					// id, sectionId, legId, userId
					string[] stripColliderInfo = FlyPlanStrip.GetStripColliderInfo (gesture.Selection.name);
					SequenceButtonScript.AddLineToSequence (int.Parse (stripColliderInfo [0]), gesture.Raycast.Hit3D.point, int.Parse (stripColliderInfo [2]));
				}
			} else
				ConfigurationFilesLoader.SnapShotInteraction_Instance.MoveCursor (gesture.Raycast.Hit3D.point);
		}
	}
}
