using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// The game's settings asset read by GameManager.
    /// </summary>
    public class GameManagerSettings : ScriptableObject
    {
        public string cloudId;
        public bool isAngryAnimal;
        public int amazonStartMoney;
        public AudioClip inGameMusic;
        public AudioClip inMenuMusic;
        public string licensesText;
    }
}
