// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.EventSystems) and for TextMeshPro
// (TMPro): graphics that hold their state without drawing, buttons, and an event system that keeps
// the selection and sends select, move, submit and update events from the input.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public UnityEvent onClick = new();
        /// <summary>
        /// Here a click or submit always invokes onClick for any pointer button; Unity's Button
        /// reacts only to the left button and only while it is active and interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
        public void OnSubmit(BaseEventData eventData) => onClick.Invoke();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class BaseInput
    {
        public bool GetMouseButton(int button) => Input.GetMouseButton(button);
    }

    public class BaseInputModule
    {
        public BaseInput input { get; } = new();
    }

    public class BaseEventData
    {
        public BaseInputModule currentInputModule { get; } = new();
    }

    public class PointerEventData : BaseEventData { }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<in T>(T handler, BaseEventData eventData);

        /// <summary>Calls the function on each active component of the target that handles T.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.GetComponents<T>();
            // A handler that throws here stops the loop and reaches the caller, whereas Unity's
            // ExecuteEvents catches the exception and logs it with Debug.LogException.
            foreach (var handler in handlers) functor(handler, eventData);
            return handlers.Length > 0;
        }
    }

    /// <summary>Moves on the "Horizontal" axis (again every half second while held), submits on "Submit".</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }
        private float nextMoveTime;

        private void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            var data = new BaseEventData();
            ExecuteEvents.Execute<IDeselectHandler>(currentSelectedGameObject, data, (h, d) => h.OnDeselect(d));
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute<ISelectHandler>(selected, data, (h, d) => h.OnSelect(d));
        }

        private void Update()
        {
            var selected = currentSelectedGameObject;
            if (selected == null) return;
            ExecuteEvents.Execute<IUpdateSelectedHandler>(selected, new BaseEventData(), (h, d) => h.OnUpdateSelected(d));

            var horizontal = Input.GetAxis("Horizontal");
            if (Math.Abs(horizontal) < 0.5f) nextMoveTime = 0;
            else if (Time.time >= nextMoveTime)
            {
                nextMoveTime = Time.time + 0.5f;
                var move = new AxisEventData { moveDir = horizontal < 0 ? MoveDirection.Left : MoveDirection.Right };
                ExecuteEvents.Execute<IMoveHandler>(selected, move, (h, d) => h.OnMove((AxisEventData)d));
            }
            if (Input.GetButtonDown("Submit"))
            {
                ExecuteEvents.Execute<ISubmitHandler>(selected, new BaseEventData(), (h, d) => h.OnSubmit(d));
            }
        }
    }
}
