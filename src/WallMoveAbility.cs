using UnityEngine;

/// <summary>
/// Walking on walls; FallOff drops the animal back to the ground.
/// </summary>
public class WallMoveAbility : BaseMoveAbility
{
    public void FallOff()
    {
        animal.useGravity = true;
        animal.animalTransform.rotation = Quaternion.Euler(0f, animal.animalTransform.eulerAngles.y, 0f);
    }
}
