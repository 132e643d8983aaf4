/*
 * Per-frame camera rig control. While the control panel is inactive and the animal moves forward
 * or back, both pivots ease back to their neutral rotation. Otherwise the panel's current vector
 * rotates them directly.
 */
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.Update)]
[Prefix("Поворот камеры", null, PrefixAttribute.PrefixType.Show)]
public class RotateCamAbility : PassiveAbility
{
	public Transform camRigX;

	public Transform camRigY;

	private MoveAbility moveAbility;

	public override void AbilityStart()
	{
		base.AbilityStart();
		moveAbility = GetAbility<MoveAbility>();
	}
	public override void Act()
	{
		if (ControlsPanel.Instance == null) return;
		if (!ControlsPanel.Instance.active && Mathf.Abs(moveAbility.moveDirection.z) > 0.1f)
		{
			// A Lerp factor of deltaTime*8 gives exponential easing, about 0.13 of the remaining
			// angle per frame at 60 fps.
			camRigX.localRotation = Quaternion.Lerp(camRigX.localRotation, Quaternion.identity, Time.deltaTime * 8f);
			camRigY.localRotation = Quaternion.Lerp(camRigY.localRotation, Quaternion.identity, Time.deltaTime * 8f);
		}
		else
		{
			Vector3 currentVector = ControlsPanel.Instance.currentVector;
			// The vector's y pitches camRigY about local X. The negated x yaws camRigX about Y, in
			// degrees.
			camRigY.Rotate(currentVector.y, 0f, 0f);
			camRigX.Rotate(0f, -currentVector.x, 0f);
		}
	}
}
