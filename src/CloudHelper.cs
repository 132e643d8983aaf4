using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Loads the balance sheet from the cloud and hands each row to the scene's abilities of that
/// class.
/// </summary>
public class CloudHelper : MonoBehaviour
{
    public static CloudHelper Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Each row: ability class name, baseLevel, perLevelBonus, regeneration,
    /// perLevelRegenerationBonus. A row whose numbers don't parse (the header) is skipped.
    /// </summary>
    public void LoadData()
    {
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.CLOUD_LOAD_START);
        Dictionary<string, Animal.CloudAbilitiesData> sheet = new Dictionary<string, Animal.CloudAbilitiesData>();
        foreach (string[] row in LANRIDORCloud.ReadBook(LANRIDOR.GameManager.balanceSheetId))
        {
            float[] values = new float[4];
            bool parsed = row.Length >= 5;
            for (int i = 0; parsed && i < 4; i++)
            {
                parsed = float.TryParse(row[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
            }
            if (parsed)
            {
                sheet[row[0]] = new Animal.CloudAbilitiesData
                {
                    baseLevel = values[0],
                    perLevelBonus = values[1],
                    regeneration = values[2],
                    perLevelRegenerationBonus = values[3]
                };
            }
        }
        foreach (Ability ability in FindObjectsOfType<Ability>())
        {
            Animal.CloudAbilitiesData data;
            if (sheet.TryGetValue(ability.GetType().Name, out data))
            {
                ability.ApplyCloudData(data);
            }
        }
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.CLOUD_LOADED);
    }
}
