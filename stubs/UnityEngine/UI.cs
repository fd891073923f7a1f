// A stand-in for Unity: the UI, event, event-system and scene-management parts that the game's
// scripts call.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Not clamped to maxValue in this stub, unlike Unity's Slider, which keeps value between
        /// its minimum and maximum.
        /// </summary>
        public float value;
        public float maxValue;
        public RectTransform fillRect;
    }

    // What a scene wires to the button's click: the component and the name of its method.
    public class Button : MonoBehaviour
    {
        public Object target;
        public string method;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            int i;
            for (i = 0; i < listeners.Count; i++)
            {
                listeners[i](arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;

        void Awake()
        {
            current = this;
        }
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit
    }

    public class BaseEventData
    {
        public bool used;

        public void Use()
        {
            used = true;
        }
    }

    public class PointerEventData : BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers { get; } = new List<Entry>();

        public class TriggerEvent : Events.UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Raise(EventTriggerType.PointerEnter, eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Raise(EventTriggerType.PointerExit, eventData);
        }

        void Raise(EventTriggerType type, BaseEventData eventData)
        {
            int i;
            for (i = 0; i < triggers.Count; i++)
            {
                if (triggers[i].eventID == type)
                {
                    triggers[i].callback.Invoke(eventData);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Over the scenes that the start program registers with Engine.scenes. A load is carried out at
    // the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.loading = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            operation.scene = sceneName;
            Engine.operations.Add(operation);
            return operation;
        }

        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.name = Engine.activeScene;
            return scene;
        }
    }
}
