/*
 * Reads Unity input once per frame in Update and publishes the result as static flags and cursor
 * coordinates that other scripts poll, for example ScriptHisyo.getKeyMenu and getCursor. Touch,
 * mouse, keyboard keypad keys and axis input all feed the same flags. The wait_free latches turn a
 * held button into a one-frame pulse, so a press is not seen again on every frame. waitFreeReading
 * and waitFreeSysMenu let callers set a latch from outside to swallow a press that is still being
 * held. All state is static, so readers see whatever the most recent Update left behind.
 */
using UnityEngine;

///////////////////////////////////////////////////////////
// コントローラのスクリプト
///////////////////////////////////////////////////////////
public class ScriptController : MonoBehaviour
{
	// 読み進むキー
	public static bool reading;

	// メニュー設定のキー
  public static bool menu_up;
  public static bool menu_down;
  public static bool menu_left;
  public static bool menu_right;
  public static bool menu_enter;
  public static bool menu_switch;

	// マウスカーソルのスクリーン座標
	public static int cursor_x;
	public static int cursor_y;

	// 前回フレームの正規化の値
	private static float D = 1.0f;

  // フリーキー処理用のフラグ
	private static bool wait_free_reading;
  private static bool wait_free_sysmenu;
  private static bool wait_free_jump;
  
  // パブリックフラグ
  // マウスホイール
  public static bool enableMouseScrollWheel;
  // ジャンプ
  public static bool enableJump;

	//----------------------------------------------------//
	// 定期処理関数
  // 各キーの状態を管理します
	//----------------------------------------------------//
  private void Update()
  {
    float tAxisVertical;
    float tAxisHorizontal;
    
		/////////////////////////////////////////
		// マウス座標が無効値ならリターン
		// カーソルのスクリーン座標
		/////////////////////////////////////////
    // タッチ操作
    if( 0 < Input.touchCount)
    {
      // タッチ座標
      cursor_x = (int)Input.GetTouch(0).position.x;
      // Only the first touch is used, and touch coordinates go through without the window bounds
      // check that mouse coordinates get.
      cursor_y = (int)Input.GetTouch(0).position.y;
    }
    else
    {
  		// マウス座標
  		cursor_x = (int)Input.mousePosition.x;
  		cursor_y = (int)Input.mousePosition.y;
  
  		// スクリーン座標に対するマウスカーソルの座標
  		if (cursor_x < 0 || Screen.width < cursor_x ||
  				cursor_y < 0 || Screen.height < cursor_y) {
  			// Returning here skips every key check below for this frame. While the mouse is
  			// outside the window (for example at x = -5), all flags keep the values from the last
  			// frame that got this far.
  			return;//未定義状態
  		}
    }

    /////////////////////////////////////////
		// マウス座標とキーボードの入力値
    /////////////////////////////////////////
    // アナログスティックの各軸の名前
		// virtual_mech_leftstick_x = Horizontal
		// virtual_mech_leftstick_y = Vertical
		tAxisVertical = Input.GetAxisRaw("Vertical"); // 垂直方向は左スティックのY (上)
		tAxisHorizontal = Input.GetAxisRaw("Horizontal");// 水平方向は左スティックのX (右)

		/////////////////////////////////////////
		// キーボードの入力値を最優先する
		/////////////////////////////////////////
		// 上入力
		if (0 < tAxisVertical || Input.GetKey("[8]"))
		{
			// Up is tested before down, so when both are active (axis up while keypad 2 is held)
			// up wins. In the same way, left wins over right below.
			menu_up = true;
			menu_down = false;
		}	
		// 下入力
    else if (tAxisVertical < 0 || Input.GetKey("[2]"))
		{
			menu_down = true;
			menu_up = false;
		}
		// 無効な入力値
		else
		{
			menu_up = false;
			menu_down = false; 
		}

		// 左入力
    if (tAxisHorizontal < 0 || Input.GetKey("[4]"))
		{
			menu_left = true;
			menu_right = false;
		}	
		// 右入力
    else if (0 < tAxisHorizontal || Input.GetKey("[6]"))
		{
			menu_right = true;
			menu_left = false;
		}
		// 無効な入力値
		else
		{
			menu_left = false;
			menu_right = false;
		}

		/////////////////////////////////////////
		// フリーキー対策とイベント不発対策
		/////////////////////////////////////////
		// マウスA　エンターキー
		// 入力値が有効値かつ、まだフリーキーにしてないか?
		if (Input.GetButton("Fire1") || Input.GetKey("enter"))
		{
			// フリーキーにしていないので
			if (!wait_free_reading){
				// Only the first held frame sets reading. Later held frames see the latch and give
				// false, so a long press yields one pulse rather than a stream.
				reading = true;
				wait_free_reading = true;
			}
			else {
				reading = false;
			}
		}
		// 上入力検知
		else if (Input.GetButtonUp("Fire1") || Input.GetKeyUp("enter")){
			// On the release frame menu_enter becomes true, and reading and the latch are left
			// untouched. The next frame with no input falls into the else branch and clears both,
			// so menu_enter normally lasts one frame.
			menu_enter = true;
		}
		// 入力値が無効値もしくは、フリーキーである
		else
		{
			reading = false;
			menu_enter = false;
			wait_free_reading = false;
		}

		// マウスB　メニューキー
		// 入力値が有効値かつ、まだフリーキーにしてないか?
		if (Input.GetButton("Fire2") || Input.GetKey(KeyCode.Menu))
		{
      // menu_switch stays true for as long as the button is held. It is not set while exactly one
      // touch is present, or after waitFreeSysMenu, until the button is released.
      if(Input.touchCount != 1 && wait_free_sysmenu == false){
        menu_switch = true;
      }
    }
      else
      {
        menu_switch = false;
        wait_free_sysmenu = false;
      }

    // ジャンプ
    if (Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Mouse2))
    {
      // コントローラーでMouse操作、キーボー周りのバグ対応
      if (Input.touchCount != 1)
      {
        // enableJump goes true on the press frame and stays true until the release frame clears
        // it. When exactly one touch is present, both the press and the release branches are
        // skipped, and the flag keeps its old value.
        if (wait_free_jump == false)
        {
          // マウスクリックIN
          enableJump = true;
          wait_free_jump = true;
        }
      }
    }
    else if (Input.GetButtonUp("Jump") || Input.GetKeyUp(KeyCode.Mouse2))
    {
      if (Input.touchCount != 1)
      {
        enableJump = false;
        wait_free_jump = false;
      }
    }

    // マウスホイール下スクロール
    if (Input.GetAxis("Mouse ScrollWheel") < 0)
    {
      // This runs after the Fire1 block, so scrolling down overrides reading to true. Only the
      // first frame without a downward scroll clears both flags, which keeps later frames from
      // clearing the reading value set by Fire1.
      enableMouseScrollWheel = true;
      reading = true;
    }
    else if (enableMouseScrollWheel == true)
    {
      enableMouseScrollWheel = false;
      reading = false;
    }

    // Android の戻るキーで終了
    if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) == true)
    {
        // Quits only on Android, when the Escape key (the back key there) is held.
        Application.Quit();
    }
  }

	 ///////////////////////////////////////////
	// 入力の有効判定
	///////////////////////////////////////////
	// 読み進み入力を未判定にします
	// 入力値を完全無効にします
	public static void waitFreeReading(){
		// If the button is still held, later frames keep reading false until it is released. If it
		// is not held, the next idle frame clears the latch again.
		wait_free_reading = true;
		reading = false;
	}

	// システムメニュー用入力の無効
	public static void waitFreeSysMenu(){
		wait_free_sysmenu = true;
		menu_switch = false;
	}

	// カーソルの現在の座標
	public static float getPixCurX(int screen_w){
    // Scales the window pixel position to the caller's width: with Screen.width 1920, cursor_x 960
    // and screen_w 1280, the result is 0.5 × 1280 = 640.
    float ret = (float)cursor_x / Screen.width;
    ret *= screen_w;
		return ret;
	}

	// カーソルの現在の座標
	public static float getPixCurY(int screen_h){
    float ret = (float)cursor_y / Screen.height;
    ret *= screen_h;
		return ret;
	}

} // end of Controler
