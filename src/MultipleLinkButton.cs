using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on a link Text (user agreement, privacy policy); a click on the text raises ClickEvent.
/// </summary>
public class MultipleLinkButton : MonoBehaviour, IPointerClickHandler
{
    public event Action ClickEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("MultipleLinkButton click = " + gameObject.name);
        if (ClickEvent != null)
        {
            ClickEvent();
        }
    }
}
