/*
 * Turns mouse input into a look rotation. Horizontal movement turns the character, vertical
 * movement tilts the camera, and the tilt is clamped between MinimumX and MaximumX degrees.
 * LookRotation applies these targets either at once or by Slerp and then updates cursor locking,
 * which stays off after Init until SetCursorLock(true) is called.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;

namespace Str_Island_Game {
    [Serializable]
	public class LockRotation {
		private Quaternion m_CharacterTargetRot;
		private Quaternion m_CameraTargetRot;

		public float XSensitivity = 2f;
		public float YSensitivity = 2f;
		public bool clampVerticalRotation = true;
		public float MinimumX = -15f;
		public float MaximumX = 60f;
		public float smoothTime = 5f;
		public bool lockCursor = true;
		public bool smooth = false;
		private bool m_cursorIsLocked = true;

		public void Init(Transform character, Transform camera)
		{
		    // Local lockcursor
		    lockCursor = false;
			m_CharacterTargetRot = character.localRotation;
			m_CameraTargetRot = camera.localRotation;
		}

		public void LookRotation(Transform character, Transform camera)
		{
			float yRot = CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity;
			float xRot = CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity;

			m_CharacterTargetRot *= Quaternion.Euler (0f, yRot, 0f);
			// The pitch is negated so that moving the mouse up tilts the camera up.
			m_CameraTargetRot *= Quaternion.Euler (-xRot, 0f, 0f);

			if(clampVerticalRotation)
				m_CameraTargetRot = ClampRotationAroundXAxis (m_CameraTargetRot);

			if (smooth) {
				// Each frame covers a share smoothTime*deltaTime of the remaining angle, for
				// example 5 × 0.016 = 0.08, so the view eases toward the target.
				character.localRotation = Quaternion.Slerp (character.localRotation, m_CharacterTargetRot,	smoothTime * Time.deltaTime);
				camera.localRotation = Quaternion.Slerp (camera.localRotation, m_CameraTargetRot, smoothTime * Time.deltaTime);
			} else {
				character.localRotation = m_CharacterTargetRot;
				camera.localRotation = m_CameraTargetRot;
			}

			UpdateCursorLock();
		}

		public void SetCursorLock(bool value)
		{
			lockCursor = value;
			if(!lockCursor)
			{//we force unlock the cursor if the user disable the cursor locking helper
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}
		}

		public void UpdateCursorLock()
		{
		    if (lockCursor)
		    {
		        InternalLockUpdate();
		    }
		}

		private void InternalLockUpdate()
		{
			// Cancel is checked first, so releasing it unlocks the cursor even if Fire1 was
			// released in the same frame.
			if(CrossPlatformInputManager.GetButtonUp("Cancel"))
			{
				m_cursorIsLocked = false;
			}
			else if(CrossPlatformInputManager.GetButtonUp("Fire1"))
			{
				m_cursorIsLocked = true;
			}

			if (m_cursorIsLocked)
			{
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
			}
			else if (!m_cursorIsLocked)
			{
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
			}
		}

		private Quaternion ClampRotationAroundXAxis(Quaternion q)
		{
			q.x /= q.w;
			q.y /= q.w;
			q.z /= q.w;
			q.w = 1.0f;

		    Debug.Log(1123);

	        // Once scaled so that w is 1, a pure X rotation has x = tan(angle/2). A pitch of 80°
	        // gives x = tan 40° ≈ 0.84, which is clamped to 60° and written back as tan 30° ≈
	        // 0.58.
	        float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan (q.x);
            		
	        angleX = Mathf.Clamp (angleX, MinimumX, MaximumX);
	        q.x = Mathf.Tan (0.5f * Mathf.Deg2Rad * angleX);

			return q;
		}
	}
}
