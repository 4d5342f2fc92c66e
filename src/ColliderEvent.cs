/*
 * Forwards trigger contacts on the required collider to the onObjectCollided delegate. Trigger
 * entry reports only once until Reset clears isChecked, while each stay callback reports
 * regardless and sets the flag again.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class ColliderEvent : MonoBehaviour
{
    private Collider _collider;
    private bool isTrigger;
    private bool isChecked;
    public UnityAction<Collider> onObjectCollided;
    private void OnEnable()
    {
        _collider = GetComponent<Collider>();
        isTrigger = _collider.isTrigger;
    }

    private void OnTriggerEnter(Collider col)
    {

        if (isChecked)
        {
            return;
        }
        if (onObjectCollided != null)
        {
            onObjectCollided(col);
        }

        isChecked = true;
    }
    
    /// <summary>
    /// Unlike entry, this ignores isChecked, so a lingering overlap keeps invoking listeners on
    /// every physics step it lasts.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (onObjectCollided != null)
        {
            onObjectCollided(col);
        }

        isChecked = true;
    }

    public void Reset()
    {
        isChecked = false;
    }
}
