using UnityEngine;

/// <summary>
/// The map's legend, shown when the map opens.
/// </summary>
public class MapLegendController : MonoBehaviour
{
    public static MapLegendController Instance;

    public GameObject legend;

    void Awake()
    {
        Instance = this;
    }

    public void OpenMap()
    {
        legend.SetActive(true);
    }
}
