/*
 * Spawns a copy of touchGameObject for each touch that starts over empty space, at
 * GetTouchToWorldPoint(5f), and hands the copy that touch's finger index.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MutliFingersScreenTouch : MonoBehaviour {

	public GameObject touchGameObject;

    void OnEnable()
    {
		EasyTouch.On_TouchStart += On_TouchStart;
    }

    void OnDisable()
    {
		EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void OnDestroy()
    {
		EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickedObject == null)
        {
            Vector3 position = gesture.GetTouchToWorldPoint(5f);
            GameObject go = Instantiate(touchGameObject, position, Quaternion.identity);
            // The prefab must carry a FingerTouch component, or GetComponent returns null and this
            // call throws.
            go.GetComponent<FingerTouch>().InitTouch(gesture.fingerIndex);
        }
    }
}
