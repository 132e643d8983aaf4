using UnityEngine;

/// <summary>
/// The map: marks where the player is when it opens.
/// </summary>
public class MapController : MonoBehaviour
{
    public Transform playerMark;

    public void OnOpen()
    {
        Vector3 position = Player.Instance.transform.position;
        playerMark.position = new Vector3(position.x, playerMark.position.y, position.z);
    }
}
