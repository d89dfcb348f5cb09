// Stand-in for Unity's EventSystem, input module and graphic raycaster (the touch screen, driven by the host): not the real engine.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The host's touch screen: sends clicks, text entry, pointer presses and drags to the UI
    /// objects the host names. An object takes pointer events only while it is active in the
    /// hierarchy and no enabled CanvasGroup on it or above it has blocksRaycasts false. Each
    /// event goes to the enabled handlers on the first object, from the named one up its parents,
    /// that has any.
    /// </summary>
    public static class PointerHost
    {
        private static readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();

        // The engine's reset hook is subscribed when the stand-in assembly loads.
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Initialize()
        {
            EngineHost.OnReset += pointers.Clear;
        }
#pragma warning restore CA2255

        /// <summary>
        /// Clicks an object: a Button (the first one up its parents) runs onClick if it is
        /// interactable; click handlers on the same object run too. Returns whether anything took the click.
        /// </summary>
        public static bool Click(GameObject target)
        {
            return Click(target, true);
        }

        /// <summary>Whether Click on this object would be taken by anything.</summary>
        public static bool IsClickable(GameObject target)
        {
            return Click(target, false);
        }

        /// <summary>
        /// Ends an edit of the InputField on this object with the given text: sets its text and
        /// raises onEndEdit. Returns false (and does nothing) if the field cannot take input.
        /// </summary>
        public static bool EndEdit(GameObject inputField, string text)
        {
            InputField field = inputField != null ? inputField.GetComponent<InputField>() : null;
            if (field == null || !field.enabled || !TakesPointer(inputField) || !field.interactable)
            {
                return false;
            }
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        /// <summary>
        /// Puts a pointer down at a screen position on an object: the pointer's event data moves
        /// there, then the first IPointerDownHandler up the parents gets it. Returns whether one did.
        /// </summary>
        public static bool Down(GameObject target, Vector2 screenPos, int pointerId = 0)
        {
            PointerEventData data = Pointer(pointerId);
            data.position = screenPos;
            if (!TakesPointer(target))
            {
                return false;
            }
            List<IPointerDownHandler> handlers = FindUp<IPointerDownHandler>(target);
            foreach (IPointerDownHandler handler in handlers)
            {
                handler.OnPointerDown(data);
            }
            return handlers.Count > 0;
        }

        /// <summary>Moves a pointer: its kept event data (read by handlers every frame) gets the new position.</summary>
        public static void Move(Vector2 screenPos, int pointerId = 0)
        {
            Pointer(pointerId).position = screenPos;
        }

        /// <summary>
        /// Releases a pointer over an object: the first IPointerUpHandler up the parents gets it,
        /// as long as the object is active (a release is not stopped by a CanvasGroup). Returns
        /// whether a handler took it.
        /// </summary>
        public static bool Up(GameObject target, int pointerId = 0)
        {
            PointerEventData data = Pointer(pointerId);
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            List<IPointerUpHandler> handlers = FindUp<IPointerUpHandler>(target);
            foreach (IPointerUpHandler handler in handlers)
            {
                handler.OnPointerUp(data);
            }
            return handlers.Count > 0;
        }

        /// <summary>
        /// Drags across an object by dx screen pixels in one move: OnBeginDrag, OnDrag, then
        /// OnEndDrag to every drag handler on the first object up the parents that has any. The
        /// drag starts at the screen's centre with its own event data (the kept pointers do not
        /// move). Returns whether a handler took it.
        /// </summary>
        public static bool Drag(GameObject target, float dx)
        {
            if (!TakesPointer(target))
            {
                return false;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                GameObject go = t.gameObject;
                List<IBeginDragHandler> begins = Handlers<IBeginDragHandler>(go);
                List<IDragHandler> drags = Handlers<IDragHandler>(go);
                List<IEndDragHandler> ends = Handlers<IEndDragHandler>(go);
                if (begins.Count == 0 && drags.Count == 0 && ends.Count == 0)
                {
                    continue;
                }
                var data = new PointerEventData(0);
                data.position = new Vector2(Screen.width / 2f, Screen.height / 2f);
                foreach (IBeginDragHandler handler in begins)
                {
                    handler.OnBeginDrag(data);
                }
                data.position = new Vector2(data.position.x + dx, data.position.y);
                foreach (IDragHandler handler in drags)
                {
                    handler.OnDrag(data);
                }
                foreach (IEndDragHandler handler in ends)
                {
                    handler.OnEndDrag(data);
                }
                return true;
            }
            return false;
        }

        private static bool Click(GameObject target, bool run)
        {
            if (!TakesPointer(target))
            {
                return false;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                GameObject go = t.gameObject;
                Button button = go.GetComponent<Button>();
                bool hasButton = button != null && button.enabled;
                List<IPointerClickHandler> handlers = Handlers<IPointerClickHandler>(go);
                if (!hasButton && handlers.Count == 0)
                {
                    continue;
                }
                // The first object with a button or a click handler takes the event, even when its
                // button is not interactable: the click does not go further up.
                bool buttonRuns = hasButton && button.interactable;
                if (run)
                {
                    if (buttonRuns)
                    {
                        button.onClick.Invoke();
                    }
                    PointerEventData data = Pointer(0);
                    foreach (IPointerClickHandler handler in handlers)
                    {
                        handler.OnPointerClick(data);
                    }
                }
                return buttonRuns || handlers.Count > 0;
            }
            return false;
        }

        /// <summary>True if the object is active in the hierarchy and no CanvasGroup on it or above it blocks raycasts.</summary>
        private static bool TakesPointer(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>The enabled T handlers on the first object from this one up its parents that has any.</summary>
        private static List<T> FindUp<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = Handlers<T>(t.gameObject);
                if (handlers.Count > 0)
                {
                    return handlers;
                }
            }
            return new List<T>();
        }

        /// <summary>The components on this object that implement T, skipping disabled behaviours.</summary>
        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            var handlers = new List<T>();
            foreach (T handler in go.GetComponents<T>())
            {
                if (!(handler is Behaviour behaviour) || behaviour.enabled)
                {
                    handlers.Add(handler);
                }
            }
            return handlers;
        }

        private static PointerEventData Pointer(int pointerId)
        {
            if (!pointers.TryGetValue(pointerId, out PointerEventData data))
            {
                data = new PointerEventData(pointerId);
                pointers[pointerId] = data;
            }
            return data;
        }
    }
}
