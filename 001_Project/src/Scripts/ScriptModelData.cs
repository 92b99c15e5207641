/*
 * Places prefabs loaded from Resources into a single ScriptObject entry and forwards transform,
 * naming, parenting and activation calls to ScriptObject by slot index. Each load instantiates the
 * prefab, stores the new GameObject in ScriptObject.allobj at the slot's entry, and names it after
 * the filename so findName can locate it. Nothing here assigns gobj, so its entry keeps the
 * default 0 and the slot refers to ScriptObject entry 0.
 */
using UnityEngine;

public class ScriptModelData : MonoBehaviour {
	private const int MAXOBJ = 1;
	private const bool FLAGINIT = false;
	private static int[] gobj;

	public static int getMaxObj(){
		return MAXOBJ;
	}

	public static int getObjIdx(int idx){
		return gobj[idx];
	}

	/// <summary>
	/// Positions and rotates the object when it is instantiated, then applies a three-axis scale.
	/// </summary>
	public static void showModelData(int idx, string filename, float pos_x, float pos_y, float pos_z, float rot_x, float rot_y, float rot_z, float scale_x, float scale_y, float scale_z){
		dep_setModelData(idx,filename,pos_x,pos_y,pos_z,rot_x,rot_y,rot_z);
		ScriptModelData.setScale(idx,scale_x,scale_y,scale_z);
	}

	public static void showModelData(int idx, string filename, float pos_x, float pos_y, float pos_z, float rot_x, float rot_y, float rot_z){
		dep_setModelData(idx,filename,pos_x,pos_y,pos_z,rot_x,rot_y,rot_z);
	}
	
	/// <summary>
	/// Instantiates with the prefab's own transform and then moves it; the rotation stays as the
	/// prefab sets it.
	/// </summary>
	public static void showModelData(int idx, string filename, float pos_x, float pos_y, float pos_z){
		dep_setModelData(idx,filename,pos_x,pos_y,pos_z);
	}

	/// <summary>
	/// Keeps the prefab's own position and rotation.
	/// </summary>
	public static void setModelData(int idx, string filename){
		dep_setModelData(idx,filename);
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
	
	public static float getRotX(int idx){
		return ScriptObject.getRotX(gobj[idx]);
	}
	
	public static float getRotY(int idx){
		return ScriptObject.getRotY(gobj[idx]);
	}
	
	public static float getRotZ(int idx){
		return ScriptObject.getRotZ(gobj[idx]);
	}

	public static void setRot(int idx, float rot_x, float rot_y, float rot_z){
		ScriptObject.setRot(gobj[idx],rot_x,rot_y,rot_z);
	}
	
	public static void setScale(int idx, float scale_x, float scale_y){
		ScriptObject.setScale(gobj[idx],scale_x,scale_y);
	}

	public static void setScale(int idx, float scale_x, float scale_y, float scale_z){
		ScriptObject.setScale(gobj[idx],scale_x,scale_y,scale_z);
	}

	public static float getScaleX(int idx){
		return ScriptObject.getScaleX(gobj[idx]);
	}

	public static float getScaleY(int idx){
		return ScriptObject.getScaleY(gobj[idx]);
	}

	public static void setName(int idx, string name){
		ScriptObject.setName(gobj[idx],name);
	}

	public static string getName(int idx){
		return ScriptObject.getName(gobj[idx]);
	}

	/// <summary>
	/// Makes the object in slot idx_b a child of the object in slot idx_a, through ScriptObject.
	/// </summary>
	public static void parentA_childB(int idx_a, int idx_b){
		ScriptObject.dep_parentA_childB(gobj[idx_a],gobj[idx_b]);
	}

	/// <summary>
	/// Parents slot idx_b under the object that ScriptObject finds by name_a.
	/// </summary>
	public static void parentA_childB(string name_a, int idx_b){
		ScriptObject.dep_parentA_childB(name_a,gobj[idx_b]);
	}

	/// <summary>
	/// Maps ScriptObject's index for the name back to a slot here; returns -1 when it is not this
	/// pool's entry.
	/// </summary>
	public static int findName(string name){
		int res = -1;
		int obj_idx = ScriptObject.findName(name);
		for(int i=0; i<MAXOBJ; i++){
			if(obj_idx == gobj[i]){
				res = i;
				break;
			}
		}
		return(res);
	}

	public static int onActiveObj(int idx){
		return ScriptObject.dep_onActiveObj(gobj[idx]);
	}

	public static int offActiveObj(int idx){
		return ScriptObject.dep_offActiveObj(gobj[idx]);
	}

	public static int delObj(int idx){
		return ScriptObject.delObj(gobj[idx]);
	}

	private void Awake(){
		gobj = new int[MAXOBJ];
	}

	private void Start () {

	}

	private void Update () {
		
	}

	/// <summary>
	/// Unlike ScriptLight's dep_ functions, idx here is a slot and is translated through gobj. The
	/// cast requires the loaded resource to be a GameObject prefab.
	/// </summary>
	public static int dep_setModelData(int idx, string filename, float pos_x, float pos_y, float pos_z, float rot_x, float rot_y, float rot_z){
		ScriptObject.allobj[gobj[idx]] = (GameObject)Instantiate(Resources.Load(filename),
		                                                         new Vector3(
			pos_x,
			pos_y,
			pos_z
			),
		                                                         Quaternion.Euler(
			rot_x,
			rot_y,
			rot_z
			));
		
		ScriptObject.dep_setName(gobj[idx],filename);
		return idx;
	}
	
	/// <summary>
	/// Instantiates with the prefab's transform, then overwrites only the position.
	/// </summary>
	public static int dep_setModelData(int idx, string filename, float pos_x, float pos_y, float pos_z){
		ScriptObject.allobj[gobj[idx]] = (GameObject)Instantiate(Resources.Load(filename));
		ScriptObject.dep_setName(gobj[idx],filename);
		ScriptObject.setXYZ(gobj[idx],pos_x,pos_y,pos_z);
		return idx;
	}

	public static int dep_setModelData(int idx, string filename){
		ScriptObject.allobj[gobj[idx]] = (GameObject)Instantiate(Resources.Load(filename));
		ScriptObject.dep_setName(gobj[idx],filename);
		return idx;
	}
}
