using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// The marker of one finger's touch: it goes away when that finger lifts.
/// </summary>
public class FingerTouch : MonoBehaviour
{
    int fingerIndex = -1;

    public void InitTouch(int index)
    {
        fingerIndex = index;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void On_TouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex == fingerIndex)
        {
            EasyTouch.On_TouchUp -= On_TouchUp;
            Destroy(gameObject);
        }
    }
}
