/*
 * Hides its own object on any pointer press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideList : MonoBehaviour,IPointerDownHandler
{

	public void OnPointerDown (PointerEventData eventData)
	{
		gameObject.SetActive(false);
	}
}
