/*
 * Keeps a fixed set of save slots in static fields: 2048 ints, 1024 floats, 256 strings and five
 * string-keyed tables. These slots are mirrored to and from PlayerPrefs. Awake allocates the slots
 * and fills them with loadAll, so the static getters and setters only work once an instance has
 * woken. Callers write with the set methods, then call saveAll to persist every slot. deleteAll
 * wipes PlayerPrefs and reloads, which resets every slot to its empty value.
 */
using UnityEngine;
using System.Collections;
using System;

//セーブデータ処理用

public class ScriptSaveData : MonoBehaviour {
    /// <summary>
    /// Slot counts, which also fix how many PlayerPrefs keys saveAll writes: "i0" to "i2047", "f0"
    /// to "f1023" and "s0" to "s255".
    /// </summary>
    private const int MAXINT = 2048;
    private const int MAXFLOAT = 1024;
    private const int MAXSTRING = 256;
    private const int MAXHASHTABLE = 5;
    /// <summary>
    /// Shared by every instance of the class, and null until Awake runs.
    /// </summary>
    private static int[] data_int = null;
    private static float[] data_float = null;
    private static string[] data_string = null;
    private static Hashtable data_hashtable_0 = null;
    private static Hashtable data_hashtable_1 = null;
    private static Hashtable data_hashtable_2 = null;
    private static Hashtable data_hashtable_3 = null;
    private static Hashtable data_hashtable_4 = null;

    /// <summary>
    /// Allocation must come before loadAll, which writes into these arrays and calls Clear on each
    /// table.
    /// </summary>
    void Awake () {
		//初期化
		data_int = new int[MAXINT];
		data_float = new float[MAXFLOAT];
		data_string = new string[MAXSTRING];
		data_hashtable_0 = new Hashtable();
		data_hashtable_1 = new Hashtable();
		data_hashtable_2 = new Hashtable();
		data_hashtable_3 = new Hashtable();
		data_hashtable_4 = new Hashtable();
		loadAll();
    }

    void Start () {
    }

    void Update () {
    }

    //配列に格納
	//Int
	public static void setInt(int idx, int data) {
		if (MAXINT <= idx) {
			Debug.Log("MAXINTの数が不十分です");
		}
		data_int[idx] = data;
	}
	//Float
	public static void setFloat(int idx, float data) {
		if (MAXFLOAT <= idx) {
			Debug.Log("MAXFLOATの数が不十分です");
		}
		data_float[idx] = data;
	}
	//String
	public static void setString(int idx, string data) {
		if (MAXSTRING <= idx) {
			Debug.Log("MAXSTRINGの数が不十分です");
		}
		data_string[idx] = data;
	}
	//Hashtable
	public static void setHashtable(int idx, Hashtable data) {
		if (MAXHASHTABLE <= idx) {
			Debug.Log("MAXHASHTABLEの数が不十分です");
		}
		if (idx == 0) {
		    data_hashtable_0.Clear();
		    data_hashtable_0 = (Hashtable)data.Clone();
		} else if (idx == 1) {
		    data_hashtable_1.Clear();
		    data_hashtable_1 = (Hashtable)data.Clone();
		} else if (idx == 2) {
		    data_hashtable_2.Clear();
		    data_hashtable_2 = (Hashtable)data.Clone();
		} else if (idx == 3) {
		    data_hashtable_3.Clear();
		    data_hashtable_3 = (Hashtable)data.Clone();
		} else if (idx == 4) {
		    data_hashtable_4.Clear();
		    data_hashtable_4 = (Hashtable)data.Clone();
		}
	}

	//配列から取得
	//int
	public static int getInt(int idx) {
		return data_int[idx];
	}
	//Float
	public static float getFloat(int idx) {
		return data_float[idx];
	}
	//String
	public static string getString(int idx) {
		return data_string[idx];
	}
	//Hashtable
	public static Hashtable getHashtable(int idx) {
		// Returns a clone, so callers cannot change the stored table through it. An idx outside 0
		// to 4 returns the new empty table.
		Hashtable data = new Hashtable();
		if (idx == 0) {
		    data = (Hashtable)data_hashtable_0.Clone();
		} else if (idx == 1) {
		    data = (Hashtable)data_hashtable_1.Clone();
		} else if (idx == 2) {
		    data = (Hashtable)data_hashtable_2.Clone();
		} else if (idx == 3) {
		    data = (Hashtable)data_hashtable_3.Clone();
		} else if (idx == 4) {
		    data = (Hashtable)data_hashtable_4.Clone();
		}
		return data;
	}

	//プリファレンスに保存
	public static void saveAll() {
		for (int i = 0; i < MAXINT; i ++) {
			//Int
			PlayerPrefs.SetInt("i" + i, data_int[i]);
		}
		for (int i = 0; i < MAXFLOAT; i ++) {
			//Float
			PlayerPrefs.SetFloat("f" + i, data_float[i]);
		}
		// Each string is stored as Base64 of its UTF-16 bytes, and loadAll reverses this.
		for (int i = 0; i < MAXSTRING; i ++) {
			//String
			PlayerPrefs.SetString("s" + i, Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(data_string[i])));
		}
		//Hashtable
		Hashtable data = new Hashtable();
		for (int i = 0; i < MAXHASHTABLE; i ++) {
			data.Clear();
			if (i == 0) {
				data = (Hashtable)data_hashtable_0.Clone();
			} else if (i == 1) {
				data = (Hashtable)data_hashtable_1.Clone();
			} else if (i == 2) {
				data = (Hashtable)data_hashtable_2.Clone();
			} else if (i == 3) {
				data = (Hashtable)data_hashtable_3.Clone();
			} else if (i == 4) {
				data = (Hashtable)data_hashtable_4.Clone();
			}

			// j numbers the entries of table i. For example, the first entry of table 2 goes under
			// key "hk2-0" with its value under "hv2-0".
			int j = 0;
			// Keys must be strings or the foreach cast throws. Values are turned into text by
			// concatenation, so after loadAll every value comes back as a string.
			foreach (string key in data.Keys) {
				string val = String.Empty + data[key];
				PlayerPrefs.SetString("hk" + i + "-" + j, Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(key)));
				PlayerPrefs.SetString("hv" + i + "-" + j, Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(val)));
				j ++;
			}
			//前のセーブの残りを読み込まないようにする
			PlayerPrefs.DeleteKey("hk" + i + "-" + j);
		}
	}

	//プリファレンスから取得
	public static void loadAll() {
		// Missing keys read as 0 and 0f, so an empty store gives all-zero slots.
		for (int i = 0; i < MAXINT; i ++) {
			//Int
			data_int[i] = PlayerPrefs.GetInt("i" + i);
		}
		for (int i = 0; i < MAXFLOAT; i ++) {
			//Float
			data_float[i] = PlayerPrefs.GetFloat("f" + i);
		}
		// A missing key reads as "", which Base64-decodes to no bytes and therefore gives "".
		for (int i = 0; i < MAXSTRING; i ++) {
			//String
			data_string[i] = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(PlayerPrefs.GetString("s" + i)));
		}
		//Hashtable
		Hashtable data = new Hashtable();
		// Entries are read from j = 0 until the first "hk" key that is missing or empty. An empty
		// key string also encodes to "", so reading stops at such an entry.
		for (int i = 0; i < MAXHASHTABLE; i ++) {
			int j = 0;
			data.Clear();
			//最大1000000回ループ
			while (PlayerPrefs.GetString("hk" + i + "-" + j) != String.Empty) {
				string key = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(PlayerPrefs.GetString("hk" + i + "-" + j)));
				string val = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(PlayerPrefs.GetString("hv" + i + "-" + j)));
				data[key] = val;
				j ++;
				// Caps each table at 1000001 entries.
				if (1000000 < j) {
					break;
				}
			}
			// The clone is stored because data is cleared and reused for the next table.
			if (i == 0) {
				data_hashtable_0.Clear();
				data_hashtable_0 = (Hashtable)data.Clone();
			} else if (i == 1) {
				data_hashtable_1.Clear();
				data_hashtable_1 = (Hashtable)data.Clone();
			} else if (i == 2) {
				data_hashtable_2.Clear();
				data_hashtable_2 = (Hashtable)data.Clone();
			} else if (i == 3) {
				data_hashtable_3.Clear();
				data_hashtable_3 = (Hashtable)data.Clone();
			} else if (i == 4) {
				data_hashtable_4.Clear();
				data_hashtable_4 = (Hashtable)data.Clone();
			}
		}
	}
	//プリファレンスを消去
	public static void deleteAll () {
	    // loadAll then resets the slots to 0, 0f and "", and empties all five tables.
	    PlayerPrefs.DeleteAll();
	    //消去したデータを配列からも消す
	    loadAll();
	}
}
