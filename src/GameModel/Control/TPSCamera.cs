/*
 * Three orbit cameras that each keep pitch (CurX), yaw (CurY) and a distance from Target, and
 * rebuild the camera pose in LateUpdate. Input handlers only record a pending rotation in thisMove
 * or change DesiredDistance. LateUpdate applies the pending rotation once and clears it. TPSCamera
 * chooses between rotating and panning by platform and SceneCameraStatus. Its panning moves the
 * Target itself, and it also reads arrow keys. RoundCamera pulls in on terrain hits and re-aims
 * with LookAt. FreeCamera has no collision check and can restrict drags to yaw.
 */
using UnityEngine;

namespace GameModel.Control
{
	/// <summary>
	/// Scene camera whose panning moves Target across the horizontal plane, so the camera follows
	/// whatever point Target marks.
	/// </summary>
	public class TPSCamera : SceneCameraBase
	{
		public float FocusOffsetY = 1f;
		public float DefaultDistance = 5f;
		public float MaxDistance = 100f;
		public float MinDistance = 15f;
		//x y
		public float SpeedX = 15f;
		public float SpeedY = 20f;
		public int MinLimitX = 10;
		public int MaxLimitX = 80;
		public int SpeedZoom = 20;
		public float RotationDampening = 3f;
		public float ZoomDampening = 10f;
		public float CurDistance;
		public float DesiredDistance;
		public float correctedDistance;
		public float CurX = 0;
		public float CurY = 0;
		public float DesiredX;
		public float DesiredY;
		/// <summary>
		/// Holds the pose computed by the latest LateUpdate.
		/// </summary>
		private Vector3 position;
		
		public TPSCamera()
		{
			
		}
		

		#region inherented
		protected override void Initialize()
		{
			Transform.LookAt(Target);
			
			Vector3 angles = Transform.eulerAngles;   
            
			CurX = angles.x;
			CurY = angles.y;
			
			// DefaultDistance is not clamped here. MinDistance and MaxDistance only apply once
			// OnPinch or SetTransform runs.
			CurDistance = DefaultDistance;
			DesiredDistance = DefaultDistance;
			correctedDistance = DesiredDistance;
			
			// 自身有刚体,则将刚体的rotation功能取消,避免相机和刚体的rotation冲突
			if (Transform.GetComponent<Rigidbody>())
				Transform.GetComponent<Rigidbody>().freezeRotation = true;
			
			Transform.LookAt(Target);
		}
		public override void OnTouchDrag(DragGesture gesture)
		{
			if(Locked || PanelManager.IsPointerOverUI())
				return;
			
			// TranslationCamera reads panDelta rather than a parameter, so the delta must be
			// stored before any branch calls it.
			panDelta = gesture.DeltaMove;
			// On the Windows editor and player, mouse buttons pick the action. Other platforms use
			// the touch count instead.
			if(Application.platform ==RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
			   // In NoFollow, the left button rotates and the right button pans. Follow only
			   // rotates, and DreamCity only pans.
			   if (CurrentCameraStatus == SceneCameraStatus.NoFollow)
				{
					if (Input.GetMouseButton(0))
					{
						RotateCamera(gesture.DeltaMove);
					}
					else if (Input.GetMouseButton(1))
					{
						if (FingerGestures.Touches.Count == 1)
						{
							TranslationCamera();
						}
					}
				}
				else if (CurrentCameraStatus == SceneCameraStatus.Follow)
				{
				      if (Input.GetMouseButton(0))
					{
						RotateCamera(gesture.DeltaMove);
					}
				}
               else if(CurrentCameraStatus == SceneCameraStatus.DreamCity)
				{
					if(Input.GetMouseButton(1) )
					{
						if (FingerGestures.Touches.Count == 1)
						{
							TranslationCamera();
						}
					}
				}
			}
			else
			{
				if (CurrentCameraStatus == SceneCameraStatus.NoFollow)
				{
					// With two or more fingers, panning waits until the total drag exceeds 80 on
					// either axis, so small jitter does not move Target.
					if (FingerGestures.Touches.Count >= 2)
					{
						if(Mathf.Abs(gesture.TotalMove.x)>80 ||Mathf.Abs(gesture.TotalMove.y)>80 )
						{
							TranslationCamera();
						}
					}
					else
					{
						RotateCamera(gesture.DeltaMove);
					}
				}
				else if (CurrentCameraStatus == SceneCameraStatus.Follow)
				{
					// In Follow, only a one-finger drag rotates, and multi-finger drags do nothing
					// here.
					if (FingerGestures.Touches.Count== 1)
					{
						RotateCamera(gesture.DeltaMove);
					}
				}
				else if(CurrentCameraStatus == SceneCameraStatus.DreamCity)
				{
					// In DreamCity, a one-finger drag pans instead of rotating, using the same 80
					// threshold.
					if(FingerGestures.Touches.Count==1)
					{
						if(Mathf.Abs(gesture.TotalMove.x)>80 ||Mathf.Abs(gesture.TotalMove.y)>80 )
						{
							TranslationCamera();
						}
					}
				}
			}	
		}
		
		Vector2 thisMove = Vector2.zero;
		private void RotateCamera(Vector2 vec)
		{
			// Vertical drag becomes pitch and horizontal drag becomes yaw, both negated.
			thisMove = new Vector2(-vec.y, -vec.x);
		}
		
		private Vector3 mf = Vector3.zero;
		private Vector2 panDelta = Vector2.zero;
		private void TranslationCamera()
		{
		 	 // Panning reads the drag delta recorded by OnTouchDrag.
		 	 float translationX = panDelta.x * 0.015f;
			 float translationZ = panDelta.y * 0.015f;
			 // The clamp caps each call at 15 units before scaling. A raw delta of 2000 gives 30,
			 // which is capped to 15.
			 translationX = Mathf.Clamp(translationX, -15f,15f); 
			 translationZ = Mathf.Clamp(translationZ, -15f,15f);
		 
			 mf = Vector3.zero;
		     // Skipping zero input also keeps LookRotation from being handed a zero vector.
		     if(translationX !=0 || translationZ!=0)
			 {
				Vector3 forward = GameObject.transform.forward; 
				// The forward vector is flattened to the XZ plane, and the rotation applied to it
				// is built from a horizontal vector. The resulting move therefore never changes
				// Target's height.
				Vector3 newforward=new Vector3(forward.x,0,forward.z).normalized;
 				Vector3 newright = new Vector3(-translationX,0,-translationZ);

				// The pan step scales with DesiredDistance, so a zoomed-out camera moves the focus
				// farther per frame. At distance 50 and delta 1, the step is 0.015 * 50 * 0.01 =
				// 0.0075 per frame.
				mf= Quaternion.LookRotation(newright) * newforward * newright.magnitude*DesiredDistance*0.01f; 
                // Only Target moves; LateUpdate then places the camera around its new position.
                if (Target != null)
                    Target.position += mf;
			  }
		}
		public override void OnPinch(PinchGesture gesture)
		{
			FingerGestures.FingerList fingers = gesture.Fingers;
			if( Locked || PanelManager.IsPointerOverUI() || fingers.Count<2)
				return;
			float delta = gesture.Delta;
			// Mobile pinch deltas are scaled 60 times smaller than elsewhere. On desktop, delta 1,
			// deltaTime 0.02, SpeedZoom 20 and distance 50 give a step of 6. On mobile the same
			// input gives 0.1.
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				DesiredDistance -= delta * 0.005f * Time.deltaTime * SpeedZoom * Mathf.Abs(DesiredDistance);
			else
				DesiredDistance -= delta * 0.3f * Time.deltaTime * SpeedZoom * Mathf.Abs(DesiredDistance);
			DesiredDistance = Mathf.Clamp(DesiredDistance, MinDistance, MaxDistance);	
		}
		public override void SetTransform (Vector3 position, Quaternion rotation)
		{
			Transform.position = position;
			Transform.rotation = rotation;
			
			Vector3 angles = Transform.eulerAngles;   
            
			CurX = angles.x;
			CurY = angles.y;
			
			// Target must be set, because the new distance is measured from it.
			var tmpDistance = Vector3.Distance(position,Target.transform.position );
			CurDistance = tmpDistance;
			DesiredDistance = tmpDistance;
			correctedDistance = DesiredDistance;
			thisMove = Vector3.zero;
			
			DesiredDistance = Mathf.Clamp(DesiredDistance, MinDistance, MaxDistance);
		}
        public override void Update()
        {
            base.Update();
        }
        public override void LateUpdate ()
		{
			if(Target == null)
				return;
			
			// Each held key gives a step of 10. RightArrow is checked after LeftArrow, so it wins
			// when both are held, and DownArrow likewise wins over UpArrow.
			int tmpkey = 0;
			int tmpkey1= 0;
			
			if(Input.GetKey(KeyCode.LeftArrow))
			{
                tmpkey=10;
			}
			if(Input.GetKey(KeyCode.RightArrow))
			{
                tmpkey=-10;
			}
			
			if(Input.GetKey(KeyCode.UpArrow))
			{
                tmpkey1=10;
			}
			if(Input.GetKey(KeyCode.DownArrow))
			{
                tmpkey1=-10;
			}	
			
			if(tmpkey!=0 ||tmpkey1!=0)
				thisMove = new Vector2(tmpkey1,tmpkey);
			
			if(thisMove != Vector2.zero || CurrentCameraStatus == SceneCameraStatus.DreamCity)
			{
				// DreamCity overwrites the pitch step every frame, even with no input. It is
				// +20*15*0.01 = 3 degrees per frame while placing and -3 otherwise, so pitch
				// drifts to MaxLimitX or MinLimitX. The yaw step from a drag or key is kept.
				if(CurrentCameraStatus == SceneCameraStatus.DreamCity)
				{
					if(PanelManager.CurrentPlaceSceneObjectStatus == PanelManager.PlaceSceneObjectStatus.Placeing)
						thisMove.x = 20;
					else
						thisMove.x = -20;
				}
					
				CurX += thisMove.x * SpeedX * 0.01f; 
				CurY -= thisMove.y * SpeedY * 0.01f;
				thisMove = Vector3.zero;
			}
			
	 		// The pitch limits are read every frame, so SetMinLimitX and SetMaxLimitX take effect
	 		// on the next LateUpdate.
	 		CurX = ClampAngle(CurX, MinLimitX, MaxLimitX);
			Quaternion rotation = Quaternion.Euler(CurX, CurY, 0);
			correctedDistance = DesiredDistance;
			bool flag=false;
			// With flag false, CurDistance always eases toward DesiredDistance. At deltaTime 0.02
			// it covers 0.2 of the remaining gap per frame.
			CurDistance = flag && correctedDistance > CurDistance ? correctedDistance : Mathf.Lerp(CurDistance, correctedDistance, Time.deltaTime * ZoomDampening);
             
			// The camera sits CurDistance back along the view direction and FocusOffsetY + 0.05
			// above Target.
			position = Target.position - (rotation * Vector3.forward * CurDistance + new Vector3(0, -FocusOffsetY-0.05f, 0));
			
			Transform.rotation = rotation;
			Transform.position = position;
 		} 
 		#endregion
 		
 		public void SetMinLimitX(int min){
			MinLimitX = min;
		}
 		
		public void SetMaxLimitX(int max){
			MaxLimitX = max;
		}
    }
    
	
   /// <summary>
   /// Orbit camera that takes both drag axes, pulls in on terrain hits, and aims at a point just
   /// above Target.
   /// </summary>
   public class RoundCamera : ActorCameraBase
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
		
		public RoundCamera()
		{
			
		}
		

		#region inherented
		protected override void Initialize()
		{
			
			Transform.LookAt(Target);
			
			Vector3 angles = Transform.eulerAngles;   
            
			CurX = angles.x;
			CurY = angles.y;
			
			
			CurDistance = DefaultDistance;
			DesiredDistance = DefaultDistance;
			correctedDistance = DesiredDistance;
			
			// 自身有刚体,则将刚体的rotation功能取消,避免相机和刚体的rotation冲突
			if (Transform.GetComponent<Rigidbody>())
				Transform.GetComponent<Rigidbody>().freezeRotation = true;
			
			Transform.LookAt(Target);

     	}
		public override void OnTouchDrag(DragGesture gesture)
		{
			// Two-finger drags are left to OnPinch.
			if(((Gesture)gesture).Fingers.Count>=2)
				return;
				
			thisMove = new Vector2(-gesture.DeltaMove.y, -gesture.DeltaMove.x);
 	 	}
		
		public override void OnPinch(PinchGesture gesture)
		{
			// Zoom only reacts when the pinch selection is on the player layer.
			if(((Gesture)gesture).Selection == null||((Gesture)gesture).Selection.layer != SceneManager.PlayerLayer)
				return;
			FingerGestures.FingerList fingers = ((Gesture)gesture).Fingers;
			if(fingers.Count<2)
				return;
         	if(Vector2.Distance(fingers[0].StartPosition,fingers[1].StartPosition)>600)
				return;

			float delta = gesture.Delta;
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
			
			DesiredDistance = Mathf.Clamp(DesiredDistance, MinDistance, MaxDistance);
		}
		
		private Quaternion ltr;
		private Vector3 ltp = Vector3.zero;
		Vector2 thisMove = Vector2.zero;
		public override void LateUpdate ()
		{
			if(!Target)
				return;
			
			if (thisMove != Vector2.zero)
			{
				CurX += thisMove.x * SpeedX * 0.01f;
				CurY -= thisMove.y * SpeedY * 0.01f;
				thisMove = Vector3.zero;
			}
			
			ltp = Target.position;
			ltr = Target.rotation;
			
			
			CurX = ClampAngle(CurX, MinLimitX, MaxLimitX);
					
			Quaternion rotation = Quaternion.Euler(CurX, CurY, 0);
			
			correctedDistance = DesiredDistance;
			
 			Vector3 position = Target.position - (rotation * Vector3.forward * DesiredDistance + new Vector3(0, -FocusOffsetY , 0));
			
			Vector3 sPos = new Vector3(Target.position.x,Target.position.y + FocusOffsetY, Target.position.z);
			
			RaycastHit hit;
			bool flag = false;
			// A TerrainMask hit between the raised focus point and the wanted spot moves the
			// camera to the hit and shortens the distance.
			if (Physics.Linecast(sPos, position, out hit,SceneManager.TerrainMask))
			{
				position = hit.point;
				correctedDistance = Vector3.Distance(sPos, position);
				flag = true;
			}
			
			// Closer hits snap in at once; everything else eases by ZoomDampening*deltaTime.
			CurDistance = flag && correctedDistance <= CurDistance ? correctedDistance : Mathf.Lerp(CurDistance, correctedDistance, Time.deltaTime * ZoomDampening);
				
			position = Target.position - (rotation * Vector3.forward * CurDistance + new Vector3(0, -FocusOffsetY-0.05f, 0));
			
			Transform.position = position;
			// LookAt replaces the rotation built from CurX and CurY.
			Transform.LookAt(Target.position+new Vector3(0, FocusOffsetY - 0.05f,0));
			
			// Yaw is read back from the rotation that LookAt produced, so the next frame orbits
			// from the actual facing. Pitch is not read back.
			CurY = Transform.localRotation.eulerAngles.y;

		} 
		#endregion
		
 	}
	
	
	/// <summary>
	/// Orbit camera without terrain correction. When is3D is false, drags only turn yaw.
	/// </summary>
	public class FreeCamera : ActorCameraBase
	{
		public float FocusOffsetY = 1f;
		public float DefaultDistance = 5f;
		public float MaxDistance = 40f;
		public float MinDistance = 10f;
		//x y
		public float SpeedX = 150f;
		public float SpeedY = 60f;
		public int MinLimitX = 0;
		public int MaxLimitX = 89;
		public int SpeedZoom = 30;
		
		public float RotationDampening = 3f;
		public float ZoomDampening = 10f;
		public float CurDistance;
		public float DesiredDistance;
		public float correctedDistance;
		public float CurX = 0;
		public float CurY = 0;
		public bool is3D = false;
		public float DesiredX;
		public float DesiredY;
		
		public FreeCamera()
		{
			
		}
		

		#region inherented
		protected override void Initialize()
		{
			
			Transform.LookAt(Target);
			
			Vector3 angles = Transform.eulerAngles;   
            
			CurX = angles.x;
			CurY = angles.y;
			
			
			CurDistance = DefaultDistance;
			DesiredDistance = DefaultDistance;
			correctedDistance = DesiredDistance;
			
			// 自身有刚体,则将刚体的rotation功能取消,避免相机和刚体的rotation冲突
			if (Transform.GetComponent<Rigidbody>())
				Transform.GetComponent<Rigidbody>().freezeRotation = true;
			
			Transform.LookAt(Target);
		}
		public override void OnTouchDrag(DragGesture gesture)
		{
			if(Locked)
				return;
			
			// Drags with two or more fingers are ignored here and left to OnPinch.
			if(((Gesture)gesture).Fingers.Count<2)
			{
				if(is3D)
				{	 
					thisMove = new Vector2(-gesture.DeltaMove.y, -gesture.DeltaMove.x);
				}
				else
				{
					// In 2D mode the pitch step is zero, so CurX only changes through clamping or
					// SetTransform.
					thisMove = new Vector2(0, -gesture.DeltaMove.x);
				}
 	 		}
			
		}
		
		public override void OnPinch(PinchGesture gesture)
		{
			if(Locked)
				return;
				
			FingerGestures.FingerList fingers = ((Gesture)gesture).Fingers;
			if(fingers.Count<2)
				return;
				
			// Pinches whose fingers started more than 600 pixels apart are ignored.
			if(Vector2.Distance(fingers[0].StartPosition,fingers[1].StartPosition)>600)
				return;

			float delta = gesture.Delta;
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
			
			DesiredDistance = Mathf.Clamp(DesiredDistance, MinDistance, MaxDistance);
		}
		
		private Quaternion ltr;
		private Vector3 ltp = Vector3.zero;
		Vector2 thisMove = Vector2.zero;
		public override void LateUpdate ()
		{
			if(!Target)
				return;
			
			if (thisMove != Vector2.zero)
			{
				CurX += thisMove.x * SpeedX * 0.01f;
				CurY -= thisMove.y * SpeedY * 0.01f;
				thisMove = Vector3.zero;
			}
			
 			ltp = Target.position;
			ltr = Target.rotation;
			
			
			// Pitch is limited to MinLimitX 0 through MaxLimitX 89.
			CurX = ClampAngle(CurX, MinLimitX, MaxLimitX);
					
			Quaternion rotation = Quaternion.Euler(CurX, CurY, 0);
			
			correctedDistance = DesiredDistance;
			
 			Vector3 position = Target.position - (rotation * Vector3.forward * DesiredDistance + new Vector3(0, -FocusOffsetY , 0));
			
			Vector3 sPos = new Vector3(Target.position.x,Target.position.y + FocusOffsetY, Target.position.z);
			
 			bool flag=false;
			
			// With no collision check, CurDistance always eases toward DesiredDistance.
			CurDistance = flag && correctedDistance > CurDistance ? correctedDistance : Mathf.Lerp(CurDistance, correctedDistance, Time.deltaTime * ZoomDampening);
				
			position = Target.position - (rotation * Vector3.forward * CurDistance + new Vector3(0, -FocusOffsetY-0.05f, 0));
			
			Transform.rotation = rotation;
			Transform.position = position;
		} 
		#endregion
	}
 }
