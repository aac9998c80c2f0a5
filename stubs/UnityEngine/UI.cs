// Stand-in for the Unity engine, which can't be had here: the UI components that the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public sealed class ButtonClickedEvent
        {
            readonly List<UnityAction> listeners = new List<UnityAction>();

            public void AddListener(UnityAction call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (UnityAction call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }

        public RectTransform rectTransform => (RectTransform)transform;
    }
}
