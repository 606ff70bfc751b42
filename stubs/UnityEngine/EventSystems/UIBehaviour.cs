// Stand-in for UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of the UI components, with Unity's overridable OnEnable/OnDisable.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
