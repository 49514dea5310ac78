/*
 * Exposes the left mouse button's last pointer event data, which the base module keeps protected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomStandAloneInputModule : StandaloneInputModule
{
    public PointerEventData GetLastEventData()
    {
        return GetLastPointerEventData(PointerInputModule.kMouseLeftId);
    }
}
