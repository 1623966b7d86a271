/*
 * Shows and hides a window by switching the Actor object's active state, which is also what
 * IsVisible reads. Show activates Actor, runs the DoShow hook for subclasses, then raises OnShow.
 * Close raises OnHide, deactivates Actor, then runs DoClose. Both return early when the window is
 * already in the requested state, so repeated calls fire no events. Reset, called by the Unity
 * editor, fills Actor with a child named Canvas.
 */
using Unity.Linq;
using UnityEngine;

namespace AssetsCore
{
    /// <summary>
    /// Компонент отвечает за показ и закрытие активного игрового окна
    /// </summary>
    public class Window : MonoBehaviour
    {
        public GameObject Actor;

        /// <summary>
        /// Скрывать сразу при запуске
        /// </summary>
        public bool HideOnAwake;

        [SerializeField]
        [Tooltip("Cрабатывает после аткивации окна")]
        internal UnityEngine.Events.UnityEvent OnShow = new UnityEngine.Events.UnityEvent();

        [SerializeField]
        [Tooltip("Cрабатывает перед закрытием окна")]
        internal UnityEngine.Events.UnityEvent OnHide = new UnityEngine.Events.UnityEvent();

        public bool IsVisible
        {
            get
            {
                return Actor.activeSelf;
            }
        }

        void Awake()
        {
            if (HideOnAwake)
            {
                Actor.SetActive(false);
            }
        }

        void Reset()
        {
            Actor = gameObject.Child("Canvas");
        }

        public virtual void Show()
        {
            if (IsVisible)
            {
                return;
            }

            Actor.SetActive(true);

            DoShow();

            OnShow.Invoke();
        }

        /// <summary>
        /// Скрывает активное окно
        /// </summary>
        public virtual void Close()
        {
            if (!IsVisible)
            {
                return;
            }

            // OnHide fires before deactivation, so listeners still find the window's content
            // active.
            OnHide.Invoke();

            Actor.SetActive(false);

            DoClose();
        }

        protected virtual void DoShow() { }

        protected virtual void DoClose() { }
    }
}
