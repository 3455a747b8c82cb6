/*
 * Drives the local player's character each frame from keyboard keys and an on-screen joystick.
 * Awake loads the joystick asynchronously and places it at the bottom-left of the context panel.
 * Update skips everything while the current panel masks the scene; otherwise it reads joystick and
 * key input and calls TryMove. TryMove turns the input into one frame's displacement along the
 * facing direction, checks it for collision, and then either moves the character or resolves the
 * hit through EvalCollision. The stored input is cleared after every frame.
 */
using UnityEngine;
using UnityEngine.UI;

using GameModel.Data;
using Proto.GameModel;


namespace GameModel.Control
{
    /// <summary>
    /// 玩家的键盘控制
    /// </summary>
	public class FreeMove : KeyMove
	{		
		/// <summary>
		/// Last per-frame displacement built in TryMove, kept as a field so DrawGUI can show it.
		/// </summary>
		Vector3 velocity;

		public FreeMove()
		{}

		/// <summary>
		/// Stays null until the asynchronous load callback runs, so until then only keys steer the
		/// character; Dispose destroys it only if it was created.
		/// </summary>
		Joystick joy = null;
		public override void Awake ()
		{
			base.Awake ();
            ResourceLoader.Instance.LoadCloneAsyn("ui/joystick", "Joystick",
                (jg) =>
                {
                    joy = jg.AddComponent<Joystick>();
                    jg.transform.SetParent(PanelManager.ContextPanel.transform, false);
                    joy.JoystickGraphic = jg.FindChildByName("Graphic", true).GetComponent<Image>().rectTransform;
                    // Inset 100 and size 100 on the left and bottom edges give a 100x100 joystick
                    // placed 100 units from the bottom-left corner.
                    joy.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 100, 100);
                    joy.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 100, 100);
                });
		}

		float inputX = 0;
		float inputZ = 0;

		public void OnJoyValueChange(Vector2 v)
		{
			inputX = v.x;
			inputZ = v.y;
		}

		/// <summary>
		/// Input is refused only while a panel is open and that panel's MaskScene is set; with no
		/// current panel, input is accepted.
		/// </summary>
		public bool AcceptInput{
			get{
				if(PanelManager.CurrentPanel != null && PanelManager.CurrentPanel.MaskScene)
				{
					return false;
				}
				return true;
			}
		}

		public override void Update ()
		{
			base.Update ();
			// Returning here also skips TryMove, so while a masking panel is open the character
			// does not move at all, vertical motion included.
			if(!AcceptInput) return;

            // When the character is down or has no HP, input is not read, but TryMove still runs
            // so falling and the stop step still happen.
            if (!IsDown && actor.Data.HP > 0)
			{
				if(joy!=null)
				{
					// The joystick is read first so held keys below override it per axis; for
					// example, joystick x 0.3 with the left key held gives inputX -1.
					inputX = joy.JoystickAxis.x;
					inputZ = joy.JoystickAxis.y;
				}
				// While sliding, forward input is forced to 1 and every key, jump included, is
				// ignored.
				if(Status == MoveStatus.Slide)
				{
					inputZ = 1;
				}
				else
				{
					if(Input.GetKey(upKey))
					{
						inputZ = 1;
					}
					else if(Input.GetKey(downKey))
					{
						inputZ = -1;
					}

					if(Input.GetKey(leftKey))
					{
						inputX = -1;
					}
					else if(Input.GetKey(rightKey))
					{
						inputX = 1;
					}


					if(Input.GetKeyDown(jumpKey))
					{
						JumpUp(3);
					}
				}
			}

			TryMove();
			// Clearing here means a key must be held every frame; input never carries over to the
			// next frame.
			inputX = 0;
			inputZ = 0;
		}

		public void TryMove()
		{
			// Idle case: no input, grounded, and no vertical speed. The stop runs once, on the
			// first idle frame after a move, because lastMove is then cleared.
			if(inputX == 0 && inputZ == 0 && IsOnGround && Mathf.Approximately(ySpeed, 0))
			{
				if(lastMove && !IsDown)
				{
					TrueMove(Transform.position, true);
					actor.StopMove();
					lastMove = false;
				}
			}
			else
			{
				bool rotationChange = false;

				// With input and camera rotation allowed, the character turns first and moves
				// along the new forward; with input but no rotation it keeps its old facing; with
				// no input (airborne) only vertical motion is applied.
				Vector3 dir = Transform.forward;
				if(inputX != 0 || inputZ != 0)
				{
					if(CanRotateWithCamera) 
					{
						RotateWithCameraAndInput(inputX, inputZ);
						dir = Transform.forward;
						rotationChange = true;
					}
				}
				else
				{
					dir = Vector3.zero;
				}
				// For example, FinalSpeed 5, deltaTime 0.02, forward (0,0,1) and ySpeed 0 give
				// velocity (0,0,0.1).
				velocity = new Vector3(dir.x * FinalSpeed * Time.deltaTime, ySpeed * Time.deltaTime, dir.z * FinalSpeed * Time.deltaTime);

				bool hasCollision = CheckCollision(velocity);
				if(!hasCollision)
				{
					var dest = Transform.position + velocity;
					if(Mathf.Approximately(ySpeed, 0))
					{
						CheckAngleMove( dest, velocity);
					}
					else
					{
						TrueMove(dest, false);
					}
					// A character that was already moving rechecks its move status; otherwise a
					// rotation alone raises OnRotate.
					if(lastMove)
					{				
						CheckMoveStatus();
					}
					else if(rotationChange)
					{
						OnRotate();
					}
				}
				else
				{	
					EvalCollision(velocity);
				}
			}
		}

		/// <summary>
		/// Acts only when the hit is lower than 30% of the collider height and the character is not
		/// sliding; for height 2 that means below 0.6. Airborne, it snaps to the ground; grounded,
		/// it steps up by the hit height while keeping the horizontal move. Higher hits leave the
		/// character in place.
		/// </summary>
		public void EvalCollision(Vector3 velocity)
		{
			// 水平碰撞没有操作y轴
			if(Mathf.Abs(lasthitHeight) < collider.height * 0.3f && !IsSliding)
			{
				if(!Mathf.Approximately(ySpeed, 0))
				{
					SetToGround();
				}
				else
				{
					TrueMove(Transform.position + new Vector3(velocity.x, lasthitHeight, velocity.z), false);
				}
			}
		}

		public override void MoveTo(MoveToData mtd)
		{
			// Only the position is taken from the message; its other fields are not used here.
			Transform.position = ProtoHelp.FromProtoData(mtd.Vector3);
		}

		public override void DrawGUI ()
		{
			base.DrawGUI ();
			GUI.color = Color.red;
			GUI.Label(new Rect(150, 0, 400, 20), "" + (PanelManager.CurrentPanel == null ? "" : PanelManager.CurrentPanel.transform.name) + AcceptInput + " " + IsDown + " " + inputX + " " + inputZ);
			GUI.Label(new Rect(150, 0, 800, 20), "ms:" + MoveSpeed + " isGround:" + IsOnGround + " isJumping:" +  IsJumping + " yv:" + gravitySpeed + " ys:" + ySpeed + " gd:" + groundDis + " velocity:" + velocity);
			GUI.Label(new Rect (150, 25, 200, 20),"GO:" + (groundHit.collider==null?"":groundHit.collider.gameObject.name) + " HO:" + ((lastRaycastHit.collider!=null && lastRaycastHit.collider.gameObject != null)?lastRaycastHit.collider.gameObject.name:""));
			GUI.Label(new Rect (0, 100, 400, 20), "TS:" + MoveSpeed);
			GUI.Label(new Rect (150, 50, 400, 20), "h:" + (isLastHit) + " hp:" + lastRaycastHit.point + " hd:" + lastRaycastHit.distance + " hh:" + lasthitHeight);

		}

		public override void Dispose ()
		{
			base.Dispose ();
			if(joy != null)
			{
				GameObject.Destroy(joy.gameObject);
			}
		}
	}
}
