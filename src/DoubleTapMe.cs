/*
 * Gives this object a random color when a double tap picks it. The handler stays on EasyTouch's
 * static event from enable until disable or destroy.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class DoubleTapMe : MonoBehaviour {
	
	void OnEnable(){
        EasyTouch.On_DoubleTap += On_DoubleTap;
    }

    void OnDisable(){
        UnsubscribeEvent();
    }

    void OnDestroy(){
        UnsubscribeEvent();
    }
	
    void UnsubscribeEvent(){
        EasyTouch.On_DoubleTap -= On_DoubleTap;
    }
	
    void On_DoubleTap( Gesture gesture){
        if (gesture.pickedObject == gameObject){
			gameObject.GetComponent<Renderer>().material.color = new Color( Random.Range(0,1f),Random.Range(0,1f),Random.Range(0,1f));
        }
    }
}
