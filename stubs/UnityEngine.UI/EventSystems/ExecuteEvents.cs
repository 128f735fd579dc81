// Stand-in for the Unity engine: ExecuteEvents, sends an event to the handlers of a GameObject (UnityEngine.EventSystems).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler { get; } = (handler, eventData) => handler.OnSelect(eventData);

        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (handler, eventData) => handler.OnDeselect(eventData);

        public static EventFunction<ISubmitHandler> submitHandler { get; } = (handler, eventData) => handler.OnSubmit(eventData);

        public static EventFunction<ICancelHandler> cancelHandler { get; } = (handler, eventData) => handler.OnCancel(eventData);

        public static EventFunction<IMoveHandler> moveHandler { get; } = (handler, eventData) => handler.OnMove((AxisEventData)eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (handler, eventData) => handler.OnPointerClick((PointerEventData)eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (handler, eventData) => handler.OnPointerEnter((PointerEventData)eventData);

        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (handler, eventData) => handler.OnPointerExit((PointerEventData)eventData);

        public static EventFunction<IScrollHandler> scrollHandler { get; } = (handler, eventData) => handler.OnScroll((PointerEventData)eventData);

        /// <summary>Calls the functor on every active and enabled component of target that implements T; true if one did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }

            var handlers = new List<T>();
            foreach (Component component in target.GetComponents<Component>())
            {
                if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
                {
                    handlers.Add(handler);
                }
            }

            foreach (T handler in handlers)
            {
                // Unity catches and logs an exception from each handler and goes on to the next.
                // Here a throwing handler stops the loop, and its exception reaches the caller.
                functor(handler, eventData);
            }

            return handlers.Count > 0;
        }
    }
}
