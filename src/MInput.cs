/*
 * Mouse button press and release checks that return false while the pointer is over a UI element
 * of the current EventSystem.
 */
using UnityEngine;

public static class MInput{
    public static bool IsPointerOnUI {
        get {
            return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
        }
    }
    public static bool GetMouseButtonDown(int button) {
        return !IsPointerOnUI && Input.GetMouseButtonDown(button);
    }
    public static bool GetMouseButtonUp(int button) {
        return !IsPointerOnUI && Input.GetMouseButtonUp(button);
    }
}
