// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (base of the UI components): not the real engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Base class of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
