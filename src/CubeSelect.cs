/*
 * Keeps one tapped object named "Cube" selected. A simple tap on such an object restores the
 * previous cube's fixed color and then paints the new one red.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {
	
	private GameObject cube = null;
	
	void OnEnable(){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	void OnDisable(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	void Start(){
		cube = null;
	}
	
	
	void On_SimpleTap(Gesture gesture)	{
		if (gesture.pickedObject != null){
			if (gesture.pickedObject.name== "Cube"){
				
				// Resets the old selection first, so tapping the same cube again still leaves it
				// red.
				ResteColor();
				cube = gesture.pickedObject;
				cube.GetComponent<Renderer>().material.color = Color.red;
			}
		}
	}
	
	
	void ResteColor(){
		if (cube != null){
			cube.GetComponent<Renderer>().material.color = new Color(60f/255f,143f/255f,201f/255f);
		}
	}
}
