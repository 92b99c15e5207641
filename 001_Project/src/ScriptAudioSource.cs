using UnityEngine;

///////////////////////////////////////////////////////////
// スクリプトからのリソースの読み込み等
///////////////////////////////////////////////////////////
public class ScriptAudioSource : MonoBehaviour
{
	///////////////////////////////////////////
	// プログラム中の参照カウンタ
	///////////////////////////////////////////
	// 最大サウンドレイヤー数　10で足りなければ別定義　　
	#region オーディオ追加処理 
	private const int MAXOBJ = 10;
	private const bool FLAGINIT = true;

	// Objレイヤー　
	private static int[] gobj;

	// 読み込まれるAudioSourceリスト
	private static AudioSource[] gaudiosource;
	#endregion

	#region オーディオ追加処理 
	/////////////////////////////////////
	// 音源管理なので　10で固定にしました :-)
	/////////////////////////////////////
	public static int getMaxObj(){
		return MAXOBJ;
	}

	// オーディオレイヤーのオブジェクト番号を出力
	public static int getObjIdx(int idx){
		// idx must be from 0 to MAXOBJ - 1; anything else throws IndexOutOfRangeException here and
		// in every method below.
		return (gobj[idx]);
	}

	/////////////////////////////////////
	// @name オーディオレイヤー設定
	// @param idx オーディオレイヤー番号です
	// @param filename クリップ用ファイルの名にしたいです
  // @param loop ループ処理が欲しいか?
	/////////////////////////////////////
	// ファイル設定
	public static void playSound(int idx, string filename, bool loop){
		// The object is turned off before the clip changes and on again afterwards, so a layer
		// that is already playing restarts with the new clip. Playback relies on the AudioSource
		// starting when its object becomes active, which Unity's default of playOnAwake does.
		offActiveObj(idx);
    dep_setClip(idx, filename);
		dep_setLoop(idx, loop);
		onActiveObj(idx);
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーを調整
	// @param idx オーディオレイヤー番号です
	// @param volume 音量でしょうね
	/////////////////////////////////////
	// 音量調整
	public static void setVolume(int idx, float volume){
		dep_setVolume(idx, volume);
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーを消去
	// @param idx オーディオレイヤー番号です
	/////////////////////////////////////
	// 消すときはこれ
	public static void stopSound(int idx){
		// The clip and loop setting are kept, so onActiveObj alone plays the same sound again.
		offActiveObj(idx);
	}

	/////////////////////////////////////
	// 全サウンドレイヤーを消すときはこれ
	/////////////////////////////////////
	public static void stopSoundAll(){
    for (int i = 0; i < MAXOBJ; i++){
    	stopSound(i);
    }
  }

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーを移動させます。
	// @param idx オーディオレイヤー番号です
	// @param pos_x X座標
	// @param pos_y Y座標
	// @param pos_z Z座標
	/////////////////////////////////////
	// 座標調整
	public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z){
		ScriptObject.setXYZ(gobj[idx], pos_x, pos_y, pos_z);
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーを移動させます。
	// @param idx オーディオレイヤー番号です
	// @param pos_x X座標
	// @param pos_y Y座標
	/////////////////////////////////////
	// 座標調整
	public static void setXY(int idx, float pos_x, float pos_y){
		ScriptObject.setXY(gobj[idx], pos_x, pos_y);
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーからX座標を取得
	// @param idx オーディオレイヤー番号です
	// @return X座標
	/////////////////////////////////////
	// 指定のリソースの X座標
	public static float getX(int idx){
		return (ScriptObject.getX(gobj[idx]));
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーからY座標を取得
	// @param idx オーディオレイヤー番号です
	// @return Y座標
	/////////////////////////////////////
	// 指定のリソースの Y座標
	public static float getY(int idx){
		return (ScriptObject.getY(gobj[idx]));
	}
	
	/////////////////////////////////////
	// @name 指定のオーディオレイヤーからZ座標を取得
	// @param idx オーディオレイヤー番号です
	// @return Z座標
	/////////////////////////////////////
	// 指定のリソースの Z座標
	public static float getZ(int idx){
		return (ScriptObject.getZ(gobj[idx]));
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーのスケールを変更
	// 3D的なイミでは　主点の再設定　な予感
	// @param idx オーディオレイヤー番号です
	// @param scale_x x倍率
	// @param scale_y y倍率
	/////////////////////////////////////
	public static void setScale(int idx, float scale_x, float scale_y){
		ScriptObject.setScale(gobj[idx], scale_x, scale_y);
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーのＸスケールを取得
	// @param idx オーディオレイヤー番号です
	// @return Xスケール
	/////////////////////////////////////
	public static float getScaleX(int idx){
		return (ScriptObject.getScaleX(gobj[idx]));
	}

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーのＹスケールを取得
	// @param idx オーディオレイヤー番号です
	// @return Yスケール
	/////////////////////////////////////
	public static float getScaleY(int idx){
		return (ScriptObject.getScaleY(gobj[idx]));
	}


	/////////////////////////////////////
	// @name 指定のオーディオレイヤーの UNITY用-名前付け
	// @param idx オーディオレイヤー番号です
	// @param name 名前
	/////////////////////////////////////
  // UNITY用-名前付け
 	public static void setName(int idx, string name){
  	ScriptObject.setName(gobj[idx],name);
  }

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーの UNITY用-名前取得
	// @param idx オーディオレイヤー番号です
	// @return 名前
	/////////////////////////////////////
  // UNITY用-名前取得
 	public static string getName(int idx){
  	return ScriptObject.getName(gobj[idx]);
  }

  // UNITY用-名前検索
 	public static int findName(string name){
  	// -1 means no layer's object has this name; the first matching layer wins.
  	int result = -1;
  	int idx = ScriptObject.findName(name);

		for (int i = 0; i < MAXOBJ; i++){
			if(idx == gobj[i]){
				result = i;
				break;
			}
		}
  	return result;
  }

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーの 活性化
	// @param idx オーディオレイヤー番号です
	/////////////////////////////////////
  // UNITY用-活性有効
 	public static int onActiveObj(int idx){
 		return (ScriptObject.dep_onActiveObj(gobj[idx]));
  }

	/////////////////////////////////////
	// @name 指定のオーディオレイヤーの 不活性化
	// @param idx オーディオレイヤー番号です
	/////////////////////////////////////
  // UNITY用-活性無効
 	public static int offActiveObj(int idx){
  	return (ScriptObject.dep_offActiveObj(gobj[idx]));
  }
	#endregion

  //////////////////////////////////////////////////////////
  // 起動した瞬間にMainCameraの次に呼ばれる
  //////////////////////////////////////////////////////////
	#region オーディオ追加処理 
	void Awake()
  {
    // These arrays are static, so Awake on a second instance replaces them and drops the layers of
    // the first.
    gobj = new int[MAXOBJ];
    gaudiosource = new AudioSource[MAXOBJ];
  }
	#endregion

  //////////////////////////////////////////////////////////
  // 起動した瞬間の次のフレームから呼ばれる
  //////////////////////////////////////////////////////////
	#region オーディオ追加処理 
	void Start () {
		// Each layer gets its own object with one AudioSource and starts inactive, so nothing
		// plays until playSound. Calls made before this point still read object number 0 from the
		// zeroed array.
		for (int i = 0; i < MAXOBJ; i++){
	    	gobj[i] = ScriptObject.newObj();

	  		// Audioソースの登録
 	   		gaudiosource[i] = (AudioSource) ScriptObject.allobj[gobj[i]].AddComponent(typeof(AudioSource));
	      
	  		// 不活性化
			ScriptObject.dep_offActiveObj(gobj[i]);
	    }
  }
  #endregion
  //////////////////////////////////////////////////////////
  // 毎フレーム呼ばれる
  //////////////////////////////////////////////////////////
	#region オーディオ追加処理 
	void Update()
  {
  }
  #endregion

	//////////////////////////////////////////////////////////
	// Resourcesからロードする方
	//////////////////////////////////////////////////////////
  // サウンドクリップの登録
	#region オーディオ追加処理 
	private static void dep_setClip(int idx, string clipname){
		// Resources.Load returns null when nothing is found at that path, and the "as" cast gives
		// null for a non-audio asset. Either way the layer is left with no clip and stays silent.
		gaudiosource[idx].clip = Resources.Load(clipname) as AudioClip;
    // This runs after the new clip is assigned, so only the clip just replaced, if nothing else
    // holds it, can be released.
    Resources.UnloadUnusedAssets();
  }

	// ループ動作
	private static void dep_setLoop(int idx, bool flag){
		gaudiosource[idx].loop = flag;
	}

  //////////////////////////////////////////////////////////
  // 音量調節
  //////////////////////////////////////////////////////////
	private static void dep_setVolume(int idx, float volume){
		// Unity keeps AudioSource volume within 0 to 1.
		gaudiosource[idx].volume = volume;
	}
	#endregion
}
