/*
 * Plays the assigned EasyTween's open/close animation once, waiting until the end of the frame
 * that Start runs in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ActivateOnEnable : MonoBehaviour
{
    public EasyTween EasyTweenStart;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        EasyTweenStart.OpenCloseObjectAnimation();
    }
}
