/*
 * Scene entry point and static facade that scenario scripts call instead of the lower-level
 * scripts. Awake frees the cursor and logs device and screen details. Start letterboxes the
 * camera, sets up light 0, starts the enabled plugin scripts and then calls
 * ScriptUtility.setSyokika(true). Update then drives the plugin updates every frame. The static
 * methods translate scenario-level requests into calls on ScriptText, ScriptMsgWindow,
 * ScriptCGLayer, ScriptController and ScriptAudioSource, often converting coordinates, colours or
 * int codes along the way. Save, load and clear go straight to ScriptLevel1.
 */
using UnityEngine;

///////////////////////////////////////////////////////////
// スクリプト用 ＡＰＩ
///////////////////////////////////////////////////////////
public class ScriptHisyo : MonoBehaviour {
	/// <summary>
	/// Values follow numeric keypad layout: 7 to 9 form the top row, 4 to 6 the middle row and 1 to
	/// 3 the bottom row, with 0 meaning none.
	/// </summary>
	public enum ANCHOR{
		NONE = 0,
		LOWER_LEFT = 1,
		LOWER_CENTER = 2,
		LOWER_RIGHT = 3,
		MIDDLE_LEFT = 4,
		MIDDLE_CENTER = 5,
		MIDDLE_RIGHT = 6,
		UPPER_LEFT = 7,
		UPPER_CENTER = 8,
		UPPER_RIGHT = 9,
	};

	/// <summary>
	/// Scenario scripts pass these as int mode. READING through MENU_SWITCH and JUMP are answered
	/// by getKeyMenu, and CURSOR_X and CURSOR_Y by getCursor.
	/// </summary>
	public enum KEY_MENU{
		NO = 0,
		READING = 1,
		QUICK = 2,
		MENU_UP = 3,
		MENU_DOWN = 4,
		MENU_LEFT = 5,
		MENU_RIGHT = 6,
		MENU_ENTER = 7,
		MENU_SWITCH = 8,
		CURSOR_X =9,
		CURSOR_Y = 10,
		JUMP = 11,
	};
	
	public enum UNITE{
		BOTH = 0,
		WIDTH = 1,
    HEIGHT = 2,
	};
	
	// プラグインスクリプト
  private const bool ON_ScriptConvKaruna   = false;
  private const bool ON_ScriptLevel1       = true;
  private const bool ON_ScriptSystemMenu   = true;
  private const bool ON_ScriptTown         = true;

  // 木製コンテナオブジェクトの番号
  static private int gobj;
  // 木製コンテナオブジェクトの
  static private MeshRenderer gmeshrenderer;

  ///////////////////////////////////////////////////////////
	// プラグインスクリプトの開始
  ///////////////////////////////////////////////////////////
	private static void startPlugins(){
		// Plugins start in the order ConvKaruna, Level1, SystemMenu, and updatePlugins runs them
		// in the same order each frame.
		if(ON_ScriptConvKaruna){
			ScriptConvKaruna.Start();
		}
		if(ON_ScriptLevel1){
			ScriptLevel1.Start();
		}
		if(ON_ScriptSystemMenu){
			ScriptSystemMenu.Start();
		}
	}

  ///////////////////////////////////////////////////////////
	// プラグインスクリプトの定期更新
  ///////////////////////////////////////////////////////////
	private static void updatePlugins(){
		if(ON_ScriptConvKaruna){
			ScriptConvKaruna.Update();
		}
		if(ON_ScriptLevel1){
			ScriptLevel1.Update();
		}
		if(ON_ScriptSystemMenu){
			ScriptSystemMenu.Update();
		}
	}

  ///////////////////////////////////////////////////////////
	// 他スクリプト用-シナリオコマンド用-データをセーブする
  // @ Before Calling ScriptLevel1.cs-update()
  ///////////////////////////////////////////////////////////
  public static void saveGameData(int num){
    // Only forwards the slot number to ScriptLevel1, which does the actual work.
    ScriptLevel1.saveGameData(num);
  }

  ///////////////////////////////////////////////////////////
	// 他スクリプト用-シナリオコマンド用-データをロードする
  // @ Before Calling ScriptLevel1.cs-update()
  ///////////////////////////////////////////////////////////
  public static void loadGameData(int num){
    ScriptLevel1.loadGameData(num);
  }

  ///////////////////////////////////////////////////////////
	// 他スクリプト用-シナリオコマンド用-データをクリアする
  // @ Before Calling ScriptLevel1.cs-update()
  ///////////////////////////////////////////////////////////
  public static void initGameData(){
    ScriptLevel1.initGameData();
  }

	//////////////////////////////////////////////////////////
	// 起動した瞬間にMainCameraの次に呼ばれる
	//////////////////////////////////////////////////////////
	void Awake()
	{
	  // カーソルの自由化
		Screen.lockCursor = false;
    // Unlocks and shows the mouse cursor so that ScriptController can read its position.
    Screen.showCursor = true;

    // 動作環境を調べる
    string text;
    text = SystemInfo.operatingSystem;
    // The lines that follow only write device and screen details to the log and change no state.
    Debug.Log("operatingSystem:" + text);

    text = SystemInfo.processorType;
    Debug.Log("processorType:" + text);

    text = "" + SystemInfo.processorCount;
    Debug.Log("processorCount:" + text);

    text = "" + SystemInfo.systemMemorySize;
    Debug.Log("systemMemorySize:" + text);

    text = "" + SystemInfo.graphicsMemorySize;
    Debug.Log("graphicsMemorySize:" + text);

    text = SystemInfo.graphicsDeviceName;
    Debug.Log("graphicsDeviceName:" + text);

    text = SystemInfo.graphicsDeviceVendor;
    Debug.Log("graphicsDeviceVendor:" + text);

    text = "" + SystemInfo.graphicsDeviceID;
    Debug.Log("graphicsDeviceID:" + text);

    text = "" + SystemInfo.graphicsDeviceVendorID;
    Debug.Log("graphicsDeviceVendorID:" + text);

    text = SystemInfo.graphicsDeviceVersion;
    Debug.Log("graphicsDeviceVersion:" + text);

    text = "" + SystemInfo.graphicsShaderLevel;
    Debug.Log("graphicsShaderLevel:" + text);

    text = "" + SystemInfo.graphicsPixelFillrate;
    Debug.Log("graphicsPixelFillrate:" + text);

    text = "" + SystemInfo.supportsShadows;
    Debug.Log("supportsShadows:" + text);

    text = "" + SystemInfo.supportsRenderTextures;
    Debug.Log("supportsRenderTextures:" + text);

    text = "" + SystemInfo.supportsImageEffects;
    Debug.Log("supportsImageEffects:" + text);

    text = SystemInfo.deviceUniqueIdentifier;
    Debug.Log("deviceUniqueIdentifier:" + text);

    text = SystemInfo.deviceModel;
    Debug.Log("deviceModel:" + text);

    Resolution[] resolutions = Screen.resolutions;

    foreach (Resolution res in resolutions)
    {
        // Writes one log line for each resolution that Screen.resolutions reports.
        Debug.Log(res.width + "x" + res.height + " " + res.refreshRate + "Hz");
    }

    text = "" + Screen.width;
    Debug.Log("WindowWidth:" + text);

    text = "" + Screen.height;
    Debug.Log("WindowHeight:" + text);
	}

	//////////////////////////////////////////////////////////
	// 起動した瞬間の次のフレームから呼ばれる
	//////////////////////////////////////////////////////////
  private static bool syokaiflag = true;
	void Start () {
    // アスペクト比の修正
    float width = Screen.width;
    // Width and height are held as floats, so width / height below is a fractional aspect ratio
    // rather than integer division.
    float height = Screen.height;

    // 視野角の調整とアスペクト比7：3に圧縮　注意:７がiPhoneの7ではありませんから
    float tmp = 60.0f + ((16.0f/9.0f) - (width / height))  / 0.03f;

    // 視野角の調整
    Camera.main.fieldOfView = 60.0f;

    Camera.main.transparencySortMode = TransparencySortMode.Orthographic;

    // 視野角の調整とアスペクト比7：3維持　注意:７がiPhoneの7ではありませんから
    // 1472*560
    // 0.618056 = excel計算
    float tate_y = (1.7777778f - (width / height)) / 1.774925f / 2f;
    float tate_h = 1f - (1.7777778f - (width / height)) / 1.774925f;
    // Keeps the existing x and width and changes only the vertical placement of this object's own
    // Camera viewport.
    camera.rect = new Rect(camera.rect.x,tate_y,camera.rect.width,tate_h);

    // Sets light 0 to type HEIKOU at intensity 0.5 before the plugins start.
    ScriptLight.setLightType(0,ScriptLight.LIGHTTYPE.HEIKOU);
    ScriptLight.setintensity(0,0.5f);


    /////////////////////////////////////////
    // プラグインスクリプトの初期処理
    /////////////////////////////////////////
    startPlugins();
    
    // Called only after every enabled plugin has run its Start.
    ScriptUtility.setSyokika(true);
  }

  ///////////////////////////////////////////////////////////
	// Updateの処理
  ///////////////////////////////////////////////////////////
  void Update()
	{
    /////////////////////////////////////////
    // プラグインスクリプトの定期更新
    /////////////////////////////////////////
    updatePlugins();
	}

  #region レイヤーカメラ関連 
  /////////////////////////////////////////
  // スクリプト用 ＡＰＩ
  // 作為的なレイヤー前後感を持たせる
  /////////////////////////////////////////
  public static void setCameraLayer(float kankaku,float bairitu){
    // Passes both values on to ScriptCGLayer unchanged.
    ScriptCGLayer.setCameraLayer(kankaku,bairitu);
  }
  #endregion

  #region 表示テキスト追加処理 
	/////////////////////////////////////////
	// スクリプト用 ＡＰＩ
  // テキスト表示
  // idx：出力インスタンス IDX
  // x：指定個所の X座標に 左寄せ
	// y：指定個所の Y座標に 上寄せ座標
	// text：表示するテキスト
	// col：表示する色を指定 ARGB 0xFF000000 に 確保
	// size：フォントサイズを指定
	/////////////////////////////////////////
	public static void showText(int idx, int x, int y, string text, int col, float size){
    // Maps caller pixels to scene units: x 0 gives -33 and x 1280 gives 33, while y 0 gives 19 and
    // y 720 gives -19, so y grows downward on the caller side.
    float tpos_x= 0.0515625f * x - 33.0f;
    float tpos_y= -0.05277778f * y + 19.0f;
		// The same size value is used for both scale axes, so text always scales uniformly.
		ScriptText.setScale(idx,size,size);
		ScriptText.setXY(idx, tpos_x, tpos_y);
		ScriptText.setCol255(idx,col);
		ScriptText.setStr(idx,text);
	}

	// デフォルトサイズ
	public static void showText(int idx, int x, int y, string text, int col){
		// Same as the full overload, with size fixed at 1.66.
		showText(idx, x, y, text, col,1.66f);
	}
	#endregion

  #region メッセージウィンドウ関連 
	/////////////////////////////////////////
	// 表示メッセージコンテナクラスのスクリプト制御
	/////////////////////////////////////////
	public static void showMsgW(int msgwid, int layer, int x, int y, int w, int h){
		// Places the window rectangle first, then assigns its CG layer.
		ScriptMsgWindow.setRectMesW(msgwid, x, y, w, h);
		ScriptMsgWindow.setCGLayerMesW(msgwid,layer);
	}

	public static void setDecoMsgW(int deco, int pal, int col, float size, bool shadow){
		// int から ARGBの Float配列で返す
		float r = ScriptUtility.getRGB255toR(col);
		float g = ScriptUtility.getRGB255toG(col);
		float b = ScriptUtility.getRGB255toB(col);
		// Alpha is always 1.0, and the resulting palette entry pal is then bound to decoration
		// slot deco.
		ScriptMsgWindow.setColPal(pal,r,g,b,1.0f);

		ScriptMsgWindow.setDecoPal(deco,pal);
		ScriptMsgWindow.setDecoSize(deco,size,size);
		ScriptMsgWindow.setDecoShadow(deco,shadow);
	}

	public static void setDecoMsgW(int deco, int pal, string col, float size, bool shadow){
		// Same as the int overload, except the colour comes from an HTML colour string. Only r, g
		// and b are used, and alpha is still forced to 1.0.
		Color clr = ScriptUtility.getHtmlColortoCOLOR(col);
		float r = clr.r;
		float g = clr.g;
		float b = clr.b;
		ScriptMsgWindow.setColPal(pal,r,g,b,1.0f);

		ScriptMsgWindow.setDecoPal(deco,pal);
		ScriptMsgWindow.setDecoSize(deco,size,size);
		ScriptMsgWindow.setDecoShadow(deco,shadow);
	}

	public static void setTextMsgW(int msgwid, string moji, int deco){
		// Clears the window before adding, so it replaces the text, whereas addTextMsgW appends.
		ScriptMsgWindow.clearMesW(msgwid);
		ScriptMsgWindow.addMesW(msgwid, moji, deco, "");
	}

  public static void addTextMsgW(int msgwid, string moji, int deco){
		ScriptMsgWindow.addMesW(msgwid, moji, deco, "");
	}
  #endregion

  #region キャラ、背景、矩形ＣＧレイヤーの表示追加処理 
	/////////////////////////////////////////
	// CGレイヤーのスクリプト制御
	/////////////////////////////////////////
	// ファイル設定==> 大きさ 下中央にアンカーで Y-Orgin位置を抑えてZ-orgin位置を確保するの
	public static void showCGLayer(string filename, int layer, int x, int y){
		// The anchor is always LOWER_CENTER here, so x and y place the bottom middle of the image.
		ScriptCGLayer.showCGLayer(filename, layer, x, y, ScriptCGLayer.ANCHOR.LOWER_CENTER);
	}

	// 同一化 倍率は横縦等価倍率
	public static void fitCGLayer(int layer, int unite){
		ScriptCGLayer.fitCGLayer(layer,unite);
	}

	// 大きさの変更 縦横個別変更
	public static void resizeCGLayer(int layer, float width, float height){
		ScriptCGLayer.resizeCGLayer(layer,width,height);
	}

	// アスペクト比を保つ
	public static void resizeCGLayer(int layer, float hiritu){
		// Scales both texture dimensions by one factor: a 256×128 texture with hiritu 0.5 becomes
		// 128×64.
		int idx = ScriptCGLayer.getCGLayerIdx(layer);
		float width = ScriptCGLayer.getTexWidth(idx);
		float height = ScriptCGLayer.getTexHeight(idx);

		width = width * hiritu;
		height = height * hiritu;
		ScriptCGLayer.resizeCGLayer(layer,width,height);
	}

	// ピクセルサイズを取得する
	public static int getCGLayerWidth(int layer){
		// The layer number is first mapped to an internal index, and the texture size is read
		// through that index.
		int idx = ScriptCGLayer.getCGLayerIdx(layer);
		int width = ScriptCGLayer.getTexWidth(idx);
		return width;
	}

	// ピクセルサイズを取得する
	public static int getCGLayerHeight(int layer){
		int idx = ScriptCGLayer.getCGLayerIdx(layer);
		int height = ScriptCGLayer.getTexHeight(idx);
		return height;
	}

	// もちろん 座標修正
	public static void hoseiCGChara(int baselayer, int layer, int x2, int y2){
		// Centres layer horizontally on baselayer and then offsets it. With base width 800, layer
		// width 400 and x2 10, x changes by 10 − 200 = −190, while y simply gains y2.
		int idx = ScriptCGLayer.getCGLayerIdx(baselayer);
		float base_width = ScriptCGLayer.getTexWidth(idx);
		float base_height = ScriptCGLayer.getTexHeight(idx);

		// 座標値をベースに修正
		int idx2 = ScriptCGLayer.getCGLayerIdx(layer);
		float width = ScriptCGLayer.getTexWidth(idx2);
		float height = ScriptCGLayer.getTexHeight(idx2);
		float x, y;

		x = ScriptCGLayer.getX(idx2);
		y = ScriptCGLayer.getY(idx2);

		x += (x2 - (base_width - width) / 2.0f);
		y += (y2);
		ScriptCGLayer.setCGLayerXY(layer,x,y);
	}

	// 矩形
	public static void showRectLayer(int layer, int x, int y, int w, int h, int col, int a){
		// Draws the rectangle first, then colours it. col is split into channels, and a is
		// converted through getCOL255toCOL.
		ScriptCGLayer.showRectLayer(layer, x, y, w, h);
		float r = ScriptUtility.getRGB255toR(col);
		float g = ScriptUtility.getRGB255toG(col);
		float b = ScriptUtility.getRGB255toB(col);
		float alpha = ScriptUtility.getCOL255toCOL(a);

		ScriptCGLayer.setCGLayerCol(layer,r,g,b,alpha);
	}

  ///////////////////////////////////////////////////////////
  // スクリプト用 ＡＰＩ
  // CGレイヤーを消す
  ///////////////////////////////////////////////////////////
  public static void hideCGLayer(int layer){
    ScriptCGLayer.hideCGLayer(layer);
  }
  #endregion

  #region キー状態取得追加処理 
	/////////////////////////////////////////
	// control系の取得
	/////////////////////////////////////////
	// KEY_MENUから設定を得る
	public static bool getKeyMenu(int mode){
		// NO, CURSOR_X, CURSOR_Y and any unknown value all fall through and return false.
		bool flag = false;

		// 読み進みかオーディオモード
		if(mode == (int)KEY_MENU.READING){
			if(ScriptController.reading == true){
				flag = true;
			}
		}

		// クイックスキップか
		else if(mode == (int)KEY_MENU.QUICK){
			if(ScriptController.enableMouseScrollWheel == true){
				flag = true;
			}
		}

		// 上
		else if(mode == (int)KEY_MENU.MENU_UP){
			if(ScriptController.menu_up == true){
				flag = true;
			}
		}
		
		// 下
		else if(mode == (int)KEY_MENU.MENU_DOWN){
			if(ScriptController.menu_down == true){
				flag = true;
			}
		}

		// 左
		else if(mode == (int)KEY_MENU.MENU_LEFT){
			if(ScriptController.menu_left == true){
				flag = true;
			}
		}
		
		// 右
		else if(mode == (int)KEY_MENU.MENU_RIGHT){
			if(ScriptController.menu_right == true){
				flag = true;
			}
		}

		// ENT
		else if(mode == (int)KEY_MENU.MENU_ENTER){
			if(ScriptController.menu_enter == true){
				flag = true;
			}
		}

		// SW
		else if(mode == (int)KEY_MENU.MENU_SWITCH){
			if(ScriptController.menu_switch == true){
				flag = true;
			}
		}
    else if(mode == (int)KEY_MENU.JUMP){
      if(ScriptController.enableJump == true){
        flag = true;
      }
		}
		return (flag);
	}
	
	/////////////////////////////////////////
	// カーソルの現在の座標
  /////////////////////////////////////////
	public static int getCursor(int mode){
	  // Any mode other than CURSOR_X or CURSOR_Y returns -1.
	  int result = -1;
		// カーソルX座標を得る
		if(mode == (int)KEY_MENU.CURSOR_X){
			result = ScriptController.cursor_x;
		}
		// カーソルY座標を得る
		else if(mode == (int)KEY_MENU.CURSOR_Y){
			result = ScriptController.cursor_y;
		}
		return (result);
	}
	#endregion

  #region サウンド追加処理 
/////////////////////////////////////////
// オーディオソースの制御
/////////////////////////////////////////
	// ファイル設定
	public static void showSound(string filename, int idx, int loop){
		bool flag_loop;
		// Only -1 means loop; 0, 1 or any other value plays once.
		if(loop == -1){
			flag_loop = true;
		}
		else{
			flag_loop = false;
		}
		// ファイル設定
		ScriptAudioSource.playSound(idx,filename,flag_loop);

		// 音量を最大に
		ScriptAudioSource.setVolume(idx,1.0f);

		// (0.0f, -2.0f, 0.0f)に持ってくる
		ScriptAudioSource.setXYZ(idx,0.0f,-2.0f,0.0f);
	}

	// オーディオソースを消す
	public static void hideSound(int idx){
		// Stopping works by deactivating the sound's layer object; the clip stays assigned.
		ScriptAudioSource.stopSound(idx);
	}

  #endregion

  ///////////////////////////////////////
	// ２D-CG-ATS　関連のスタブ
	///////////////////////////////////////
	public static void set2DCG(string s, int layer){
	}

	public static void show2DCG(string resfile, int layer){
	}
 
	public static void show2DCG(string resfile){
	}

} // end of ScriptHisyo
