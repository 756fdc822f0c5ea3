/*
 * Toggle handlers that switch EasyTouch's auto-select and picked-object updating, and set or clear
 * layers 8, 9 and 10 in its 3D pickable mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {
	public void SetAutoSelect(bool value){
		EasyTouch.SetEnableAutoSelect( value);
	}
	
	public void SetAutoUpdate(bool value){
		EasyTouch.SetAutoUpdatePickedObject(value);
	}
	
	public void Layer1(bool value){
		LayerMask tmpLayer = EasyTouch.Get3DPickableLayer();
		if (value)
			tmpLayer = tmpLayer | (1 << 8);
		else{
			// The two negations clear only the layer bit, because ~(~m | bit) equals m & ~bit. For
			// layer 8, mask 0b11100000000 becomes 0b11000000000.
			tmpLayer = ~tmpLayer;
			tmpLayer = ~(tmpLayer | (1 << 8));
		}
			
		EasyTouch.Set3DPickableLayer(tmpLayer);
	}
	
	public void Layer2(bool value){
		LayerMask tmpLayer = EasyTouch.Get3DPickableLayer();
		if (value)
			tmpLayer = tmpLayer | (1 << 9);
		else{
			tmpLayer = ~tmpLayer;
			tmpLayer = ~(tmpLayer | (1 << 9));
		}
		
		EasyTouch.Set3DPickableLayer(tmpLayer);
	}
	
	public void Layer3(bool value){
		LayerMask tmpLayer = EasyTouch.Get3DPickableLayer();
		if (value)
			tmpLayer = tmpLayer | (1 << 10);
		else{
			tmpLayer = ~tmpLayer;
			tmpLayer = ~(tmpLayer | (1 << 10));
		}
		
		EasyTouch.Set3DPickableLayer(tmpLayer);
	}
}
