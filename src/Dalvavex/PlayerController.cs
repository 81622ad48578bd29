/*
 * Moves and orients the player. Awake registers it as MissionController.PlayerController. Each
 * frame it clamps the position to the BordersController limits, sets the animator's Blend from the
 * measured speed, and turns its up axis toward the child named Aim. WalkUp and WalkDown move it
 * along its local y axis at walkSpeed per second.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalvavex;

namespace Dalvavex
{
	public class PlayerController : MonoBehaviour {


		public float walkSpeed;
		public float rotationalSpeed;


		Vector3 previousPosition;
		bool walkingAnimValue;
		
		MissionController missionController;
		Animator animator;
		Transform aim;
		
		// Use this for initialization
		void Awake () {
			// Requires a child named Aim, because RotateToAim reads it every frame without a
			// check.
			aim = transform.Find("Aim");
			missionController = GetComponentInParent<MissionController>();
			animator = GetComponent<Animator>();

			MissionController.PlayerController = this;
		}

		void Start () {
			
			
		}
			
		// Update is called once per frame
		void Update () {

			// Clamping runs first, so the speed measured in AnimSpeed includes any snap back to
			// the border.
			CheckBorders();
			
			AnimSpeed();
			RotateToAim();



			if (!GameplayController.HoldOn) {

			}
		}

		void RotateToAim () 
		{
			Vector3 difference = transform.position - aim.position;
			// Points the up axis from the player toward Aim.
			transform.up = -difference;
		}

		void AnimSpeed()
		{
			Vector3 positionAmp = transform.position - previousPosition;
			// Speed is world units per second since the last frame. For example, moving 0.05 in
			// 0.016 s gives about 3.1, and with walkSpeed 3 Blend is about 1.04.
			float speed = positionAmp.magnitude/ Time.deltaTime;
			previousPosition = transform.position;

			animator.SetFloat("Blend", speed/walkSpeed);
		}

		public void WalkUp () 
		{
			transform.Translate(new Vector3(0, walkSpeed*Time.deltaTime, 0));
		}

		public void WalkDown () 
		{
			transform.Translate(new Vector3(0, -walkSpeed*Time.deltaTime, 0));
		}

		void CheckBorders()
		{
			// The limits are symmetric around the origin: x stays within plus or minus Max.x, and
			// y within plus or minus Max.y.
			if (transform.position.x > BordersController.MaxPlayerPosition.x) {
				transform.position = new Vector3(BordersController.MaxPlayerPosition.x, transform.position.y, transform.position.z);
			}

			if (transform.position.x < -BordersController.MaxPlayerPosition.x) {
				transform.position = new Vector3(-BordersController.MaxPlayerPosition.x, transform.position.y, transform.position.z);
			}

			if (transform.position.y > BordersController.MaxPlayerPosition.y) {
				transform.position = new Vector3(transform.position.x,BordersController.MaxPlayerPosition.y, transform.position.z);
			}

			if (transform.position.y < -BordersController.MaxPlayerPosition.y) {
				transform.position = new Vector3( transform.position.x, -BordersController.MaxPlayerPosition.y, transform.position.z);
			}
		}
	}
}
