/*
 * Interface layouts InterfaceChanger can hold for GameManager's panels.
 */
namespace LANRIDOR
{
    public enum InterfaceTypes { Any, Default, Alternative }
}
