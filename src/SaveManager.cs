/*
 * Keeps money and the chosen animal in PlayerPrefs under "scores" and "currentAnimal", through one
 * SaveManager that survives scene loads. The first instance loads the data at Awake, and any later
 * copy destroys itself.
 */
using UnityEngine;

/// <summary>
/// Keeps the save cell in PlayerPrefs; one instance lasts across scenes.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;

    public SaveCell saveCell;

    void Awake()
    {
        // The return keeps a duplicate from replacing Instance or loading again.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        LoadData();
    }

    void LoadData()
    {
        saveCell.MONEY = PlayerPrefs.GetInt("scores");
        saveCell.CURRENT_ANIMAL = PlayerPrefs.GetInt("currentAnimal");
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("scores", saveCell.MONEY);
        PlayerPrefs.SetInt("currentAnimal", saveCell.CURRENT_ANIMAL);
        PlayerPrefs.Save();
    }

    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        // After DeleteAll, GetInt returns its default of 0, so money and the chosen animal go back
        // to 0.
        LoadData();
    }
}
