using System;
using System.Collections;
using UnityEngine;

namespace VelriTo {
    /// <summary>
    /// What InvokeAction schedules: action runs when condition holds, or without a condition once
    /// duration seconds have passed.
    /// </summary>
    public class InvokeData {
        public Action action;
        public Func<bool> condition;
        public bool infinite;
        public bool ignoreTimeScale;
        public float duration;
    }

    /// <summary>
    /// Runs one InvokeData; unless it is infinite, the handler removes its GameObject after the action.
    /// </summary>
    public class ActionTaskHandler : MonoBehaviour {
        InvokeData invokeData;
        float passed;

        public void Invoke(InvokeData invokeData) {
            this.invokeData = invokeData;
        }

        public void StartSomeCoroutine(IEnumerator coroutine) {
            StartCoroutine(coroutine);
        }

        void Update() {
            if (invokeData == null) {
                return;
            }
            passed += invokeData.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (invokeData.condition != null ? invokeData.condition() : passed >= invokeData.duration) {
                passed = 0;
                invokeData.action();
                if (!invokeData.infinite) {
                    Destroy(gameObject);
                }
            }
        }
    }
}
