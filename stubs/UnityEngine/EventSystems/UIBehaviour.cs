// Stand-in for UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of the UI components, with Unity's overridable lifecycle.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
