/*
 * Keeps a fixed pool of 640 GameObjects addressed by integer index. Slot 0 holds the main camera,
 * found in Start, and newObj creates every other object as a child of it. newObj hands out the
 * first free slot, delObj destroys the object and frees the slot, and the on/off methods move a
 * slot between shown and hidden. Position, rotation and scale calls all work on local values, so
 * they are relative to the camera or to whatever parent dep_parentA_childB set.
 */
using UnityEngine;

public class ScriptObject : MonoBehaviour
{
	const int MAXOBJECT = 640; // オブジェクト最大保存数
	const int MAINCAMERA = 0;   // カメラ...メインのカメラのインデックス


	// 全オブジェクト格納配列
	public static GameObject[] allobj;
	
	// 状態
	private enum OBJMODE
	{
		OFF,  // 未使用
		INACTIVE, // 使用しているが非表示
		ON,   // 使用しているかつ見せている
	}
	/// <summary>
	/// A freshly allocated array is zero-filled, which leaves every slot OFF, so all slots are free
	/// until newObj or Start claims them.
	/// </summary>
	static OBJMODE[] objmode;


// ラッパー =================================================================
	static void configure()
	{
	}
	
	
	public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z)
	{
		dep_setPos(idx, pos_x, pos_y, pos_z);
	}
	
	/// <summary>
	/// Keeps the object's current local z.
	/// </summary>
	public static void setXY(int idx, float pos_x, float pos_y)
	{
		float pos_z = getZ(idx);
		dep_setPos( idx, pos_x, pos_y, pos_z);
	}
	
	public static float getX(int idx)
	{
		return dep_getPosX(idx);
	}
	
	public static float getY(int idx)
	{
		return dep_getPosY(idx);
	}
	
	public static float getZ(int idx)
	{
		return dep_getPosZ(idx);
	}

	/// <summary>
	/// The rotation getters return Euler angles read back from the quaternion, so they can differ
	/// from what setRot received; for example, -90 reads back as 270.
	/// </summary>
	public static float getRotX(int idx)
	{
		return dep_getRotX(idx);
	}
	
	public static float getRotY(int idx)
	{
		return dep_getRotY(idx);
	}
	
	public static float getRotZ(int idx)
	{
		return dep_getRotZ(idx);
	}
	
	public static void setRot(int idx, float rot_x, float rot_y, float rot_z)
	{
		dep_setRot(idx, rot_x, rot_y, rot_z);
	}
	

	/// <summary>
	/// The two-argument form sets the z scale to 1.
	/// </summary>
	public static void setScale(int idx, float scale_x, float scale_y)
	{
		dep_setScale(idx, scale_x, scale_y);
	}
	
	public static void setScale(int idx, float scale_x, float scale_y, float scale_z)
	{
		dep_setScale(idx, scale_x, scale_y, scale_z);
	}

	public static float getScaleX(int idx)
	{
		return dep_getScaleX(idx);
	}
	
	public static float getScaleY(int idx)
	{
		return dep_getScaleY(idx);
	}

	public static float getScaleZ(int idx)
	{
		return dep_getScaleZ(idx);
	}
	
	public static void setName(int idx, string name)
	{
		dep_setName(idx, name);
	}
	
	public static string getName(int idx)
	{
		return dep_getName(idx);
	}
	
	public static int findName(string name)
	{
		return dep_findName(name);
	}

	public static int onActiveObj(int idx)
	{
		return dep_onActiveObj(idx);
	}

	public static int offActiveObj(int idx)
	{
		return dep_offActiveObj(idx);
	}
	
// オブジェクト ============================================================= 
	void Awake()
	{
		// 全オブジェクト格納配列初期化
		allobj = new GameObject[MAXOBJECT];
		
		// オブジェクト状態
		objmode = new OBJMODE[MAXOBJECT];
	}
	
	
	/// <summary>
	/// Registering the camera in slot 0 marks it ON so newObj never hands it out; newObj parents to
	/// this slot, so this must run before any newObj.
	/// </summary>
	void Start () 
	{
		// カメラ登録
		allobj[MAINCAMERA] = GameObject.FindWithTag("MainCamera");
		objmode[MAINCAMERA] = OBJMODE.ON;
	    
		// コンフィギャレーション
		configure();
    }

	// 更新
	void Update ()
	{
	

	}

	////////////////////////////////////////

	// インデックスの取得(オブジェクトの初期化)
	public static int newObj()
	{
		// Linear scan for the first OFF slot: with slots 0 to 3 in use and 4 free, it returns 4.
		// When no slot is OFF the loop ends at 640 and -1 is returned.
		int i = -1;
		
		for (i = 0; i < MAXOBJECT; i++)
		{
			// OFFになっているのを探し
			if (objmode[i] == OBJMODE.OFF)
			{
				allobj[i] = new GameObject();
				allobj[i].transform.parent = allobj[MAINCAMERA].transform; // 親の指定 (カメラについて回る)。親はMAINCAMERAであることを想定している
				objmode[i] = OBJMODE.ON;
				break;
			}
		}
		
		if (i < MAXOBJECT)
		{
			return i;
		}
		else
		{
			return -1;
		}
	}
	
	
	// 削除(インデックスを開放)
	public static int delObj(int idx)
	{
		// Destroy takes effect at the end of the frame, and the array keeps the reference; only
		// the mode marks the slot free for reuse. Always returns 0.
		Destroy(allobj[idx]);
		objmode[idx] = OBJMODE.OFF;
		return 0;
	}
	

	// 表示の切り替え
	public static int dep_onActiveObj(int idx)
	{
		int retval = -1;

		// Returns 0 only when the slot was hidden; free or already shown slots are left alone and
		// give -1.
		if (objmode[idx] == OBJMODE.INACTIVE)
		{
			allobj[idx].active = true;
			objmode[idx] = OBJMODE.ON;
			retval = 0;
		}
		
		return retval;
	}
	public static int dep_offActiveObj(int idx)
	{
		int retval = -1;

		// Hides only shown slots, returning 0; any other slot gives -1 and is left unchanged.
		if (objmode[idx] == OBJMODE.ON)
		{
			allobj[idx].active = false;
			objmode[idx] = OBJMODE.INACTIVE;
			retval = 0;
		}
		
		return retval;
	}

	// 親を切り替え (child再生位置=parent再生位置+child再生位置)
	public static void dep_parentA_childB(int idx_a, int idx_b)
	{
		// Unity keeps the world position when the parent changes, so the child's local position
		// changes to match.
		allobj [idx_b].transform.parent = allobj [idx_a].transform;
	}
	
	public static void dep_parentA_childB(string name_a, int idx_b)
	{
		allobj [idx_b].transform.parent = GameObject.Find (name_a).transform;
	}
	
	public static void dep_parentDefault(int idx_a)
	{
		allobj [idx_a].transform.parent = allobj [ScriptObject.MAINCAMERA].transform; // カメラの子オブジェクト
	}
	
	// 座標を設置
	public static void dep_setPos(int idx, float pos_x, float pos_y, float pos_z)
	{
		allobj[idx].transform.localPosition = new Vector3(pos_x, pos_y, pos_z);
	}
	
	// 座標を取得
	public static float dep_getPosX(int idx)
	{
		return allobj[idx].transform.localPosition.x;
	}
	public static float dep_getPosY(int idx)
	{
		return allobj[idx].transform.localPosition.y;
	}
	public static float dep_getPosZ(int idx)
	{
		return allobj[idx].transform.localPosition.z;
	}
	
	// 回転を設置
	public static void dep_setRot(int idx, float rot_x, float rot_y, float rot_z)
	{
		allobj[idx].transform.localRotation = Quaternion.Euler(rot_x, rot_y, rot_z);
	}
	
	// 回転を取得
	public static float dep_getRotX(int idx)
	{
		return allobj[idx].transform.localRotation.eulerAngles.x;
	}
	public static float dep_getRotY(int idx)
	{
		return allobj[idx].transform.localRotation.eulerAngles.y;
	}
	public static float dep_getRotZ(int idx)
	{
		return allobj[idx].transform.localRotation.eulerAngles.z;
	}
	
	// 大きさを設置
	public static void dep_setScale(int idx, float scale_x, float scale_y)
	{
		allobj[idx].transform.localScale = new Vector3(scale_x, scale_y, 1.0f);
	}
	public static void dep_setScale(int idx, float scale_x, float scale_y, float scale_z)
	{
		allobj[idx].transform.localScale = new Vector3(scale_x, scale_y, scale_z);
	}
	
	// 大きさを取得
	public static float dep_getScaleX(int idx)
	{
		return allobj[idx].transform.localScale.x;
	}
	public static float dep_getScaleY(int idx)
	{
		return allobj[idx].transform.localScale.y;
	}
	public static float dep_getScaleZ(int idx)
	{
		return allobj[idx].transform.localScale.z;
	}

	// 名前を設置
	public static void dep_setName(int idx, string name)
	{
		allobj[idx].name = name;
	}

	// 名前を取得
	public static string dep_getName(int idx)
	{
		return allobj[idx].name;
	}

	// オブジェクト名からインデックスを検索
	public static int dep_findName(string name)
	{
		int instanceId = -1;
		int i;
		// GameObject.Find returns only active objects, so hidden slots are never found. The index
		// comes from matching that object against the pool; -1 means no active object has the name
		// or the object is not in the pool.
		GameObject obj = GameObject.Find(name);
		for (i = 0; i < MAXOBJECT; i++)
		{
			if (obj != null && obj == allobj[i])
			{
				instanceId = i;
				break;
			}
		}
		return instanceId;
	}
}
