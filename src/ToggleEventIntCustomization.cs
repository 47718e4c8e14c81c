/*
 * Forwards any toggle change to an int UnityEvent carrying this component's fixed PageInd, whether
 * the toggle turned on or off.
 */
using System;
using UnityEngine.Events;
using UnityEngine;

public class ToggleEventIntCustomization : MonoBehaviour
{
    public int PageInd;

    public IntCallback onClickEvent;

    [Serializable]
    public class IntCallback : UnityEvent<int> { };

    public void ToggleButtonPressed(bool active)
    {
        ChangePageByInd(PageInd);
    }

    public void ChangePageByInd(int id)
    {
        if (onClickEvent != null)
            onClickEvent.Invoke(id);
    }

}
