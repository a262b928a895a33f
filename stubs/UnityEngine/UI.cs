// Stand-in for Unity's UI, events, event system and scene manager: components hold their values,
// a button runs its listeners when clicked, the scene manager keeps the active scene.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                a();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Listeners added at run time are not copied, as in Unity.
        /// </summary>
        internal override Component CloneComponent()
        {
            var b = (Button)base.CloneComponent();
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// No scene holds an event system and no pointer device is attached: current is null and a
    /// raycast finds nothing.
    /// </summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get { return null; } }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// No scene is built here, so the active scene has a build index and no name.
    /// </summary>
    public struct Scene
    {
        public string name { get { return string.Empty; } }
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// Keeps the active scene's name and build index. No scene is built here, so loading one
    /// only drops the objects not kept by DontDestroyOnLoad and moves the index.
    /// </summary>
    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad)
                {
                    Object.DestroyNow(go);
                }
            }
            active = new Scene { buildIndex = sceneBuildIndex };
        }
    }
}
