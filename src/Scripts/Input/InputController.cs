/*
 * Publishes touch input through static properties that gameplay code reads; PlayerController, for
 * one, reads isTouchBegan. Each Update, while isListenerInput is true, that flag is recomputed so
 * it is true only on a frame where some touch began outside UI. Three static button callbacks run
 * through OnClickBt0 to OnClickBt2, which do nothing when listening is off or no callback is
 * assigned.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameScripts
{
    public class InputController : MonoBehaviour
    {
        #region Properties

        public static bool isListenerInput { get; set; }
        public static Swipe swipeDirection { get; set; }
        public static bool isTouching { get; set; }
        public static bool isTouchBegan { get; set; }
        public static Action bt0 { get; set; }
        public static Action bt1 { get; set; }
        public static Action bt2 { get; set; }

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            // Resets the shared static state here, because static values are not reset when a
            // scene reloads.
            isListenerInput = true;
            swipeDirection = Swipe.None;
            isTouching = false;
            isTouchBegan = false;
        }

        private void Update()
        {
            InputUpdate();
        }

        #endregion

        public void InputUpdate()
        {
            if (!isListenerInput) return;

            MobileInputUpdate();
        }

        public static void OnClickBt0()
        {
            if (!isListenerInput || bt0 == null) return;
            bt0();
        }

        public static void OnClickBt1()
        {
            if (!isListenerInput || bt1 == null) return;
            bt1();
        }

        public static void OnClickBt2()
        {
            if (!isListenerInput || bt2 == null) return;
            bt2();
        }

        private Touch touch;

        private void MobileInputUpdate()
        {
            // Cleared first so a tap counts for one frame only.
            isTouchBegan = false;
            // While a UI object is selected, no tap is registered.
            if (EventSystem.current.currentSelectedGameObject != null) return;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                touch = Input.GetTouch(i);
                // Touches over a UI element are ignored, so tapping a button does not also count
                // as a tap.
                if (touch.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    isTouchBegan = true;
            }
        }

        /// <summary>
        /// Keyboard and mouse mapping: Space begins a tap, A, S and D fire the three buttons, and
        /// holding the left mouse button sets isTouching.
        /// </summary>
        private void StandaLoneInputUpdate()
        {
            isTouchBegan = Input.GetKeyDown(KeyCode.Space);

            if (Input.GetKeyDown(KeyCode.A)) OnClickBt0();

            if (Input.GetKeyDown(KeyCode.S)) OnClickBt1();

            if (Input.GetKeyDown(KeyCode.D)) OnClickBt2();

            isTouching = Input.GetMouseButton(0);
        }
    }
}
