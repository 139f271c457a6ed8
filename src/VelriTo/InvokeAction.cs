/*
 * Schedules delayed or conditional callbacks without an existing MonoBehaviour. Each call creates
 * a new GameObject named TaskHandler with an ActionTaskHandler and passes it an InvokeData or a
 * coroutine. The public Invoke overloads differ only in filling condition or duration; how those
 * fields are used is up to ActionTaskHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelriTo {
    public static class InvokeAction {
        /// <summary>
        /// Every call makes its own object, so handlers are never shared between tasks.
        /// </summary>
        static ActionTaskHandler CreateTaskHandler() {
            var gameObject = new GameObject();
            gameObject.name = "TaskHandler";
            return gameObject.AddComponent<ActionTaskHandler>();
        }

        static ActionTaskHandler Invoke(InvokeData invokeData) {
            ActionTaskHandler taskHandler = CreateTaskHandler();
            taskHandler.Invoke(invokeData);
            return taskHandler;
        }

        /// <summary>
        /// Nothing is returned, so the caller cannot reach the handler running the coroutine.
        /// </summary>
        public static void CustomCoroutine(IEnumerator coroutine) {
            var taskHandler = CreateTaskHandler();
            taskHandler.StartSomeCoroutine(coroutine);
        }

        /// <summary>
        /// Runs action when the condition is met. infinite and unscaledTime are passed through
        /// unchanged.
        /// </summary>
        public static ActionTaskHandler Invoke(Func<bool> condition, Action  action, bool infinite = false, bool unscaledTime = false) {
            return Invoke(new InvokeData { action = action, condition = condition, infinite = infinite, ignoreTimeScale = unscaledTime });
        }

        /// <summary>
        /// Setting passes 2f here to clear its status text.
        /// </summary>
        public static ActionTaskHandler Invoke(Action action, float duration, bool infinite = false, bool unscaledTime = false) {
            return Invoke(new InvokeData { infinite = infinite, duration = duration, action = action, ignoreTimeScale = unscaledTime});
        }
    }
}
