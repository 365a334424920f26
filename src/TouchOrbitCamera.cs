/*
 * Relays UI drag events to the RCC_CameraOrbit singleton. Beginning and ending a drag toggle its
 * isDragging flag, and each drag step passes along the latest pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchOrbitCamera : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler{

	public void OnDrag (PointerEventData data)
	{
		RCC_CameraOrbit.Instance.dragData = data;
	}
	
	public void  OnBeginDrag (PointerEventData eventData)
	{
		RCC_CameraOrbit.Instance.isDragging = true;
	}
	
	public void  OnEndDrag (PointerEventData eventData)
	{
		RCC_CameraOrbit.Instance.isDragging = false;
	}
}
