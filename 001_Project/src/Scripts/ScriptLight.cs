/*
 * Creates a single light object through ScriptObject in Start and exposes static functions that
 * set its type, intensity and transform by slot index. The public functions translate the slot
 * through gobj to a ScriptObject index, and the dep_ functions work on that index directly.
 */
using UnityEngine;

public class ScriptLight : MonoBehaviour {
	public enum LIGHTTYPE{
		SPOT = 0,
		HEIKOU = 1,
		TEN = 2
	}
	
	private const int MAXOBJ = 1;
	private const bool FLAGINIT	= true; 
	
	private static int[] gobj;

	public static int getMaxObj(){
		return MAXOBJ;
	}

	public static int getObjIdx(int idx){
		return gobj[idx];
	}
	

	public static void setLightType(int idx, LIGHTTYPE lighttype){
		dep_setLightType(gobj[idx], lighttype);
	}
	
	public static void setintensity(int idx, float intensity){
		dep_setintensity(gobj[idx], intensity);
	}
	
	public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z){
		ScriptObject.setXYZ(gobj[idx],pos_x,pos_y,pos_z);
	}
	
	public static void setXY(int idx, float pos_x, float pos_y){
		ScriptObject.setXY(gobj[idx],pos_x,pos_y);
	}
	
	public static float getX(int idx){
		return ScriptObject.getX(gobj[idx]);
	}
	
	public static float getY(int idx){
		return ScriptObject.getY(gobj[idx]);
	}

	public static float getZ(int idx){
		return ScriptObject.getZ(gobj[idx]);
	}
	
	public static void setScale(int idx, float scale_x, float scale_y){
		ScriptObject.setScale(gobj[idx],scale_x,scale_y);
	}

	public static float getScaleX(int idx){
		return ScriptObject.getScaleX(gobj[idx]);
	}
	
	public static float getScaleY(int idx){
		return ScriptObject.getScaleY(gobj[idx]);
	}

	
	/// <summary>
	/// Allocates the table before Start creates the object and adds its Light component.
	/// </summary>
	private void Awake(){
		gobj = new int[MAXOBJ];
	}

	private void Start () {
		for(int i=0; i<MAXOBJ; i++){
			gobj[i] = ScriptObject.newObj();
			ScriptObject.allobj[gobj[i]].AddComponent("Light");
		}
	}

	private void Update () {
		
	}

	/// <summary>
	/// SPOT maps to Spot, HEIKOU to Directional, and TEN or any other value to Point; idx here is a
	/// ScriptObject index, not a slot.
	/// </summary>
	public static void dep_setLightType(int idx, LIGHTTYPE lighttype){
		LightType l;
		if(lighttype == LIGHTTYPE.SPOT){
			l = LightType.Spot;
		}
		else if(lighttype == LIGHTTYPE.HEIKOU){
			l = LightType.Directional;
		}
		else{
			l = LightType.Point;
		}
		ScriptObject.allobj[idx].light.type = l;
	}

	public static void dep_setintensity(int idx, float intensity){
		ScriptObject.allobj[idx].light.intensity = intensity;
	}

}
