/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace LANRIDOR
{
    public class LANRIDORMenu : MonoBehaviour {
        
    }
}
