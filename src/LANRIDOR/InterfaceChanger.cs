using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// Holds the interface type whose panels GameManager shows.
    /// </summary>
    public class InterfaceChanger : MonoBehaviour
    {
        public static InterfaceChanger Instance;

        public InterfaceTypes interfaceType;

        void Awake()
        {
            Instance = this;
        }
    }
}
