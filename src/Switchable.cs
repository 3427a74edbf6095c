/*
 * An on/off state with change callbacks. The IsActive setter fires OnSwitched, then OnSwitchedOn
 * or OnSwitchedOff, but only when the value actually changes. Start applies initiallyActive, and
 * context menu items switch the state from the editor. Static helpers let another component read
 * or subscribe to a Switchable on its GameObject.
 */
using UnityEngine;
using System;

public class Switchable : MonoBehaviour {

    public Action OnSwitched;
    public Action OnSwitchedOn;
    public Action OnSwitchedOff;

    /// <summary>
    /// Not serialized, so it starts false. Start's switch to true fires the on callbacks, while
    /// initiallyActive false fires nothing.
    /// </summary>
    [System.NonSerialized] public bool isActive;

    public bool initiallyActive = true;
    public bool IsActive { 
        get {return isActive; } set {
            var wasActive = isActive;
            isActive = value;
            // Setting the same value again fires nothing.
            if (wasActive != isActive) {
                if (OnSwitched!=null) {
                    OnSwitched();
                }
                if (isActive && OnSwitchedOn!=null) {
                    OnSwitchedOn();
                }
                if (!isActive && OnSwitchedOff!=null) {
                    OnSwitchedOff();
                }
            }
        }
    }

    void Start() {
        IsActive = initiallyActive;
    }

    [ContextMenu("Switch On")]
    public void SwitchOn() {
        IsActive = true;
    }

    [ContextMenu("Switch Off")]
    public void SwitchOff() {
        IsActive = false;
    }

    [ContextMenu("Toggle OnOff")]
    public void SwitchToggle() {
    	IsActive = !IsActive;
    }

    public static bool IsSwitchedOn(MonoBehaviour component) {
        Switchable switchable = component.GetComponent<Switchable>();
        // A component without a Switchable counts as switched on.
        bool isPowered = switchable!=null ? switchable.IsActive : true;
        return isPowered;
    }

    public static void Initialize(MonoBehaviour component, Action onHandler, Action offHandler) {
        Switchable switchable = component.GetComponent<Switchable>();
        // Handlers are only attached, not called for the current state; with no Switchable nothing
        // is ever called.
        if (switchable!=null) {
            switchable.OnSwitchedOn += onHandler;
            switchable.OnSwitchedOff += offHandler;
        }
    }
}
