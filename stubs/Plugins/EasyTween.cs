// Stand-in for the EasyTween UI tween package: OpenCloseObjectAnimation() opens or closes its target object at once, with no tween.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public GameObject targetObject;

    public void OpenCloseObjectAnimation()
    {
        bool open = !targetObject.activeSelf;
        targetObject.SetActive(open);
        Debug.Log("EasyTween: " + targetObject.name + (open ? " opened" : " closed"));
    }
}
