/*
 * Toggles another GameObject on and off from SetIt and raises onSetActiveEvent only when turning
 * it on; setItNotActiveOnStart hides it in Start. The check uses activeSelf, so a target hidden
 * only by an inactive parent still counts as active.
 */
using UnityEngine;

public class SetSomethingActive : MonoBehaviour {
    public UnityEngine.Events.UnityEvent onSetActiveEvent;
    public GameObject something;
    public bool setItNotActiveOnStart = false;

	public void SetIt() {
        if (!something.activeSelf) {
            something.gameObject.SetActive(true);
            if (onSetActiveEvent != null)
                onSetActiveEvent.Invoke();
        }else {
            something.gameObject.SetActive(false);
        }
    }

    void Start() {
        if (setItNotActiveOnStart) {
            something.gameObject.SetActive(false);
        }
    }
}
