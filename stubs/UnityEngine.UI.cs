// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): only what the game calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;

        /// <summary>
        /// Reads only the interactable field here, unlike Unity, which also requires every parent
        /// CanvasGroup to allow interaction.
        /// </summary>
        public bool IsInteractable() => interactable;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
