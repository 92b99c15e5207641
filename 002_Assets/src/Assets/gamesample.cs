/*
 * Shows a full-screen scene laid out in fixed 1280×720 units, scaled into the largest centered
 * 16:9 area of the window, and prints the live state of mouse, touch and joystick input over it on
 * every repaint. Start computes that area and its scale, allocates the static tables, fills the
 * button mapping from the first joystick's name, loads textures, defines planes, and then starts a
 * stopwatch. On each Repaint event, OnGUI calls repaint. repaint updates a frames-per-second
 * count, draws two planes, and calls getInDev once per device and button to build debug text rows.
 * All state lives in static fields, so every instance of the component shares it, and Start must
 * allocate the arrays before anything reads them.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class gamesample : MonoBehaviour
{
    // ゲームシステム--------------------------------------------------
    private enum INDEV_ID
    {
        ALL,
        MOUSE,
        TOUCH,
        JOYSTICK,
        KEY,
        MOTION,
    }

    /// <summary>
    /// NULL is the zero value, so a fresh INDEV_DATA reads NULL until a branch sets it. NONE means
    /// the device was queried but is not active. BEGAN through CANCELED follow Unity's TouchPhase
    /// for touches, while for mouse and joystick BEGAN is reported on every frame the input is
    /// held.
    /// </summary>
    private enum INDEV_STATUS
    {
        NULL,
        NONE,
        BEGAN,
        MOVED,
        STATIONARY,
        ENDED,
        CANCELED,
    }

    /// <summary>
    /// Each member's int value is both the v argument for JOYSTICK queries and the column index
    /// into gamePadCfg, giving 20 columns. Left to Down and the two Analog members are read from
    /// axes; the rest are read through a configured KeyCode.
    /// </summary>
    private enum INDEV_PAD
    {
        Left,
        Up,
        Right,
        Down,
        Square,
        Triangle,
        Circle,
        Cross,
        Start,
        Select,
        L,
        R,
        Enter,
        Back,
        AnalogLeft,
        AnalogRight,
        L2,
        R2,
        L3,
        R3,
    }
    /// <summary>
    /// Result of one getInDev query: x and y hold mouse or touch positions in 1280×720 layout
    /// units, or raw axis values for analog sticks; z is never written here, so it stays 0.
    /// </summary>
    private struct INDEV_DATA
    {
        public INDEV_STATUS status;
        public float x;
        public float y;
        public float z;
    }
    /// <summary>
    /// Row count of gamePadCfg; setInDevPad also caps its loop at this count.
    /// </summary>
    private const int gamePadMax = 1;//ゲームパッド最大数
    /// <summary>
    /// Size of gameTexture, so any texid used must stay below 10.
    /// </summary>
    private const int gameTextureMax = 10;//ゲーム画像最大数
    /// <summary>
    /// Size of each plane array, so any planeid used must stay below 100.
    /// </summary>
    private const int gamePlaneMax = 100;//ゲーム平面最大数

    // ゲーム全画面用変数
    static int gameLeft;//ゲーム画面(左上)X
    static int gameTop;//ゲーム画面(左上)Y
    static int gameWidth;//ゲーム画面幅
    static int gameHeight;//ゲーム画面高さ
    /// <summary>
    /// Pixels per layout unit: gameWidth/1280 in one branch of Start and gameHeight/720 in the
    /// other. The two agree because the area is 16:9, apart from the even-rounding step.
    /// </summary>
    static float gameHiritu;//ゲーム画面高さ正規化

    // ゲーム時間用変数
    static System.Diagnostics.Stopwatch gameSW;

    // 入力デバイス用変数
    static string[] gamePadName;
    /// <summary>
    /// Per pad row, the KeyCode (as int) bound to each INDEV_PAD column. Entries setInDevPad does
    /// not set stay 0, the value of KeyCode.None; the direction and analog columns are never set
    /// because those inputs come from axes.
    /// </summary>
    static int[,] gamePadCfg;

    // ゲーム画面用変数
    static Texture2D[] gameTexture;
    /// <summary>
    /// Placement of each plane in layout units; DrawPlane scales it to pixels at draw time.
    /// </summary>
    static Rect[] gameScreenRect;
    /// <summary>
    /// Region of the texture each plane shows, in normalized 0..1 coordinates as
    /// Graphics.DrawTexture expects, so (0,0,1,1) is the whole image.
    /// </summary>
    static Rect[] gameSourceRect;
    /// <summary>
    /// Set true by the positioned DrawPlane and false by ClearPlane.
    /// </summary>
    static bool[] gameVisible;
    /// <summary>
    /// Index into gameTexture for each plane, so several planes can share one texture.
    /// </summary>
    static int[] gameTextureId;

    /// <summary>
    /// Slot indices into gameTexture, used by init.
    /// </summary>
    private enum TEXID
    {
        HAIKEI,
        CHARA,
    }
    /// <summary>
    /// Slot indices into the plane arrays; repaint draws both planes by these ids.
    /// </summary>
    private enum PLANEID
    {
        BENCHI,
        TWINMINI_EGAO,
    }

    // Use this for initialization
    void Start()
    {
        String a = "文字列A";
        String b = "文字列A";
        if (a == b) {
            UnityEngine.Debug.Log("true");
        }
        // Allocation has to come before setInDevPad and init, which write into these arrays.
        // gamePadCfg gets one row per pad and one column per INDEV_PAD member.
        gamePadCfg = new int[gamePadMax, Enum.GetValues(typeof(INDEV_PAD)).Length];
        gameTexture = new Texture2D[gameTextureMax];
        gameScreenRect = new Rect[gamePlaneMax];
        gameSourceRect = new Rect[gamePlaneMax];
        gameVisible = new bool[gamePlaneMax];
        gameTextureId = new int[gamePlaneMax];
        // 初期化　全画面
        if ((float)(16.0 / 9.0) > (float)Screen.width/Screen.height)
        {//横長
            // The window is narrower than 16:9, so the area takes the full width and its height is
            // derived. For example, 1280×1024 gives 1280×720, with gameTop = (1024 - 720) / 2 =
            // 152 and gameHiritu = 1.
            gameWidth = Screen.width;
            gameHeight = (Screen.width * 9) / 16;
            // Height is bumped up to an even number, e.g. a width of 1250 gives 1250*9/16 = 703 by
            // integer division, which becomes 704.
            if (gameHeight%2==1) gameHeight++;
            gameLeft = 0;
            gameTop = (Screen.height - gameHeight) / 2;
            gameHiritu = gameWidth / 1280f;
        }
        else
        {//縦長
            // The window is at least 16:9, so the area takes the full height and its width is
            // derived. A 1920×1080 window compares equal as floats, lands here, and gives width
            // 1920, gameLeft 0 and gameHiritu 1080/720 = 1.5.
            gameWidth = (Screen.height * 16) / 9;
            // Same even rounding for the width: a height of 1001 gives 16016/9 = 1779, which
            // becomes 1780.
            if (gameWidth % 2 == 1) gameWidth++;
            gameHeight = Screen.height;
            gameLeft = (Screen.width - gameWidth) / 2;
            gameTop = 0;
            gameHiritu = gameHeight / 720f;
        }

        // ゲーム処理データ初期化
        setInDevPad();

        // ゲーム処理
        init();

        // ゲーム時間計測開始
        gameSW = new System.Diagnostics.Stopwatch();
        // GetGameTime reads gameSW, so it must not be called before this point.
        gameSW.Start();
    }
    void OnGUI()
    {
        // OnGUI runs for several event types per frame. Drawing and the frame count happen only on
        // Repaint, so fps counts repaints rather than all OnGUI calls.
        if (Event.current.type == EventType.Repaint)
        {
            repaint();
        }
    }

// ゲーム処理-------------------------------------------------------------------------

    //入力デバイス設定
    static void setInDevPad()
    {
        // Unity returns one name per connected joystick; an empty array skips the loop and leaves
        // every gamePadCfg entry at 0.
        gamePadName = Input.GetJoystickNames();
        int j = gamePadName.Length;
        // Caps the loop at gamePadMax, so with the current value it runs at most once.
        if (j>gamePadMax) j = gamePadMax;
        for (int i = 0; i < j; i++)
        {
            // Each branch compares the first joystick name, including any trailing spaces, against
            // one exact string, and a CompareTo result of 0 fills row 0 with that layout's button
            // numbers. A name matching none of the four strings leaves the row as it was.
            if (gamePadName[0].CompareTo("PC Game Controller       ")== 0)
            { 
                gamePadCfg[0,(int)INDEV_PAD.Square]   = (int)KeyCode.JoystickButton0;
                gamePadCfg[0,(int)INDEV_PAD.Triangle] = (int)KeyCode.JoystickButton1;
                gamePadCfg[0,(int)INDEV_PAD.Circle]   = (int)KeyCode.JoystickButton3;
                gamePadCfg[0,(int)INDEV_PAD.Cross]    = (int)KeyCode.JoystickButton2;
                gamePadCfg[0,(int)INDEV_PAD.Start]    = (int)KeyCode.JoystickButton11;
                gamePadCfg[0,(int)INDEV_PAD.Select]   = (int)KeyCode.JoystickButton10;
                gamePadCfg[0,(int)INDEV_PAD.L]        = (int)KeyCode.JoystickButton4;
                gamePadCfg[0,(int)INDEV_PAD.R]        = (int)KeyCode.JoystickButton5;
                gamePadCfg[0,(int)INDEV_PAD.L2]       = (int)KeyCode.JoystickButton6;
                gamePadCfg[0,(int)INDEV_PAD.R2]       = (int)KeyCode.JoystickButton7;
                gamePadCfg[0,(int)INDEV_PAD.L3]       = (int)KeyCode.JoystickButton8;
                gamePadCfg[0,(int)INDEV_PAD.R3]       = (int)KeyCode.JoystickButton9;
            }
            else if (gamePadName[0].CompareTo("Controller (Rumble Gamepad F510)")== 0)
                { 
                gamePadCfg[0,(int)INDEV_PAD.Square]   = (int)KeyCode.JoystickButton2;
                gamePadCfg[0,(int)INDEV_PAD.Triangle] = (int)KeyCode.JoystickButton3;
                gamePadCfg[0,(int)INDEV_PAD.Circle]   = (int)KeyCode.JoystickButton1;
                gamePadCfg[0,(int)INDEV_PAD.Cross]    = (int)KeyCode.JoystickButton0;
                gamePadCfg[0,(int)INDEV_PAD.Start]    = (int)KeyCode.JoystickButton7;
                gamePadCfg[0,(int)INDEV_PAD.Select]   = (int)KeyCode.JoystickButton6;
                gamePadCfg[0,(int)INDEV_PAD.L]        = (int)KeyCode.JoystickButton4;
                gamePadCfg[0,(int)INDEV_PAD.R]        = (int)KeyCode.JoystickButton5;
                // This layout binds no button to L2 or R2, so those columns are set to
                // KeyCode.None.
                gamePadCfg[0,(int)INDEV_PAD.L2]       = (int)KeyCode.None;
                gamePadCfg[0,(int)INDEV_PAD.R2]       = (int)KeyCode.None;
                gamePadCfg[0,(int)INDEV_PAD.L3]       = (int)KeyCode.JoystickButton8;
                gamePadCfg[0,(int)INDEV_PAD.R3]       = (int)KeyCode.JoystickButton9;
            }
            else if (gamePadName[0].CompareTo("HORI PAD 3 TURBO")== 0)
                { 
                gamePadCfg[0,(int)INDEV_PAD.Square]   = (int)KeyCode.JoystickButton0;
                gamePadCfg[0,(int)INDEV_PAD.Triangle] = (int)KeyCode.JoystickButton3;
                gamePadCfg[0,(int)INDEV_PAD.Circle]   = (int)KeyCode.JoystickButton2;
                gamePadCfg[0,(int)INDEV_PAD.Cross]    = (int)KeyCode.JoystickButton1;
                gamePadCfg[0,(int)INDEV_PAD.Start]    = (int)KeyCode.JoystickButton9;
                gamePadCfg[0,(int)INDEV_PAD.Select]   = (int)KeyCode.JoystickButton8;
                gamePadCfg[0,(int)INDEV_PAD.L]        = (int)KeyCode.JoystickButton4;
                gamePadCfg[0,(int)INDEV_PAD.R]        = (int)KeyCode.JoystickButton5;
                gamePadCfg[0,(int)INDEV_PAD.L2]       = (int)KeyCode.JoystickButton6;
                gamePadCfg[0,(int)INDEV_PAD.R2]       = (int)KeyCode.JoystickButton7;
                gamePadCfg[0,(int)INDEV_PAD.L3]       = (int)KeyCode.JoystickButton10;
                gamePadCfg[0,(int)INDEV_PAD.R3]       = (int)KeyCode.JoystickButton11;
            }
            else if (gamePadName[0].CompareTo("JC-PS101U")== 0) 
            { 
                gamePadCfg[0,(int)INDEV_PAD.Square]   = (int)KeyCode.JoystickButton3;
                gamePadCfg[0,(int)INDEV_PAD.Triangle] = (int)KeyCode.JoystickButton0;
                gamePadCfg[0,(int)INDEV_PAD.Circle]   = (int)KeyCode.JoystickButton1;
                gamePadCfg[0,(int)INDEV_PAD.Cross]    = (int)KeyCode.JoystickButton2;
                gamePadCfg[0,(int)INDEV_PAD.Start]    = (int)KeyCode.JoystickButton8;
                gamePadCfg[0,(int)INDEV_PAD.Select]   = (int)KeyCode.JoystickButton9;
                gamePadCfg[0,(int)INDEV_PAD.L]        = (int)KeyCode.JoystickButton6;
                gamePadCfg[0,(int)INDEV_PAD.R]        = (int)KeyCode.JoystickButton7;
                gamePadCfg[0,(int)INDEV_PAD.L2]       = (int)KeyCode.JoystickButton4;
                gamePadCfg[0,(int)INDEV_PAD.R2]       = (int)KeyCode.JoystickButton5;
                gamePadCfg[0,(int)INDEV_PAD.L3]       = (int)KeyCode.JoystickButton10;
                gamePadCfg[0,(int)INDEV_PAD.R3]       = (int)KeyCode.JoystickButton11;
            }
        }
    }
    // テクスチャ読み込み
    static void LoadTexture(int texid, string filename)
    {
        // Loads from a Resources folder by path without extension and casts to Texture2D. A later
        // load into the same slot replaces the earlier texture.
        gameTexture[texid] = (Texture2D)Resources.Load(filename);
    }
    // 平面生成
    static void MakePlane(int planeid, int texid, float uvtop, float uvleft, float uvwidth, float uvheight, int planewidth, int planeheight)
    {
        // Records only the texture, source region and size; the position stays (0,0) until the
        // positioned DrawPlane overwrites the screen rectangle. The parameters take uvtop before
        // uvleft, while Rect takes x first.
        gameTextureId[planeid] = texid;
        gameSourceRect[planeid] = new Rect(uvleft, uvtop, uvwidth, uvheight);
        gameScreenRect[planeid] = new Rect(0, 0, planewidth, planeheight);
    }
    // 平面描画
    static void DrawPlane(int planeid)
    {
        // Maps layout units to window pixels by scaling with gameHiritu and offsetting by the
        // letterbox origin. For example, the character plane at (370, 0, 540, 720), with gameLeft
        // 0 and gameHiritu 1.5, becomes (555, 0, 810, 1080).
        float x = gameLeft + gameScreenRect[planeid].x * gameHiritu;
        float y = gameTop + gameScreenRect[planeid].y * gameHiritu;
        float w = gameScreenRect[planeid].width * gameHiritu;
        float h = gameScreenRect[planeid].height * gameHiritu;
        // Graphics.DrawTexture must run during a Repaint event, which OnGUI guarantees. The four
        // zero border values stretch the source region without fixed borders.
        Graphics.DrawTexture(new Rect(x,y,w,h), gameTexture[gameTextureId[planeid]], gameSourceRect[planeid], 0, 0, 0, 0);
    }
    // 平面を節画面座標で描画
    static void DrawPlane(int planeid, int left, int top, int width, int height)
    {
        // Overwrites the stored placement on every call, so the last position passed wins. It then
        // marks the plane visible and draws it immediately.
        gameScreenRect[planeid].x = left;
        gameScreenRect[planeid].y = top;
        gameScreenRect[planeid].width = width;
        gameScreenRect[planeid].height = height;
        gameVisible[planeid] = true;
        DrawPlane(planeid);
    }
    // 節画面の平面をクリア
    static void ClearPlane(int planeid)
    {
        // Only resets the flag; placement and texture are kept.
        gameVisible[planeid] = false;
    }
    // 節画面の平面全クリア
    static void ClearPlane()
    {
        // Applies ClearPlane to every slot below gamePlaneMax.
        for (int i = 0; i < gamePlaneMax; i++)
        {
            ClearPlane(i);
        }
    }
    // 時間取得
    static long GetGameTime()
    {
        // Milliseconds since Start started the stopwatch; repaint uses this to time one-second FPS
        // windows.
        return gameSW.ElapsedMilliseconds;
    }
    //　文字列表示
    static void DrawString(string moji,int left,int top)
    {
        // Position is given in layout units and scaled like planes, but the label box stays
        // 1280×32 pixels at any scale.
        left = (int)(gameLeft + left*gameHiritu);
        top = (int)(gameTop + top*gameHiritu);
        GUI.Label(new Rect(left,top,1280,32),moji);
    }
    // 入力デバイス取得
    static INDEV_DATA getInDev(INDEV_ID devid, int v)
    {
        // A new struct starts with status NULL and zero coordinates, and a branch that sets
        // nothing returns those defaults.
        INDEV_DATA devdata = new INDEV_DATA();
        if (devid == INDEV_ID.MOUSE)
        { 
            // マウス値
            if (Input.touchCount == 0)
            {
                // The mouse is read only while no touch is active; with any touch, this branch
                // sets nothing and the result keeps status NULL.
                int btn;
                // v selects Unity's mouse button 0, 1 or 2; any other value is logged and falls
                // back to 0.
                if (v == 0) btn = 0;
                else if (v == 1) btn = 1;
                else if (v == 2) btn = 2;
                else { btn = 0; UnityEngine.Debug.Log("getInDev mouse err"); }
                // GetMouseButton is true on every frame the button is held, so BEGAN here means
                // held, not newly pressed.
                if (Input.GetMouseButton(btn))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                    Vector3 m;
                    m = Input.mousePosition;
                    devdata.x = m.x;
                    devdata.y = m.y;
                    // 正規化　スクリーン座標系に変換
                    devdata.x = (int)((devdata.x - gameLeft) * 1280 / gameWidth);
                    devdata.y = (int)(720 - (devdata.y - gameTop) * 720 / gameHeight);
                    // Clamps to 0..1279 and 0..719, so clicks in a letterbox band report the
                    // nearest edge; the bottom pixel row computes 720 and becomes 719.
                    if (devdata.x < 0) devdata.x = 0;
                    if (1279 < devdata.x) devdata.x = 1279;
                    if (devdata.y < 0) devdata.y = 0;
                    if (719 < devdata.y) devdata.y = 719;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
        }
        else if (devid == INDEV_ID.TOUCH)
        {
            // タッチ
            if (v < Input.touchCount)
            {
                // Reached only for v below Input.touchCount, so v is a valid touch index; larger
                // indices get NONE.
                Touch t = Input.GetTouch(v);
                // Each TouchPhase maps to the INDEV_STATUS of the same name; the final else is
                // reached only for a phase not listed here.
                if (t.phase == TouchPhase.Began)
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else if (Input.GetTouch(v).phase == TouchPhase.Moved)
                {
                    devdata.status = INDEV_STATUS.MOVED;
                }
                else if (Input.GetTouch(v).phase == TouchPhase.Stationary)
                {
                    devdata.status = INDEV_STATUS.STATIONARY;
                }
                else if (Input.GetTouch(v).phase == TouchPhase.Ended)
                {
                    devdata.status = INDEV_STATUS.ENDED;
                }
                else if (Input.GetTouch(v).phase == TouchPhase.Canceled)
                {
                    devdata.status = INDEV_STATUS.CANCELED;
                }
                else 
                {
                    devdata.status = INDEV_STATUS.NULL;
                    UnityEngine.Debug.Log("getInDev touch err");
                }

                devdata.x = Input.GetTouch(v).position.x;
                devdata.y = Input.GetTouch(v).position.y;
                // 正規化　スクリーン座標系に変換
                devdata.x = (int)((devdata.x - gameLeft) * 1280 / gameWidth);
                devdata.y = (int)(720 - (devdata.y - gameTop) * 720 / gameHeight);
            }
            else 
            {
                devdata.status = INDEV_STATUS.NONE;
            }
        }
        else if (devid == INDEV_ID.JOYSTICK)
        {
            // パッド
            if (v == (int)INDEV_PAD.Left)
            {
                // Directions read the Input Manager's Horizontal and Vertical axes rather than
                // gamePadCfg, so anything bound to those axes counts. GetAxisRaw gives unsmoothed
                // values, and any value with the right sign counts as pressed; Up is Vertical
                // above 0.
                if (Input.GetAxisRaw("Horizontal") < 0)
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.Up)
            {
                if (Input.GetAxisRaw("Vertical") > 0)
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.Right)
            {
                if (Input.GetAxisRaw("Horizontal") > 0)
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.Down)
            {
                if (Input.GetAxisRaw("Vertical") < 0)
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.Square)
            {
                // Buttons look up their KeyCode in row 0 of gamePadCfg, as filled by setInDevPad,
                // and Input.GetKey stays true while the button is held.
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.Square]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.Triangle)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.Triangle]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }

            }
            else if (v == (int)INDEV_PAD.Circle)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.Circle]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }

            }
            else if (v == (int)INDEV_PAD.Cross)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.Cross]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }

            }
            else if (v == (int)INDEV_PAD.Start)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.Start]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.Select)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.Select]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }

            }
            else if (v == (int)INDEV_PAD.L)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.L]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.R)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.R]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.AnalogLeft)
            {
                // Analog sticks put raw axis values in x and y instead of layout coordinates;
                // status is BEGAN whenever either axis is off zero.
                devdata.x = Input.GetAxisRaw("Horizontal");
                devdata.y = Input.GetAxisRaw("Vertical");
                if (devdata.x == 0 && devdata.y == 0)
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
                else
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
            }
            else if (v == (int)INDEV_PAD.AnalogRight)
            {
                // GetAxisRaw needs Horizontal2 and Vertical2 to be defined as axes in the
                // project's Input Manager.
                devdata.x = Input.GetAxisRaw("Horizontal2");
                devdata.y = Input.GetAxisRaw("Vertical2");
                if (devdata.x == 0 && devdata.y == 0)
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
                else
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
            }
            else if (v == (int)INDEV_PAD.L2)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.L2]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.R2)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.R2]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }
            }
            else if (v == (int)INDEV_PAD.L3)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.L3]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }

            }
            else if (v == (int)INDEV_PAD.R3)
            {
                if (Input.GetKey((KeyCode)gamePadCfg[0,(int)INDEV_PAD.R3]))
                {
                    devdata.status = INDEV_STATUS.BEGAN;
                }
                else
                {
                    devdata.status = INDEV_STATUS.NONE;
                }

            }
            else
            {
                // v values beyond the INDEV_PAD members produce NULL.
                devdata.status = INDEV_STATUS.NULL;
            }
        }
        else if (devid == INDEV_ID.KEY)
        {
            // キーボード
            devdata.status = INDEV_STATUS.NULL;
        }
        else if (devid == INDEV_ID.MOTION)
        {
            // モーション
            devdata.status = INDEV_STATUS.NULL;
        }
        else
        {
            // KEY, MOTION, ALL and any other id end with status NULL and zero coordinates.
            devdata.status = INDEV_STATUS.NULL;
        }

        return devdata;
    }

    //-------場面------------------------
    // 初期化--------------------------------------
    static void init()
    {
      // Called once from Start after the arrays exist. Both source regions (0,0,1,1) show the full
      // image, and the second plane is 540×720 layout units, placed later by repaint.
      LoadTexture( (int)TEXID.HAIKEI,"cggame/benchi" );
      LoadTexture( (int)TEXID.CHARA ,"cggame/twinmini_egao" );
      MakePlane((int)PLANEID.BENCHI,(int)TEXID.HAIKEI, 0, 0, 1, 1, 1280, 720);
      MakePlane((int)PLANEID.TWINMINI_EGAO,(int)TEXID.CHARA, 0, 0, 1, 1, 540, 720);
    }
    // 追加 --------------------------
    static int fps;
    /// <summary>
    /// t1 is the game time at which the current one-second window began. flamecount counts repaints
    /// within that window, and fps keeps the last completed window's count, so it reads 0 during
    /// the first second.
    /// </summary>
    static long t1;
    static int flamecount;
    // 再度描画
    static void repaint()
    {
        // Once 1000 ms or more have passed, the count becomes fps and a new window starts; e.g. 60
        // repaints between 0 and 1003 ms set fps to 60 at 1003 ms.
        if (1000 <= GetGameTime() - t1)
        {
            fps = flamecount;
            t1 = GetGameTime();
            flamecount = 0;
        }
        // Counted after the reset, so the repaint that closes one window starts the next with a
        // count of 1.
        flamecount++;

        // The background fills the whole 1280×720 layout and is drawn first. The character plane
        // then lands on top, centered, since 370 + 540/2 = 640.
        DrawPlane((int)PLANEID.BENCHI,0,0,1280,720);
        DrawPlane((int)PLANEID.TWINMINI_EGAO,370,0,540,720);
        
        // Debug rows are 20 layout units apart starting at row 1; row 0 is left for the FPS line
        // drawn at the end.
        int line = 1;
        INDEV_DATA mouse_left = getInDev(INDEV_ID.MOUSE,0);
        DrawString("MOUSE L:"+mouse_left.status+" x="+ mouse_left.x+" y="+ mouse_left.y, 0,20*line++);
        INDEV_DATA mouse_right = getInDev(INDEV_ID.MOUSE,1);
        DrawString("MOUSE R:"+mouse_right.status+" x="+ mouse_right.x+" y="+ mouse_right.y, 0,20*line++);
        INDEV_DATA mouse_clik = getInDev(INDEV_ID.MOUSE,2);
        DrawString("MOUSE C:"+mouse_clik.status+" x="+ mouse_clik.x+" y="+ mouse_clik.y, 0,20*line++);

        // Polls touch indices 0 to 5; indices without an active touch show NONE.
        for (int i=0;i<6;i++)
        {
            INDEV_DATA data;
            data = getInDev(INDEV_ID.TOUCH,i);
            DrawString("TOUCH "+i+":"+data.status+" x="+ data.x+" y="+ data.y, 0,20*line++);
        }
        
        // Each query reads input afresh, so every row shows the state at this repaint.
        INDEV_DATA gamepad_up    = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Up);
        INDEV_DATA gamepad_down  = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Down);
        INDEV_DATA gamepad_left  = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Left);
        INDEV_DATA gamepad_right = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Right);
        DrawString("↑:"+gamepad_up.status+" ↓"+gamepad_down.status+" ←"+gamepad_left.status+" →"+gamepad_right.status, 0,20*line++);

            // What each button row shows depends on row 0 of gamePadCfg; with an unrecognized pad,
            // every button looks up the KeyCode.None entry.
            INDEV_DATA gamepad_square   = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Square);
            DrawString("□(右の左側):"+gamepad_square.status, 0,20*line++);
            INDEV_DATA gamepad_triangle = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Triangle);
            DrawString("△(右の上側):"+gamepad_triangle.status, 0,20*line++);
            INDEV_DATA gamepad_circle   = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Circle);
            DrawString("○(右の右側):"+gamepad_circle.status, 0,20*line++);
            INDEV_DATA gamepad_cross    = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Cross);
            DrawString("×(右の下側):"+gamepad_cross.status, 0,20*line++);
            INDEV_DATA gamepad_start    = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Start);
            DrawString("Start(中央の右側):"+gamepad_start.status, 0,20*line++);
            INDEV_DATA gamepad_select   = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.Select);
            DrawString("Select(中央の左側):"+gamepad_select.status, 0,20*line++);
            INDEV_DATA gamepad_l        = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.L);
            DrawString("Ｌ１:"+gamepad_l.status, 0,20*line++);
            INDEV_DATA gamepad_r        = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.R);
            DrawString("Ｒ１:"+gamepad_r.status, 0,20*line++);
            // Stick rows print raw axis values rather than layout coordinates.
            INDEV_DATA gamepad_analog_left  = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.AnalogLeft);
            DrawString("STICK L:"+gamepad_analog_left.status+" x="+ gamepad_analog_left.x+" y="+ gamepad_analog_left.y, 0,20*line++);
            INDEV_DATA gamepad_analog_right = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.AnalogRight);
            DrawString("STICK R:"+gamepad_analog_right.status+" x="+ gamepad_analog_right.x+" y="+ gamepad_analog_right.y, 0,20*line++);
            INDEV_DATA gamepad_l2       = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.L2);
            DrawString("Ｌ２:"+gamepad_l2.status, 0,20*line++);
            INDEV_DATA gamepad_r2       = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.R2);
            DrawString("Ｒ２:"+gamepad_r2.status, 0,20*line++);
            INDEV_DATA gamepad_l3       = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.L3);
            DrawString("Ｌ３:"+gamepad_l3.status, 0,20*line++);
            INDEV_DATA gamepad_r3       = getInDev(INDEV_ID.JOYSTICK,(int)INDEV_PAD.R3);
            DrawString("Ｒ３:"+gamepad_r3.status, 0,20*line++);

        // Drawn last at row 0, showing the count from the last completed one-second window.
        DrawString("FPS = "+fps, 0, 0);
	}
}
