// Stand-in for the Unity engine's UI, events, event system and scene management (UnityEngine.UI, .Events, .EventSystems, .SceneManagement).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public abstract class UnityEventBase { }
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize() { if (sprite) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public struct ColorBlock { public Color disabledColor; }
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { disabledColor = Color.white };
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class InputField : Selectable { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
    public sealed class EventSystem
    {
        static EventSystem instance;
        /// <summary>
        /// Made on first use here, so it is never null, whereas Unity's is null until a scene holds
        /// an EventSystem component.
        /// </summary>
        public static EventSystem current => instance ??= new EventSystem();
        public GameObject currentSelectedGameObject { get; internal set; }
    }
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty here, so no scene can be loaded or unloaded through it.
    /// </summary>
    public static class SceneManager { }
}
