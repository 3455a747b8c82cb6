/*
 * Orbits the camera around Target and pulls it closer when terrain blocks the view. Pinch zoom
 * only works when the selection is on the player layer. Drag and pinch handlers only record a
 * pending pitch step in thisMove or a new DesiredDistance. LateUpdate uses the pending step once,
 * clears it, and rebuilds the pose every frame. SetTransform snaps that state to an explicit pose.
 */
using UnityEngine;

namespace GameModel.Control
{
   public class RunCamera : ActorCameraBase
	{
		public float FocusOffsetY = 1f;
		public float DefaultDistance = 5f;
		public float MaxDistance = 20f;
		public float MinDistance = 0.6f;
		//x y
		public float SpeedX = 250f;
		public float SpeedY = 120f;
		public int MinLimitX = 3;
		public int MaxLimitX = 80;
		public int SpeedZoom = 40;
		public float RotationDampening = 3f;
		public float ZoomDampening = 10f;
		public float CurDistance;
		public float DesiredDistance;
		public float correctedDistance;
		public float CurX = 0;
		public float CurY = 0;
		public float DesiredX;
		public float DesiredY;
		
		public bool lazyMove = true;
		

		#region inherented
		protected override void Initialize()
		{
 		}
		public override void OnTouchDrag(DragGesture gesture)
		{
 			if(((Gesture)gesture).Fingers.Count>=2)
				return;
				
			// Only the vertical drag is used, and it becomes pitch, so this camera never changes
			// yaw from input. The value is negated, so dragging up lowers CurX.
			thisMove = new Vector2(-gesture.DeltaMove.y, 0);
 		}
		
		public override void OnPinch(PinchGesture gesture)
		{
 			if(((Gesture)gesture).Selection == null||((Gesture)gesture).Selection.layer != SceneManager.PlayerLayer)
				return;
			
			FingerGestures.FingerList fingers = ((Gesture)gesture).Fingers;
			if(fingers.Count<2)
				return;
				
         	// Pinches whose two fingers started more than 600 pixels apart are ignored.
         	if(Vector2.Distance(fingers[0].StartPosition,fingers[1].StartPosition)>600)
				return;

			float delta = gesture.Delta;
			// The step scales with the current distance, so zooming feels proportional. With delta
			// 10, deltaTime 0.02, SpeedZoom 40 and distance 5, the step is 10*0.03*0.02*40*5 =
			// 1.2, giving 3.8.
			DesiredDistance -= delta * 0.03f * Time.deltaTime * SpeedZoom * Mathf.Abs(DesiredDistance);
			DesiredDistance = Mathf.Clamp(DesiredDistance, MinDistance, MaxDistance);	
		}
		
		public override void SetTransform (Vector3 position, Quaternion rotation)
		{
			Transform.position = position;
			Transform.rotation = rotation;
			
			Vector3 angles = Transform.eulerAngles;   
            
			CurX = angles.x;
			CurY = angles.y;
			
			var tmpDistance = Vector3.Distance(position,Target.transform.position );
			CurDistance = tmpDistance;
			DesiredDistance = tmpDistance;
			correctedDistance = DesiredDistance;
			thisMove = Vector3.zero;
			
			// CurDistance keeps the unclamped measured value, so LateUpdate eases from the given
			// pose toward the clamped distance.
			DesiredDistance = Mathf.Clamp(DesiredDistance, MinDistance, MaxDistance);
		}
		Vector2 thisMove = Vector2.zero;
		public override void LateUpdate ()
		{
			// While Locked is set, even terrain correction stops.
			if(!Target || Locked)
				return;
			
			if (thisMove != Vector2.zero)
			{
				CurX += thisMove.x * SpeedX * 0.01f;
				CurY -= thisMove.y * SpeedY * 0.01f;
				thisMove = Vector3.zero;
			}
			
	 		CurX = ClampAngle(CurX, MinLimitX, MaxLimitX);
					
			Quaternion rotation = Quaternion.Euler(CurX, CurY, 0);
			
			correctedDistance = DesiredDistance;
			
 			Vector3 position = Target.position - (rotation * Vector3.forward * DesiredDistance + new Vector3(0, -FocusOffsetY , 0));
			
			RaycastHit hit;
			Vector3 sPos = new Vector3(Target.position.x,Target.position.y + FocusOffsetY, Target.position.z);
			bool flag = false;
			// The line runs from the raised focus point to the wanted camera spot. A TerrainMask
			// hit shortens the distance to the hit point.
			if (Physics.Linecast(sPos, position, out hit,SceneManager.TerrainMask))
			{
				position = hit.point;
				correctedDistance = Vector3.Distance(sPos, position);
				flag = true;
			}
			
			// A blocking hit that is no farther than the current distance snaps in at once, so the
			// camera stays in front of terrain. Other changes ease by ZoomDampening*deltaTime, so
			// at 0.02s a distance of 2 heading for 5 becomes 2.6.
			CurDistance = flag && correctedDistance <= CurDistance ? correctedDistance : Mathf.Lerp(CurDistance, correctedDistance, Time.deltaTime * ZoomDampening);
				
			position = Target.position - (rotation * Vector3.forward * CurDistance + new Vector3(0, -FocusOffsetY-0.05f , 0));
			
			Transform.rotation = rotation;
			Transform.position = position;
 		} 
		#endregion
 		
 	}
 }
