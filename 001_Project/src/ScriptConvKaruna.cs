/*
 * Runs a line-based scenario script for a Unity visual-novel screen and draws its state through
 * ScriptHisyo layers. rCPGgetsina loads the script as a TextAsset and feeds lines one at a time to
 * rSPGkaiseki. Each command either updates shared static state (images, messages, choices, sound,
 * flags) or redraws through rGame, and the loop stops at the first command that returns 1 to wait
 * for input. Update turns cursor and key input into rSPGkeyin calls, which continue the script or
 * commit a choice. While menumode is nonzero, Update instead drives rCPGsysmenu, a small state
 * machine for resume, save, load and restart that stores flags and position through
 * ScriptSaveData.
 */
using UnityEngine;

/// <summary>
/// Every field and method is static, so all calls share one running scenario, one set of flags and
/// one menu state. Start must run before Update, because it sets SinaFile and loads the lines that
/// the other methods index.
/// </summary>
public class ScriptConvKaruna : MonoBehaviour
{
    /// <summary>
    /// Resource folder prefixes. Image names from the script get FOLDER_CGADV, sound names get
    /// FOLDER_SNDBGM, and SINARIO.READ arguments get FOLDER_SCENARIO. The image and sound helpers
    /// never prefix an empty name.
    /// </summary>
    const string FOLDER_CGADV = "cgadv/";
    const string FOLDER_SCENARIO = "scenario/";
    const string FOLDER_SNDBGM = "sndbgm/";
    /// <summary>
    /// Resource path that is loaded at Start, on "start over", and as the base before a save slot
    /// is loaded.
    /// </summary>
    const string DEFAULT_SCENARIO = "scenario/sinario";

    // Display number of draw layer
    enum LAYERS {
        /// <summary>
        /// rCPGsysmenu addresses menu rows as SELECTMSG1 + i for i from 0 to 5, so SELECTMSG1 to
        /// SELECTMSG6 must stay consecutive (14 to 19).
        /// </summary>
        HAIKEI = 0,
        KOUKEI = 1,
        CHARA0 = 2,
        CHARA1 = 3,
        CHARA2 = 4,
        ZENKEI = 5,
        MSG_CGW = 6,
        MSG_CGW2 = 7,
        SELMSG_CGW = 8,
        SELMSG_CGW2 = 9,
        MSG1 = 10,
        MSG2 = 11,
        MSG3 = 12,
        MSG4 = 13,
        SELECTMSG1 = 14,
        SELECTMSG2 = 15,
        SELECTMSG3 = 16,
        SELECTMSG4 = 17,
        SELECTMSG5 = 18,
        SELECTMSG6 = 19,
        SYSMENUBACK = 20,
        SYSMENU1 = 21,
        SYSMENU2 = 22,
        SYSMENU3 = 23,
        SYSMENU4 = 24,
        SYSMENU5 = 25,
        SYSMENU6 = 26,
        SYSMSG1 = 27,
        SYSMSG2 = 28,
        SYSMSG3 = 29,
    };

	/// <summary>
	/// Labels of the six system-menu rows. In the main menu an empty label hides that row's box.
	/// </summary>
	private static string[] menumoji = new string[6];
    /// <summary>
    /// State of the system-menu machine. 0 means the game is running and Update handles input
    /// itself; any other value routes Update to rCPGsysmenu. Starting at 1 makes the first Update
    /// open the main menu instead of accepting game input.
    /// </summary>
    private static int menumode = 1;
    /// <summary>
    /// Highlighted menu row, 0 to 5. On the save and load screens the row index is the slot number,
    /// and row 0 is the back row.
    /// </summary>
    private static int menucur;

    // time
    static float gTimer = 0.33f;

    // mouse event
    static int gOldCurX = -1;
    /// <summary>
    /// Last cursor position seen, paired with gOldCurX. Hover hit tests run only when the position
    /// changes, so a mouse resting still does not override a selection made with keys.
    /// </summary>
    static int gOldCurY = -1;

	// scenario file name
	private static string SinaFile;
	/// <summary>
	/// Index of the next line in pSinaFile to execute. -1 means no file is loaded, and the next
	/// rCPGgetsina call reloads SinaFile.
	/// </summary>
	private static int scenacnt;
	/// <summary>
	/// Lines of the loaded scenario, split on '\n' only.
	/// </summary>
	private static string[] pSinaFile;

	/// <summary>
	/// Number from the last SCENE command. It is saved per slot, and a load uses it to jump back to
	/// that SCENE line.
	/// </summary>
	private static int SceneNum;
	private static int GamenNum;
	/// <summary>
	/// Bookmark text set by SIORI. saveData stores it with each slot, and the first 14 characters
	/// appear in the slot labels.
	/// </summary>
	private static string siori;
	private static string HaikeiCG;
	/// <summary>
	/// Colour of the full-screen rectangle that rGame draws when there is no background image.
	/// HAIKEI.CLEAR sets it.
	/// </summary>
	private static int HaikeiCGtype;
	private static string KoukeiCG;
	private static string ZenkeiCG;
	private static string[] CharaCG = new string[3];
	private static int CgBlend;
	private static int CgBright;
	/// <summary>
	/// Character slot, 0 to 2, that the next CHARAPNG or CHARABMP command fills.
	/// </summary>
	private static int CharaIchi;

	private static string Msg1;
	private static string Msg2;
	private static string Msg3;
	private static string Msg4;
	private static int MsgColor;
	private static int MsgFont;
	/// <summary>
	/// Equals cSelectNormal while choices are active. It switches both the rGame layout and the
	/// input handling in Update and rSPGkeyin.
	/// </summary>
	private static int SelectMode;
	/// <summary>
	/// Highlighted choice, 0 to 5, or -1 while none has been highlighted yet.
	/// </summary>
	private static int SelectNow;
	private static string SelectMsg1;
	private static string SelectMsg2;
	private static string SelectMsg3;
	private static string SelectMsg4;
	private static string SelectMsg5;
	private static string SelectMsg6;
	// Scene to jump to for each choice
	private static int[] SelectGoto = new int[6];

	/// <summary>
	/// rCPGgetsina sets this to 1 after each run. Outside choice mode, a Return key continues the
	/// script only while it is nonzero.
	/// </summary>
	private static int KeyWait;
	/// <summary>
	/// Nonzero after an image command changes a layer. MSG and KEYWAIT pass it to rGame, which then
	/// redraws every image layer and resets it to 0.
	/// </summary>
	private static int cgChange;
	/// <summary>
	/// When nonzero, MSG and KEYWAIT keep executing instead of waiting for a key. NOWAIT sets it;
	/// SCENE and rSPGbegin clear it.
	/// </summary>
	private static int NoWait;
	private static int CgBlendtype;
	private static int CgBrighttype;
	// select mode.
	private static int cSelectOff = 0;
	/// <summary>
	/// SELECT.MODE:1 turns choices on; any other number turns them off.
	/// </summary>
	private static int cSelectNormal = 1;

	// FLAG operation
	private static int[] gFlagChar = new int[64];
	/// <summary>
	/// Flag banks. Each bank is addressed through its gFlag*Now index, which the FLAG1, FLAG8 and
	/// FLAG16 commands select; SET, PLUS, COPY and IF act on the selected entry. saveData writes
	/// only the 1-, 8- and 16-bit banks, and none of the indices.
	/// </summary>
	private static int[] gFlag1 = new int[2048];
	private static int[] gFlag8 = new int[256];
	private static int[] gFlag16 = new int[128];
	private static int[] gFlag32 = new int[64];
	private static int gFlagNow;
	private static int gFlag1Now;
	private static int gFlag8Now;
	private static int gFlag16Now;
	private static int gFlag32Now;

	private static int gSPGmode;
	/// <summary>
	/// 0 while saving is allowed. Flag changes and NOWAIT set it to 1; MSG, KEYWAIT and SCENE clear
	/// it. While it is 1, the main menu shows a different label on the save row and the cursor
	/// skips that row.
	/// </summary>
	private static int gSaveFlag;
	private static int gSaveLoadFlg;

	/// <summary>
	/// Current script line, handed from rCPGgetsina to rSPGkaiseki.
	/// </summary>
	private static string SinaMsg;

	/// <summary>
	/// Sound name and loop value, held between an OTOn.WAV/MP3 command and the matching OTOn.PLAY.
	/// </summary>
	private static string gOto1;
	private static int gOto1Loop;
	private static string gOto2;
	private static int gOto2Loop;


	// FLAGの最大文字数
	const int cFlagCharMax = 64;
	const int cFlagStrMax = 8;
	const int cFlagStrLen = 24;
	/// <summary>
	/// Each *CharMax size equals its bank's array length. The sizes bound the flag index commands
	/// and the save/load loops.
	/// </summary>
	const int cFlag1CharMax = 2048;
	const int cFlag8CharMax = 256; // -120 - 120
	const int cFlag16CharMax = 128; // -32000 - 32000
	const int cFlag32CharMax = 64;

	// Select key value
	const int cSPGkeyDown = 2;
	/// <summary>
	/// Key codes passed to rSPGkeyin. 2 and 8 move the choice cursor, 11 to 16 commit choice n, 21
	/// to 26 hover choice n, and 101 is Return. The codes 11 to 16 are only produced inside
	/// rSPGkeyin, from Return.
	/// </summary>
	const int cSPGkeyLeft = 4;
	const int cSPGkeyRight = 6;
	const int cSPGkeyUp = 8;
	const int cSPGkeySelect1 = 11;
	const int cSPGkeySelect2 = 12;
	const int cSPGkeySelect3 = 13;
	const int cSPGkeySelect4 = 14;
	const int cSPGkeySelect5 = 15;
	const int cSPGkeySelect6 = 16;
	const int cSPGkeyCur1 = 21;
	const int cSPGkeyCur2 = 22;
	const int cSPGkeyCur3 = 23;
	const int cSPGkeyCur4 = 24;
	const int cSPGkeyCur5 = 25;
	const int cSPGkeyCur6 = 26;
	const int cSPGkeySystem = 100;
	const int cSPGkeyRet = 101;


	/// <summary>
	/// The showMSG* and showSelectMSG* helpers differ only in the layer number they forward to
	/// ScriptHisyo.showText.
	/// </summary>
	public static void showMSG1(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.MSG1, x, y, moji, col);
	}
	public static void showMSG2(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.MSG2, x, y, moji, col);
	}
	public static void showMSG3(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.MSG3, x, y, moji, col);
	}
	public static void showMSG4(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.MSG4, x, y, moji, col);
	}
	public static void showSelectMSG1(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.SELECTMSG1, x, y, moji, col);
	}
	public static void showSelectMSG2(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.SELECTMSG2, x, y, moji, col);
	}
	public static void showSelectMSG3(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.SELECTMSG3, x, y, moji, col);
	}
	public static void showSelectMSG4(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.SELECTMSG4, x, y, moji, col);
	}
	public static void showSelectMSG5(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.SELECTMSG5, x, y, moji, col);
	}
	public static void showSelectMSG6(int x, int y, string moji, int col){
        ScriptHisyo.showText((int)LAYERS.SELECTMSG6, x, y, moji, col);
	}
	/// <summary>
	/// The image helpers add FOLDER_CGADV unless the name is empty, so an empty name reaches
	/// showCGLayer unchanged. Every helper passes 640, 720, except CHARA1 (320) and CHARA2 (960).
	/// </summary>
	public static void showHaikei(string filename){
        if (filename != string.Empty){
            filename = FOLDER_CGADV + filename;
        }
        ScriptHisyo.showCGLayer(filename, (int)LAYERS.HAIKEI, 640, 720);
	}
	public static void showKoukei(string filename){
        if (filename != string.Empty){
            filename = FOLDER_CGADV + filename;
        }
        ScriptHisyo.showCGLayer(filename, (int)LAYERS.KOUKEI, 640, 720);
	}
	public static void showChara0(string filename){
        if (filename != string.Empty){
            filename = FOLDER_CGADV + filename;
        }
        ScriptHisyo.showCGLayer(filename, (int)LAYERS.CHARA0, 640, 720);
	}
	public static void showChara1(string filename){
        if (filename != string.Empty){
            filename = FOLDER_CGADV + filename;
        }
        ScriptHisyo.showCGLayer(filename, (int)LAYERS.CHARA1, 320, 720);
	}
	public static void showChara2(string filename){
        if (filename != string.Empty){
            filename = FOLDER_CGADV + filename;
        }
        ScriptHisyo.showCGLayer(filename, (int)LAYERS.CHARA2, 960, 720);
	}
	public static void showZenkei(string filename){
        if (filename != string.Empty){
            filename = FOLDER_CGADV + filename;
        }
        ScriptHisyo.showCGLayer(filename, (int)LAYERS.ZENKEI, 640, 720);
	}
	/// <summary>
	/// Fills a rectangle on the given layer, using geometry fixed per layer. Apart from the
	/// full-screen case, x is 240 and width is 840. Choice rows start at y 230 and step 80 with
	/// height 70, which matches the hit bands in Update. Any layer not listed draws nothing.
	/// </summary>
	public static void showRect(int layer, int col, int alpha){
		if (layer == (int)LAYERS.MSG_CGW){
            ScriptHisyo.showRectLayer(layer, 240, 448, 840, 210, col, alpha);
		} else if (layer == (int)LAYERS.MSG_CGW2){
            ScriptHisyo.showRectLayer(layer, 240, 448, 840, 270, col, alpha);
		} else if (layer == (int)LAYERS.SELMSG_CGW){
            ScriptHisyo.showRectLayer(layer, 240, 20, 840, 140, col, alpha);
		} else if (layer == (int)LAYERS.SELMSG_CGW2){
            ScriptHisyo.showRectLayer(layer, 240, 20, 840, 200, col, alpha);
		} else if (layer == (int)LAYERS.SELECTMSG1){
            ScriptHisyo.showRectLayer(layer, 240, 230, 840, 70, col, alpha);
		} else if (layer == (int)LAYERS.SELECTMSG2){
            ScriptHisyo.showRectLayer(layer, 240, 310, 840, 70, col, alpha);
		} else if (layer == (int)LAYERS.SELECTMSG3){
            ScriptHisyo.showRectLayer(layer, 240, 390, 840, 70, col, alpha);
		} else if (layer == (int)LAYERS.SELECTMSG4){
            ScriptHisyo.showRectLayer(layer, 240, 470, 840, 70, col, alpha);
		} else if (layer == (int)LAYERS.SELECTMSG5){
            ScriptHisyo.showRectLayer(layer, 240, 550, 840, 70, col, alpha);
		} else if (layer == (int)LAYERS.SELECTMSG6){
            ScriptHisyo.showRectLayer(layer, 240, 630, 840, 70, col, alpha);
		} else if (layer == (int)LAYERS.HAIKEI){ // full screen
            ScriptHisyo.showRectLayer(layer, 0, 0, 1280, 720, col, alpha);
		}
	}
	/// <summary>
	/// Also used for text boxes and the menu background, since every one of them is a ScriptHisyo
	/// layer.
	/// </summary>
	public static void hideRect(int layer){
        ScriptHisyo.hideCGLayer(layer);
	}
	/// <summary>
	/// Plays on sound channel 0. A script loop value of 1 becomes -1; every other value passes
	/// through unchanged. showOto2 does the same on channel 1.
	/// </summary>
	public static void showOto1(string filename, int loop){
        if (filename != string.Empty){
            filename = FOLDER_SNDBGM + filename;
        }
        if (loop == 1){
            loop = -1; // Without stopping
        }
        ScriptHisyo.showSound(filename, 0, loop);
	}
	public static void hideOto1(){
        ScriptHisyo.hideSound(0);
	}
	public static void showOto2(string filename, int loop){
        if (filename != string.Empty){
            filename = FOLDER_SNDBGM + filename;
        }
        if (loop == 1){
            loop = -1; // Without stopping
        }
        ScriptHisyo.showSound(filename, 1, loop);
	}
	public static void hideOto2(){
        ScriptHisyo.hideSound(1);
	}

    /// <summary>
    /// Setting scenacnt to -1 makes rCPGgetsina load DEFAULT_SCENARIO. rSPGbegin clears the display
    /// state, and execution then runs up to the first waiting command. Because menumode starts at
    /// 1, the main menu opens over this first screen.
    /// </summary>
    public static void Start()
    {
        ScriptHisyo.setCameraLayer(23, 1);

        SinaFile = DEFAULT_SCENARIO;

        scenacnt = -1;
        rSPGbegin();
        rCPGgetsina(0);
    }

    // capture mouse event
    public static void Update()
    {
        // While a menu is open, all input goes to rCPGsysmenu, which keeps its own cooldown.
        // Otherwise gTimer counts down and input is read only after it expires. Each accepted key
        // resets it (0.2 s for moves and reading, 0.5 s for Enter), so a held key does not repeat
        // every frame.
        if ((menumode != 0)) {
            rCPGsysmenu();
        } else {
            gTimer = (gTimer - Time.deltaTime);
            if ((gTimer < 0)) {
                if ((SelectMode == cSelectNormal)) {
                    int x = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_X);
                    int y = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_Y);
                    if (((gOldCurX != x) 
                                || (gOldCurY != y))) {
                        gOldCurX = x;
                        gOldCurY = y;
                        // 720 - y converts the cursor Y into the top-origin coordinate of the
                        // choice rectangles. The bands are exclusive: y = 400 gives 320, which
                        // falls in the second band, sends cSPGkeyCur2 and sets SelectNow to 1. A
                        // value between bands, such as 305, sends nothing.
                        if (((230 < (720 - y)) 
                                        && ((720 - y) < 300))) {
                            rSPGkeyin(cSPGkeyCur1);
                        } else if (((310 < (720 - y)) 
                                        && ((720 - y) < 380))) {
                            rSPGkeyin(cSPGkeyCur2);
                        } else if (((390 < (720 - y)) 
                                        && ((720 - y) < 460))) {
                            rSPGkeyin(cSPGkeyCur3);
                        } else if (((470 < (720 - y)) 
                                        && ((720 - y) < 540))) {
                            rSPGkeyin(cSPGkeyCur4);
                        } else if (((550 < (720 - y)) 
                                        && ((720 - y) < 620))) {
                            rSPGkeyin(cSPGkeyCur5);
                        } else if (((630 < (720 - y)) 
                                        && ((720 - y) < 700))) {
                            rSPGkeyin(cSPGkeyCur6);
                        }
                    }
                    // The checks are nested else branches, so only one of up, down or enter is
                    // handled per tick.
                    if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_UP)) {
                        rSPGkeyin(cSPGkeyUp);
                        gTimer = 0.2f;
                    } else {
                        if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_DOWN)) {
                            rSPGkeyin(cSPGkeyDown);
                            gTimer = 0.2f;
                        } else {
                            if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_ENTER)) {
                                rSPGkeyin(cSPGkeyRet);
                                gTimer = 0.5f;
                            }
                        }
                    }
                } else {
                    // Outside choice mode, only the READING key advances the text, and it does so
                    // as Return.
                    if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.READING)) {
                        rSPGkeyin(cSPGkeyRet);
                        gTimer = 0.2f;
                    }
                }
                // Checked only after the cooldown has expired. Setting menumode to 1 opens the
                // main menu on the next Update.
                if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_SWITCH)) {
                    menumode = 1;
                }
            }
        }
    }

    /// <summary>
    /// Executes script lines until a command returns 1 or the file ends. num 0 continues from
    /// scenacnt; any other num scans from the top for the line "SCENE:num" and continues after it.
    /// Scene number 0 therefore can never be a jump target.
    /// </summary>
    public static void rCPGgetsina(int num)
	{
        int kai = 0;
        string line;
        TextAsset sina = null;

        if (SinaFile == null) return;

		// Loads the file only when none is loaded. If Resources.Load returns null, the path is cut
		// at its first '.' and loaded again; for example "scenario/b.txt" becomes "scenario/b". If
		// both attempts fail, a message is logged, scenacnt stays -1, and nothing runs.
		if( scenacnt < 0 ) {
            try {
				sina = Resources.Load(SinaFile, typeof(TextAsset)) as TextAsset;
			} catch {
			}
            if (sina == null) {
                // retry without the file extension
                SinaFile = SinaFile.Split("."[0])[0];
                try {
                    sina = Resources.Load(SinaFile, typeof(TextAsset)) as TextAsset;
                } catch {
                    Debug.Log ("シナリオファイルが開けませんでした:" + SinaFile);
                    return;
                }
                if (sina == null) {
                    Debug.Log ("シナリオファイルが開けませんでした:" + SinaFile);
                    return;
                }
            }
			// Each line still goes through ScriptUtility.delEnter in rSPGkaiseki before it is
			// parsed.
			pSinaFile = sina.text.Split("\n"[0]);
			scenacnt =	0;
		}

        // At the end of the file with num 0, the method returns without running anything and
        // without setting KeyWait.
        if (scenacnt == pSinaFile.Length && num == 0)
        {
            // 読み込み成功中に終了した
            return;
        } else if (num != 0) {
            // The matching SCENE line is executed first, so its resets apply, and then the break
            // leaves the scan with scenacnt pointing past it.
            scenacnt = 0;
            do
            {
				line = pSinaFile [scenacnt++];
				string[] words = line.Split(":"[0]);
                if (words[0] == "SCENE")
                {
					int nn = int.Parse(words[1]);
                    if (num == nn)
                    {
                        SinaMsg = line;
                        kai = rSPGkaiseki();
                        break;
                    }
                }
            } while (kai == 0);
        }

        // A '#' at column 0 skips the line. An empty line is still parsed, but it matches no
        // command and returns 0. When a command calls rCPGgetsina itself (GOTO, IF.FLAGn,
        // SINARIO.READ), the nested call runs to its own wait and the command returns 1, so this
        // loop stops without executing more lines from the old position.
        do
        {
			line = pSinaFile [scenacnt++];
			if (line.IndexOf("#") != 0) {
                SinaMsg = line;
	            kai = rSPGkaiseki();
			}
        } while ((kai == 0) && (scenacnt < pSinaFile.Length));

        KeyWait = 1;
	}

    public static void rCPGclosesina()
	{
		scenacnt = -1;
	}

    /// <summary>
    /// Parses "COMMAND:arg" by splitting on ':', so words[1] is only the text between the first and
    /// second colon. The return value controls rCPGgetsina: 1 stops execution to wait or because
    /// control moved elsewhere, and 0 moves on to the next line. Unknown commands return 0.
    /// </summary>
    public static int rSPGkaiseki()
    {
        SinaMsg = ScriptUtility.delEnter(SinaMsg);
        string[] words = SinaMsg.Split(":"[0]);
        if (words[0] == "MSG")
        {
            // Splits the text into four lines through ScriptUtility.getTextPage (passing 12) and
            // redraws. Image layers are redrawn only if cgChange is set. The script then waits
            // unless NoWait is set.
            gSaveFlag = 0;
            string[] pages = ScriptUtility.getTextPage(words[1], cSPGkeySelect2);
            Msg1 = pages[0];
            Msg2 = pages[1];
            Msg3 = pages[2];
            Msg4 = pages[3];
            rGame(cgChange);
            if (NoWait != 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else if (words[0] == "HAIKEIBMP" || words[0] == "HAIKEIJPG" || words[0] == "HAIKEIPNG")
        {
            // Image commands only record the name and set cgChange. The picture appears at the
            // next MSG or KEYWAIT.
            HaikeiCG = words[1];
            cgChange = 1;
            return 0;
        }
        else if (words[0] == "HAIKEI.CLEAR")
        {
            // Drops the background image, fills the background with the argument as a colour, and
            // redraws at once.
            HaikeiCG = string.Empty;
            HaikeiCGtype = int.Parse(words[1]);
            rGame(1);
            return 0;
        }
        else if (words[0] == "CHARAPNG" || words[0] == "CHARABMP")
        {
            // Fills the character slot most recently chosen by CHARA.ICHI.
            CharaCG[CharaIchi] = words[1];
            cgChange = 1;
            return 0;
        }
        else if (words[0] == "CHARA.ICHI")
        {
            // Values outside 0 to 2 keep the previous slot.
            int ichi = int.Parse(words[1]);

            if (0 <= ichi && ichi <= 2)
            {
                CharaIchi = ichi;
            }
            return 0;
        }
        else if (words[0] == "OTO1.WAV" || words[0] == "OTO1.MP3")
        {
            gOto1 = words[1];
            return 0;
        }
        else if (words[0] == "OTO1.PLAY")
        {
            // Plays the name stored by OTO1.WAV or OTO1.MP3. An argument of 1 makes it loop.
            gOto1Loop = int.Parse(words[1]);
            showOto1(gOto1, gOto1Loop);
            return 0;
        }
        else if (words[0] == "OTO1.STOP")
        {
            hideOto1();
            return 0;
        }
        else if (words[0] == "OTO2.WAV" || words[0] == "OTO2.MP3")
        {
            gOto2 = words[1];
            return 0;
        }
        else if (words[0] == "OTO2.PLAY")
        {
            gOto2Loop = int.Parse(words[1]);
            showOto2(gOto2, gOto2Loop);
            return 0;
        }
        else if (words[0] == "OTO2.STOP")
        {
            hideOto2();
            return 0;
        }
        else if (words[0] == "SELECT.MODE")
        {
            // Mode 1 clears all six choice texts and targets and sets SelectNow to -1, so no
            // choice is highlighted until a key or hover selects one.
            int mode = int.Parse(words[1]);
            if (mode == cSelectNormal)
            {
                SelectNow = -1;
                for (int i = 0; i < 6; i++)
                {
                    SelectGoto[i] = 0;
                }
                SelectMsg1 = string.Empty;
                SelectMsg2 = string.Empty;
                SelectMsg3 = string.Empty;
                SelectMsg4 = string.Empty;
                SelectMsg5 = string.Empty;
                SelectMsg6 = string.Empty;
                SelectMode = cSelectNormal;
            }
            else
            {
                SelectMode = cSelectOff;
            }
            return 0;
        }
        else if (words[0] == "SELECT.MSG")
        {
            // Fills the first empty choice text; a seventh SELECT.MSG is ignored. An empty text
            // leaves its slot empty, so the next SELECT.MSG fills that same slot.
            if (SelectMsg1 == string.Empty)
            {
                SelectMsg1 = words[1];
            }
            else if (SelectMsg2 == string.Empty)
            {
                SelectMsg2 = words[1];
            }
            else if (SelectMsg3 == string.Empty)
            {
                SelectMsg3 = words[1];
            }
            else if (SelectMsg4 == string.Empty)
            {
                SelectMsg4 = words[1];
            }
            else if (SelectMsg5 == string.Empty)
            {
                SelectMsg5 = words[1];
            }
            else if (SelectMsg6 == string.Empty)
            {
                SelectMsg6 = words[1];
            }
            return 0;
        }
        else if (words[0] == "SELECT.GOTO")
        {
            // Stores the target in the first slot still at 0. A target of 0 fills nothing. Texts
            // and targets pair up by their order in the script.
            int goto1 = int.Parse(words[1]);
            for (int i = 0; i < 6; i++)
            {
                if (SelectGoto[i] == 0)
                {
                    SelectGoto[i] = goto1;
                    break;
                }
            }
            return 0;
        }
        else if (words[0] == "KEYWAIT")
        {
            // Waits the same way MSG does, but leaves the message text unchanged.
            gSaveFlag = 0;
            KeyWait = 1;
            rGame(cgChange);
            if (NoWait != 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else if (words[0] == "NOWAIT")
        {
            gSaveFlag = 1;

            // Redraws text and boxes at once, without image layers.
            NoWait = int.Parse(words[1]);
            rGame(0);
            return 0;
        }
        else if (words[0] == "GOTO")
        {
            // Jumps through a nested rCPGgetsina call and returns 1 so the outer loop stops.
            int num = int.Parse(words[1]);
            rCPGgetsina(num);
            return 1;
        }
        else if (words[0] == "SINARIO.READ")
        {
            // Closes the current file, resets the display state (but not the flags), prefixes the
            // name with the scenario folder, and runs the new file from its top.
            rCPGclosesina();
            rSPGbegin();
            
            SinaFile = FOLDER_SCENARIO + words[1];
            Debug.Log ("SinaFile:" + SinaFile);
            rCPGgetsina(0);

            return 1;
        }
        else if (words[0] == "SCENE")
        {
            // Clears the background, back and front images and the blend values, turns choices
            // off, clears NoWait and forces an image redraw. Characters and messages stay until a
            // GAMEN command.
            gSaveFlag = 0;

            SceneNum = int.Parse(words[1]);
            HaikeiCG = string.Empty;
            KoukeiCG = string.Empty;
            ZenkeiCG = string.Empty;
            CgBlend = 0;
            CgBright = 0;
            SelectMode = cSelectOff;
            NoWait = 0;
            cgChange = 1;
            return 0;
        }
        else if (words[0] == "GAMEN")
        {
            // Clears the characters, messages and text colour, and forces an image redraw.
            GamenNum = int.Parse(words[1]);
            CharaCG[0] = "";
            CharaCG[1] = "";
            CharaCG[2] = "";
            CharaIchi = 0;
            Msg1 = "";
            Msg2 = "";
            Msg3 = "";
            Msg4 = "";
            MsgColor = 0;
            cgChange = 1;
            return 0;
        }
        else if (words[0] == "SIORI")
        {
            siori = words[1];
            return 0;
        }
        else if (words[0] == "FLAG16.SET")
        {
            gSaveFlag = 1;

            // Clamps to ±32000; for example 40000 is stored as 32000 and -50000 as -32000.
            int a1 = int.Parse(words[1]);
            if (a1 < -32000)
                a1 = -32000;
            if (32000 < a1)
                a1 = 32000;
            gFlag16[gFlag16Now] = a1;
            return 0;
        }
        else if (words[0] == "FLAG16.PLUS")
        {
            gSaveFlag = 1;

            // Adds to the selected entry and clamps; for example 31990 + 50 is stored as 32000.
            int a1 = gFlag16[gFlag16Now] + int.Parse(words[1]);
            if (a1 < -32000)
                a1 = -32000;
            if (32000 < a1)
                a1 = 32000;
            gFlag16[gFlag16Now] = a1;
            return 0;
        }
        else if (words[0] == "FLAG16.COPY")
        {
            gSaveFlag = 1;

            // Copies the selected entry into entry f. An out-of-range f is ignored, and the
            // selection does not change.
            int f = int.Parse(words[1]);
            if (0 <= f && f < cFlag16CharMax)
            {
                gFlag16[f] = gFlag16[gFlag16Now];
            }
            return 0;
        }
        else if (words[0] == "FLAG16")
        {
            // Selects the entry that the other FLAG16 commands act on. An out-of-range index keeps
            // the previous selection.
            int f = int.Parse(words[1]);
            if (0 <= f && f < cFlag16CharMax)
            {
                gFlag16Now = f;
            }
            return 0;
        }
        else if (words[0] == "IF.FLAG16")
        {
            // Jumps to the given scene only when the selected entry is nonzero; otherwise
            // execution continues with the next line.
            if (0 != gFlag16[gFlag16Now])
            {
                int num = int.Parse(words[1]);
                rCPGgetsina(num);
                return 1;
            }
            return 0;
        }
        else if (words[0] == "FLAG1.SET")
        {
            gSaveFlag = 1;

            // Clamps to 0 or 1; for example 5 is stored as 1 and -3 as 0.
            int a1 = int.Parse(words[1]);
            if (a1 < 0)
                a1 = 0;
            else if (1 < a1)
                a1 = 1;
            gFlag1[gFlag1Now] = a1;
            return 0;
        }
        else if (words[0] == "FLAG1.COPY")
        {
            gSaveFlag = 1;

            int f = int.Parse(words[1]);
            if (0 <= f && f < cFlag1CharMax)
            {
                gFlag1[f] = gFlag1[gFlag1Now];
            }
            return 0;
        }
        else if (words[0] == "FLAG1")
        {
            int f = int.Parse(words[1]);
            if (0 <= f && f < cFlag1CharMax)
            {
                gFlag1Now = f;
            }
            return 0;
        }
        else if (words[0] == "IF.FLAG1")
        {
            if (0 != gFlag1[gFlag1Now])
            {
                int num = int.Parse(words[1]);
                rCPGgetsina(num);
                return 1;
            }
            return 0;
        }
        else if (words[0] == "FLAG8.SET")
        {
            gSaveFlag = 1;

            // Clamps to ±120; FLAG8.PLUS clamps the same way, so 100 + 50 is stored as 120.
            int a1 = int.Parse(words[1]);
            if (a1 < -120)
                a1 = -120;
            if (120 < a1)
                a1 = 120;
            gFlag8[gFlag8Now] = a1;
            return 0;
        }
        else if (words[0] == "FLAG8.PLUS")
        {
            gSaveFlag = 1;

            int a1 = gFlag8[gFlag8Now] + int.Parse(words[1]);
            if (a1 < -120)
                a1 = -120;
            if (120 < a1)
                a1 = 120;
            gFlag8[gFlag8Now] = a1;
            return 0;
        }
        else if (words[0] == "FLAG8.COPY")
        {
            gSaveFlag = 1;

            int f = int.Parse(words[1]);
            if (0 <= f && f < cFlag8CharMax)
            {
                gFlag8[f] = gFlag8[gFlag8Now];
            }
            return 0;
        }
        else if (words[0] == "FLAG8")
        {
            int f = int.Parse(words[1]);
            if (0 <= f && f < cFlag8CharMax)
            {
                gFlag8Now = f;
            }
            return 0;
        }
        else if (words[0] == "IF.FLAG8")
        {
            if (0 != gFlag8[gFlag8Now])
            {
                int num = int.Parse(words[1]);
                rCPGgetsina(num);
                return 1;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// In choice mode, handles moving, hovering and committing a choice. Outside choice mode, only
    /// Return continues the script, and only while KeyWait is nonzero.
    /// </summary>
    public static void rSPGkeyin(int hKey)
    {

        int gotoNum = 0;
        if (SelectMode == cSelectNormal)
        {
            if (hKey == cSPGkeyDown)
            {
                // From -1 the cursor always moves to 0. From any other row it moves only if the
                // next slot has a target, so it stops at the last filled choice; with three
                // choices, SelectNow 2 stays at 2 because SelectGoto[3] is 0.
                if (SelectNow < 5)
                {
                    if ((SelectNow == -1)
                                || ((SelectNow == 0)
                                    && (SelectGoto[1] != 0))
                                || ((SelectNow == 1)
                                    && (SelectGoto[2] != 0))
                                || ((SelectNow == 2)
                                    && (SelectGoto[3] != 0))
                                || ((SelectNow == 3)
                                    && (SelectGoto[4] != 0))
                                || ((SelectNow == 4)
                                    && (SelectGoto[5] != 0)))
                    {
                        SelectNow = (SelectNow + 1);
                        rGame(0);
                    }
                }
                return;
            }
            else if (hKey == cSPGkeyUp)
            {
                // From -1 the cursor moves to 0. Otherwise it moves up one row and never goes
                // below 0.
                if (SelectNow == -1)
                {
                    SelectNow = 0;
                    rGame(0);
                }
                else if (SelectNow != 0)
                {
                    SelectNow = (SelectNow - 1);
                    rGame(0);
                }
                return;
            }
            else if (hKey == cSPGkeyRet)
            {
                // Turns the highlighted row into the matching commit key when that row has a
                // target. With nothing highlighted, or an empty target, Return does nothing.
                if (SelectNow == -1)
                {
                    return;
                }
                else if (SelectNow == 0)
                {
                    if (SelectGoto[0] == 0)
                    {
                        return;
                    }
                    else
                    {
                        hKey = cSPGkeySelect1;
                    }
                }
                else if (SelectNow == 1)
                {
                    if (SelectGoto[1] == 0)
                    {
                        return;
                    }
                    else
                    {
                        hKey = cSPGkeySelect2;
                    }
                }
                else if (SelectNow == 2)
                {
                    if (SelectGoto[2] == 0)
                    {
                        return;
                    }
                    else
                    {
                        hKey = cSPGkeySelect3;
                    }
                }
                else if (SelectNow == 3)
                {
                    if (SelectGoto[3] == 0)
                    {
                        return;
                    }
                    else
                    {
                        hKey = cSPGkeySelect4;
                    }
                }
                else if (SelectNow == 4)
                {
                    if (SelectGoto[4] == 0)
                    {
                        return;
                    }
                    else
                    {
                        hKey = cSPGkeySelect5;
                    }
                }
                else if (SelectNow == 5)
                {
                    if (SelectGoto[5] == 0)
                    {
                        return;
                    }
                    else
                    {
                        hKey = cSPGkeySelect6;
                    }
                }
            }
            else if (hKey == cSPGkeyCur1)
            {
                // Hover keys highlight and redraw. They then reach the final else of the next
                // chain and return without committing.
                SelectNow = 0;
                rGame(0);
            }
            else if (hKey == cSPGkeyCur2)
            {
                SelectNow = 1;
                rGame(0);
            }
            else if (hKey == cSPGkeyCur3)
            {
                SelectNow = 2;
                rGame(0);
            }
            else if (hKey == cSPGkeyCur4)
            {
                SelectNow = 3;
                rGame(0);
            }
            else if (hKey == cSPGkeyCur5)
            {
                SelectNow = 4;
                rGame(0);
            }
            else if (hKey == cSPGkeyCur6)
            {
                SelectNow = 5;
                rGame(0);
            }

            // Lets only commit keys through, and only when their target is nonzero.
            if (hKey == cSPGkeySelect1)
            {
                if (SelectGoto[0] == 0)
                {
                    return;
                }
            }
            else if (hKey == cSPGkeySelect2)
            {
                if (SelectGoto[1] == 0)
                {
                    return;
                }
            }
            else if (hKey == cSPGkeySelect3)
            {
                if (SelectGoto[2] == 0)
                {
                    return;
                }
            }
            else if (hKey == cSPGkeySelect4)
            {
                if (SelectGoto[3] == 0)
                {
                    return;
                }
            }
            else if (hKey == cSPGkeySelect5)
            {
                if (SelectGoto[4] == 0)
                {
                    return;
                }
            }
            else if (hKey == cSPGkeySelect6)
            {
                if (SelectGoto[5] == 0)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            // Takes the chosen target and clears every other choice text, so rGame(0) shows only
            // the picked choice. The jump then runs the target's SCENE line, which turns choice
            // mode off.
            if (hKey == cSPGkeySelect1)
            {
                gotoNum = SelectGoto[0];
            }
            else
            {
                SelectMsg1 = string.Empty;
            }

            if (hKey == cSPGkeySelect2)
            {
                gotoNum = SelectGoto[1];
            }
            else
            {
                SelectMsg2 = string.Empty;
            }

            if (hKey == cSPGkeySelect3)
            {
                gotoNum = SelectGoto[2];
            }
            else
            {
                SelectMsg3 = string.Empty;
            }


            if (hKey == cSPGkeySelect4)
            {
                gotoNum = SelectGoto[3];
            }
            else
            {
                SelectMsg4 = string.Empty;
            }

            if (hKey == cSPGkeySelect5)
            {
                gotoNum = SelectGoto[4];
            }
            else
            {
                SelectMsg5 = string.Empty;
            }

            if (hKey == cSPGkeySelect6)
            {
                gotoNum = SelectGoto[5];
            }
            else
            {
                SelectMsg6 = string.Empty;
            }
            rGame(0);
            rCPGgetsina(gotoNum);
        }
        else
        {
            if ((hKey == cSPGkeyRet)
                        && (KeyWait != 0))
            {
                rCPGgetsina(0);
            }
        }
    }

    /// <summary>
    /// Clears NoWait, the characters, the messages, the choices and the bookmark. Flags, background
    /// images, SelectMode and sound are left as they are.
    /// </summary>
    public static void rSPGbegin()
    {
        NoWait = 0; // Not Wait

        CharaCG[0] = string.Empty;
        CharaCG[1] = string.Empty;
        CharaCG[2] = string.Empty;
        CharaIchi = 0;

        Msg1 = string.Empty;
        Msg2 = string.Empty;
        Msg3 = string.Empty;
        Msg4 = string.Empty;
        SelectMsg1 = string.Empty;
        SelectMsg2 = string.Empty;
        SelectMsg3 = string.Empty;
        SelectMsg4 = string.Empty;
        SelectMsg5 = string.Empty;
        SelectMsg6 = string.Empty;
        SelectGoto[0] = 0;
        SelectGoto[1] = 0;
        SelectGoto[2] = 0;
        SelectGoto[3] = 0;
        SelectGoto[4] = 0;
        SelectGoto[5] = 0;

        siori = string.Empty;
    }

    public static void rGame(int mode)
    {
        // Redraws the image layers from back to front and clears cgChange. Text and boxes below
        // are redrawn on every call.
        if (mode != 0)
        {
            showHaikei(HaikeiCG);
            // The full-screen colour rectangle is drawn on the HAIKEI layer after showHaikei, so
            // it is what ends up on that layer.
            if (HaikeiCG == "")
            {
                showRect((int)LAYERS.HAIKEI, HaikeiCGtype, 255);
            }
            showKoukei(KoukeiCG);

            showChara0(CharaCG[0]);
            showChara1(CharaCG[1]);
            showChara2(CharaCG[2]);

            showZenkei(ZenkeiCG);
            cgChange = 0;
        }

        if (SelectMode == cSelectNormal)
        {
            // Choice layout. The question box sits at the top and is taller when Msg3 is present.
            // Choice boxes are 0xffff00 when highlighted and 0x7f7f00 otherwise, both at alpha
            // 191, and only non-empty choices get a box. Text is drawn at y 220 + 80i and boxes at
            // y 230 + 80i.
            if (Msg1 != string.Empty)
            {
                if (Msg3 != string.Empty)
                {
                    showRect((int)LAYERS.SELMSG_CGW2, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELMSG_CGW, 0xffff00, 191);
                }
            }
            if (SelectMsg1 != string.Empty)
            {
                if (SelectNow == 0)
                {
                    showRect((int)LAYERS.SELECTMSG1, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELECTMSG1, 0x7f7f00, 191);
                }
            }
            if (SelectMsg2 != string.Empty)
            {
                if (SelectNow == 1)
                {
                    showRect((int)LAYERS.SELECTMSG2, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELECTMSG2, 0x7f7f00, 191);
                }
            }
            if (SelectMsg3 != string.Empty)
            {
                if (SelectNow == 2)
                {
                    showRect((int)LAYERS.SELECTMSG3, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELECTMSG3, 0x7f7f00, 191);
                }
            }
            if (SelectMsg4 != string.Empty)
            {
                if (SelectNow == 3)
                {
                    showRect((int)LAYERS.SELECTMSG4, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELECTMSG4, 0x7f7f00, 191);
                }
            }
            if (SelectMsg5 != string.Empty)
            {
                if (SelectNow == 4)
                {
                    showRect((int)LAYERS.SELECTMSG5, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELECTMSG5, 0x7f7f00, 191);
                }
            }
            if (SelectMsg6 != string.Empty)
            {
                if (SelectNow == 5)
                {
                    showRect((int)LAYERS.SELECTMSG6, 0xffff00, 191);
                }
                else
                {
                    showRect((int)LAYERS.SELECTMSG6, 0x7f7f00, 191);
                }
            }

            // Msg4 is never drawn in this layout; the MSG4 layer is blanked instead.
            if (Msg3 != "")
            {
                showMSG1(250, 16, Msg1, MsgColor);
                showMSG2(250, 80, Msg2, MsgColor);
                showMSG3(250, 144, Msg3, MsgColor);
                showMSG4(250, 632, string.Empty, MsgColor);

            }
            else
            {
                showMSG1(250, 16, Msg1, MsgColor);
                showMSG2(250, 80, Msg2, MsgColor);
                showMSG3(250, 144, string.Empty, MsgColor);
                showMSG4(250, 632, string.Empty, MsgColor);
            }
            showSelectMSG1(250, 220, SelectMsg1, MsgColor);
            showSelectMSG2(250, 300, SelectMsg2, MsgColor);
            showSelectMSG3(250, 380, SelectMsg3, MsgColor);
            showSelectMSG4(250, 460, SelectMsg4, MsgColor);
            showSelectMSG5(250, 540, SelectMsg5, MsgColor);
            showSelectMSG6(250, 620, SelectMsg6, MsgColor);

            // Hides the bottom message boxes so they do not remain from the message layout.
            hideRect((int)LAYERS.MSG_CGW);
            hideRect((int)LAYERS.MSG_CGW2);
        }
        else
        {
            // Message layout. The bottom box switches to the taller MSG_CGW2 when Msg4 is present.
            // Lines are drawn at y 440, stepping 64. All choice boxes are hidden and the choice
            // texts blanked, so their position does not matter.
            if (Msg1 != string.Empty)
            {
                if (Msg4 != string.Empty)
                {
                    showRect((int)LAYERS.MSG_CGW2, 0xffff00, 191);
                    hideRect((int)LAYERS.MSG_CGW);
                }
                else
                {
                    showRect((int)LAYERS.MSG_CGW, 0xffff00, 191);
                    hideRect((int)LAYERS.MSG_CGW2);
                }
            }
            else
            {
                hideRect((int)LAYERS.MSG_CGW);
                hideRect((int)LAYERS.MSG_CGW2);
            }

            showMSG1(250, 440, Msg1, MsgColor);
            showMSG2(250, 504, Msg2, MsgColor);
            showMSG3(250, 568, Msg3, MsgColor);
            showMSG4(250, 632, Msg4, MsgColor);
            hideRect((int)LAYERS.SELMSG_CGW);
            hideRect((int)LAYERS.SELMSG_CGW2);
            hideRect((int)LAYERS.SELECTMSG1);
            hideRect((int)LAYERS.SELECTMSG2);
            hideRect((int)LAYERS.SELECTMSG3);
            hideRect((int)LAYERS.SELECTMSG4);
            hideRect((int)LAYERS.SELECTMSG5);
            hideRect((int)LAYERS.SELECTMSG6);

            showSelectMSG1(250, 220, string.Empty, MsgColor);
            showSelectMSG2(250, 220, string.Empty, MsgColor);
            showSelectMSG3(250, 220, string.Empty, MsgColor);
            showSelectMSG4(250, 220, string.Empty, MsgColor);
            showSelectMSG5(250, 220, string.Empty, MsgColor);
            showSelectMSG6(250, 220, string.Empty, MsgColor);
        }
    }

    public static void TextOut2(int x, int y, string moji, int hlen, int col)
    {
    }

    /// <summary>
    /// Runs one step of the menu state machine per Update. State 1 opens the main menu and resets
    /// the cursor, 5 redraws it, and 3 waits for input; 4 restarts the game. States 7 and 11 build
    /// the save and load labels, 8 and 12 show the prompt, and 9 and 13 wait for input; 10 shows
    /// the saved message. Each drawing state moves to its waiting state within the same call.
    /// </summary>
    public static void rCPGsysmenu()
    {
        int j;

        if ((menumode == 1) || (menumode == 5))
        {
            if (menumode == 1)
            {
                // The cursor starts on row 0 (back to the game) when lines are loaded, and on row
                // 3 (start over) otherwise.
                if (pSinaFile != null) {
                    menucur = 0;
                } else {
                    menucur = 3;
                }
            }
            
            ScriptHisyo.showRectLayer((int)LAYERS.SYSMENUBACK, 0, 0, 1280, 720, 0xffffff, 191);

            for (int i = 0; i < 6; i++)
            {
                menumoji[i] = string.Empty;
            }
            // Rows 0 to 2 appear only while a scenario is open (scenacnt > -1); row 3 always
            // appears. The label of row 1 depends on gSaveFlag.
            if (-1 < scenacnt)
            {
                menumoji[0] = "ゲームに戻る";
                if (gSaveFlag == 0)
                {
                    menumoji[1] = "ゲーム保存";
                }
                else
                {
                    menumoji[1] = "今は保存できません";
                }
                menumoji[2] = "続きから";
            }
            menumoji[3] = "最初から";

            for (int i = 0; i < 6; i++)
            {
                // Row i draws its text at y 80 + 80i and its box at y 90 + 80i with height 70,
                // which matches the hit test in state 3.
                ScriptHisyo.showText((int)LAYERS.SELECTMSG1 + i, 250, 80 + 80 * i, menumoji[i], 0);
                if (menumoji[i] != string.Empty)
                {
                    if (menucur == i)
                    {
                        ScriptHisyo.showRectLayer((int)LAYERS.SELECTMSG1 + i, 240, 90 + 80 * i, 840, 70, 0xffff00, 191);
                    }
                    else
                    {
                        ScriptHisyo.showRectLayer((int)LAYERS.SELECTMSG1 + i, 240, 90 + 80 * i, 840, 70, 0x7f7f00, 191);
                    }
                }
                else
                {
                    hideRect((int)LAYERS.SELECTMSG1 + i);
                }

            }
            // Fixed text on MSG1 and MSG2. MSG3, MSG4 and the message boxes are blanked so game
            // text does not show through the menu.
            showMSG1(250, 500, "カルナノード Unity v3", 0);
            showMSG2(250, 564, "http://novel-engine.example", 0);
            showMSG3(250, 144, string.Empty, 0);
            showMSG4(250, 632, string.Empty, 0);
            hideRect((int)LAYERS.MSG_CGW);
            hideRect((int)LAYERS.MSG_CGW2);
            menumode = 3;
        }
        else if ((menumode == 2) || (menumode == 4) || (menumode == 6)){
            // Only state 4 acts in this branch. It runs one Update after "start over" is chosen:
            // it resets the state, closes the file so it is reloaded, sets SceneNum to 0, runs the
            // default scenario from its top and returns to the game.
            if (menumode == 4) {
                rSPGbegin();
                SinaFile = DEFAULT_SCENARIO;
                rCPGclosesina();
                SceneNum = 0;
                rCPGgetsina(0);
                menumode = 0;
            }
        }
        else if (menumode == 3)
        {
            // Hover selects row j when 720 - y lies strictly between 90 + 80j and 160 + 80j; for
            // example y = 450 gives 270, which is row 2. Only rows 0 to 3 count, row 1 only while
            // saving is allowed, and only while a scenario is open. Setting state 5 redraws the
            // highlight.
            gTimer -= Time.deltaTime;
            if ((gTimer < 0))
            {
                int tempCurX, tempCurY;
                tempCurX = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_X);
                tempCurY = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_Y);

                if ((gOldCurX != tempCurX)
                            || (gOldCurY != tempCurY))
                {
                    gOldCurX = tempCurX;
                    gOldCurY = tempCurY;
                    for (j = 0; j < 6; j++)
                    {
                        int touchtmp = (720 - tempCurY);
                        if ((90 + (80 * j) < touchtmp)
                                    && (touchtmp < ((90 + 80 * j) + 70))
                                    && (-1 < scenacnt))
                        {
                            if ((0 <= j) && (j <= 3)
                                        && ((gSaveFlag == 0) || (j != 1)))
                            {
                                menucur = j;
                                menumode = 5;
                                break;
                            }
                        }
                    }

                }

                // Up and down skip row 1 while saving is blocked; with gSaveFlag 1 and the cursor
                // on row 2, Up goes to 1 and then to 0. Each move sets state 5 to redraw.
                if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_UP))
                {
                    if (-1 < scenacnt)
                    {
                        if (0 < menucur)
                        {
                            menucur--;
                            if ((gSaveFlag != 0)
                                        && (menucur == 1))
                            {
                                // メニュー１は保存なので０だけでいい
                                menucur--;
                            }
                            menumode = 5;
                        }
                    }
                    gTimer = 0.2f;
                }
                else if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_DOWN))
                {
                    if (-1 < scenacnt)
                    {
                        if (menucur < 5)
                        {
                            menucur = (menucur + 1);
                            if ((gSaveFlag != 0)
                                        && (menucur == 1))
                            {
                                menucur = (menucur + 1);
                            }
                            menumode = 5;
                        }
                    }
                    gTimer = 0.2f;
                }
                else if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_ENTER))
                {
                    // Row 0 hides the menu background and resumes the game, redrawing text through
                    // rGame(0). Row 1 opens the save screen (state 7) and row 2 the load screen
                    // (state 11), both with the cursor on the back row. Row 3 queues a restart
                    // through state 4 on the next Update.
                    if (menucur == 0)
                    {
                        hideRect((int)LAYERS.SYSMENUBACK);
                        rGame(0);
                        menumode = 0;
                    }
                    else if (menucur == 1)
                    {
                        menucur = 0;
                        menumode = 7;

                    }
                    else if (menucur == 2)
                    {
                        menucur = 0;
                        menumode = 11;
                    }
                    else if (menucur == 3)
                    {
                        hideRect((int)LAYERS.SYSMENUBACK);
                        SinaFile = DEFAULT_SCENARIO;
                        menumode = 4;
                    }
                    gTimer = 0.5f;
                }
            }
        }
        else if ((menumode == 7)
                    || (menumode == 8)
                    || (menumode == 10)
                    || (menumode == 11)
                    || (menumode == 12))
        {

            // Row n reads "n:", then part of the slot's timestamp (getSubstringHalf with 8, 8),
            // then the start of its bookmark (0, 14). Row 0 becomes the back row afterwards. State
            // 10 rebuilds the labels so that a slot just saved shows its new time.
            if ((menumode == 7)
                        || (menumode == 10)
                        || (menumode == 11)
                        || (menumode == 12))
            {
                for (int i = 1; i < 6; i++)
                {
                    menumoji[i] = string.Empty + i + ":";
                }
                string str1;
                str1 = getSaveData("1JIKOKU  ");
                menumoji[1] += ScriptUtility.getSubstringHalf(str1, 8, 8);
                str1 = getSaveData("1SIORI   ");
                menumoji[1] += ScriptUtility.getSubstringHalf(str1, 0, 14);

                str1 = getSaveData("2JIKOKU  ");
                menumoji[2] += ScriptUtility.getSubstringHalf(str1, 8, 8);
                str1 = getSaveData("2SIORI   ");
                menumoji[2] += ScriptUtility.getSubstringHalf(str1, 0, 14);

                str1 = getSaveData("3JIKOKU  ");
                menumoji[3] += ScriptUtility.getSubstringHalf(str1, 8, 8);
                str1 = getSaveData("3SIORI   ");
                menumoji[3] += ScriptUtility.getSubstringHalf(str1, 0, 14);

                str1 = getSaveData("4JIKOKU  ");
                menumoji[4] += ScriptUtility.getSubstringHalf(str1, 8, 8);
                str1 = getSaveData("4SIORI   ");
                menumoji[4] += ScriptUtility.getSubstringHalf(str1, 0, 14);

                str1 = getSaveData("5JIKOKU  ");
                menumoji[5] += ScriptUtility.getSubstringHalf(str1, 8, 8);
                str1 = getSaveData("5SIORI   ");
                menumoji[5] += ScriptUtility.getSubstringHalf(str1, 0, 14);

                if (menumode == 7)
                {
                    menumode = 8;
                }
                else if (menumode == 11)
                {
                    menumode = 12;
                }
            }

            // The prompt goes on MSG1 at 0, 0. States 8 and 10 lead to 9 (save input), and 12
            // leads to 13 (load input).
            if (menumode == 8)
            {
                showMSG1(0, 0, "ゲームをどこに保存しますか？", 0);
                menumode = 9;
            }
            else if (menumode == 10)
            {
                showMSG1(0, 0, "保存しました", 0);
                menumode = 9;
            }
            else if (menumode == 12)
            {
                showMSG1(0, 0, "どの続きを始めますか？", 0);
                menumode = 13;
            }
            showMSG2(0, 0, string.Empty, 0);
            showMSG3(0, 0, string.Empty, 0);
            showMSG4(0, 0, string.Empty, 0);

            menumoji[0] = "戻る";
            for (int i = 0; i < 6; i++)
            {
                ScriptHisyo.showText((int)LAYERS.SELECTMSG1 + i, 250, 80 + 80 * i, menumoji[i], 0);
                if (menumoji[i] != string.Empty)
                {
                    if (menucur == i)
                    {
                        ScriptHisyo.showRectLayer((int)LAYERS.SELECTMSG1 + i, 240, 90 + 80 * i, 840, 70, 0xffff00, 191);
                    }
                    else
                    {
                        ScriptHisyo.showRectLayer((int)LAYERS.SELECTMSG1 + i, 240, 90 + 80 * i, 840, 70, 0x7f7f00, 191);
                    }
                }

            }
        }
        else if (menumode == 9)
        {
            // Save-screen input. Hover and keys redraw through state 8, which does not rebuild the
            // labels. This hit test has no row restriction and no scenario check.
            gTimer -= Time.deltaTime;
            if ((gTimer < 0))
            {
                int tempCurX, tempCurY;
                tempCurX = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_X);
                tempCurY = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_Y);

                if ((gOldCurX != tempCurX)
                            || (gOldCurY != tempCurY))
                {
                    gOldCurX = tempCurX;
                    gOldCurY = tempCurY;
                    for (j = 0; j < 6; j++)
                    {
                        int touchtmp = (720 - tempCurY);
                        if ((90 + (80 * j) < touchtmp)
                                    && (touchtmp < ((90 + 80 * j) + 70)))
                        {
                            menucur = j;
                            menumode = 8;
                            break;
                        }
                    }

                }

                if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_UP))
                {

                    if (0 < menucur)
                    {
                        menucur--;
                        menumode = 8;
                    }
                    gTimer = 0.2f;
                }
                else if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_DOWN))
                {
                    if (menucur < 6)
                    {
                        menucur = (menucur + 1);
                        menumode = 8;
                    }
                    gTimer = 0.2f;
                }
                else if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_ENTER))
                {
                    // The back row returns to the main menu with the cursor on the save row,
                    // because state 5 keeps menucur. Any other row saves to that slot, then state
                    // 10 rebuilds the labels and shows the saved message while staying on the save
                    // screen.
                    if (menucur == 0)
                    {
                        menucur = 1;
                        menumode = 5;
                    }
                    else
                    {
                        saveData(menucur);
                        menumode = 10;
                    }
                    gTimer = 0.5f;
                }
            }
        }
        else if (menumode == 13)
        {
            // Load-screen input, handled like state 9 but redrawing through state 12.
            gTimer -= Time.deltaTime;
            if ((gTimer < 0))
            {
                int tempCurX, tempCurY;
                tempCurX = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_X);
                tempCurY = ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_Y);

                if ((gOldCurX != tempCurX)
                            || (gOldCurY != tempCurY))
                {
                    gOldCurX = tempCurX;
                    gOldCurY = tempCurY;
                    for (j = 0; j < 6; j++)
                    {
                        int touchtmp = (720 - tempCurY);
                        if ((90 + (80 * j) < touchtmp)
                                    && (touchtmp < ((90 + 80 * j) + 70)))
                        {
                            menucur = j;
                            menumode = 12;
                            break;
                        }
                    }

                }

                if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_UP))
                {

                    if (0 < menucur)
                    {
                        menucur--;
                        menumode = 12;
                    }
                    gTimer = 0.2f;
                }
                else if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_DOWN))
                {
                    if (menucur < 6)
                    {
                        menucur = (menucur + 1);
                        menumode = 12;
                    }
                    gTimer = 0.2f;
                }
                else if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_ENTER))
                {

                    // The back row returns to the main menu with the cursor on the load row.
                    // Otherwise the state is reset and the file closed so it will be reloaded.
                    // loadData may replace SceneNum, the flags and SinaFile, and
                    // rCPGgetsina(SceneNum) then reopens the file and jumps to that SCENE line;
                    // SceneNum 0 runs the file from its top.
                    if (menucur == 0)
                    {
                        menucur = 2;
                        menumode = 5;
                    }
                    else
                    {
                        rSPGbegin();
                        SinaFile = DEFAULT_SCENARIO;
                        SceneNum = 0;
                        rCPGclosesina();
                        loadData(menucur);
                        rCPGgetsina(SceneNum);
                        hideRect((int)LAYERS.SYSMENUBACK);
                        menumode = 0;
                    }
                    gTimer = 0.5f;
                }
            }
        }
    }
    
    /// <summary>
    /// Maps a key to a ScriptSaveData string index: slot n's timestamp is at 2(n-1) and its
    /// bookmark at 2(n-1)+1, so "3SIORI   " gives 5. Keys must match exactly, including the
    /// trailing spaces; any other key returns an empty string.
    /// </summary>
    public static string getSaveData(string sihyo){
        string l1MojiList = string.Empty;

        if (sihyo == "1JIKOKU  "){
            l1MojiList = ScriptSaveData.getString(0);
        } else if (sihyo == "1SIORI   "){
            l1MojiList = ScriptSaveData.getString(1);
        } else if (sihyo == "2JIKOKU  "){
            l1MojiList = ScriptSaveData.getString(2);
        } else if (sihyo == "2SIORI   "){
            l1MojiList = ScriptSaveData.getString(3);
        } else if (sihyo == "3JIKOKU  "){
            l1MojiList = ScriptSaveData.getString(4);
        } else if (sihyo == "3SIORI   "){
            l1MojiList = ScriptSaveData.getString(5);
        } else if (sihyo == "4JIKOKU  "){
            l1MojiList = ScriptSaveData.getString(6);
        } else if (sihyo == "4SIORI   "){
            l1MojiList = ScriptSaveData.getString(7);
        } else if (sihyo == "5JIKOKU  "){
            l1MojiList = ScriptSaveData.getString(8);
        } else if (sihyo == "5SIORI   "){
            l1MojiList = ScriptSaveData.getString(9);
        } else if (sihyo == "6JIKOKU  "){
            l1MojiList = ScriptSaveData.getString(10);
        } else if (sihyo == "6SIORI   "){
            l1MojiList = ScriptSaveData.getString(11);
        }

        return l1MojiList;
    }

    /// <summary>
    /// Accepts slots 1 to 6. The timestamp and bookmark go to strings 2(n-1) and 2(n-1)+1, and
    /// SceneNum to int (n-1)*10. From string 20+(n-1)*10 come the flag1 text, the flag8 text, the
    /// flag16 text and SinaFile. Slot 2, for example, uses strings 2 and 3, int 10, and strings 30
    /// to 33. saveAll then writes everything.
    /// </summary>
    public static void saveData(int num){
        
        if (num < 1 || 6 < num){
            Debug.Log ("セーブ番号エラー");
            return;
        }
        string l1Moji = ScriptUtility.getDateString();
        ScriptSaveData.setString((num -1) * 2, l1Moji);
        ScriptSaveData.setString((num -1) * 2 + 1, siori);
        int i; int tmp;
        int l1ElementNum;
        int l2ElementNum;
        l1ElementNum = (num -1) * 10;
        l2ElementNum = 20 + (num -1) * 10;
        ScriptSaveData.setInt(l1ElementNum, SceneNum); l1ElementNum++;

        l1Moji = string.Empty;
        // One character per entry, 2048 in all: '1' for any nonzero value and '0' otherwise.
        for (i = 0; i < cFlag1CharMax; i++)
        {
            if (gFlag1[i] != 0)
            {
                l1Moji += "1";
            }
            else
            {
                l1Moji += "0";
            }
        }
        ScriptSaveData.setString(l2ElementNum, l1Moji); l2ElementNum++;

        l1Moji = string.Empty;
        for (i = 0; i < cFlag8CharMax; i++)
        {
            // Each value is shifted by +120 into 0 to 240 and written 3 wide; for example -5
            // becomes 115. loadData reads fixed 3-character pieces, so every piece must be exactly
            // 3 characters (768 in all).
            tmp = gFlag8[i] + 120;
            l1Moji +=(ScriptUtility.getScoreString(tmp, 3)); 
        }
        ScriptSaveData.setString(l2ElementNum, l1Moji); l2ElementNum++;

        l1Moji = string.Empty;
        for (i = 0; i < cFlag16CharMax; i++)
        {
            // Each value is shifted by +32000 into 0 to 64000 and written 5 wide; for example -1
            // becomes 31999, for 640 characters in all.
            tmp = gFlag16[i] + 32000;
            l1Moji +=(ScriptUtility.getScoreString(tmp, 5)); 
        }
        ScriptSaveData.setString(l2ElementNum, l1Moji); l2ElementNum++;
        // Saving SinaFile lets a load reopen the file the save was made in, even when SINARIO.READ
        // had switched away from the default.
        ScriptSaveData.setString(l2ElementNum, SinaFile); l2ElementNum++;

        ScriptSaveData.saveAll();
    }

    /// <summary>
    /// Reverses saveData for slots 1 to 6. SceneNum is read first. An empty flag1 text means the
    /// slot was never saved, and the method then returns with the flags and SinaFile left as the
    /// caller set them.
    /// </summary>
    public static void loadData(int num){

        if (num < 1 || 6 < num){
            Debug.Log ("ロード番号エラー");
            return;
        }
        string l1Moji;
        int i;
        int l1ElementNum;
        int l2ElementNum;
        l1ElementNum = (num -1) * 10;
        l2ElementNum = 20 + (num -1) * 10;
        SceneNum = ScriptSaveData.getInt(l1ElementNum); l1ElementNum++;
        l1Moji = ScriptSaveData.getString(l2ElementNum); l2ElementNum++;
        if (l1Moji == string.Empty)
        {
            // 保存されていなければ最初から始める
            return;
        }
        for (i = 0; i < cFlag1CharMax; i++)
        {
            // Each character becomes 0 or 1.
            gFlag1[i] = int.Parse( l1Moji.Substring(i,1));
        }
        l1Moji =ScriptSaveData.getString(l2ElementNum); l2ElementNum++;
        for (i = 0; i < cFlag8CharMax; i++)
        {
            // Undoes the +120 shift; "115" becomes -5.
            gFlag8[i] = int.Parse( l1Moji.Substring(i * 3,3)) - 120;
        }
        l1Moji = ScriptSaveData.getString(l2ElementNum); l2ElementNum++;
        for (i = 0; i < cFlag16CharMax; i++)
        {
            // Undoes the +32000 shift; "31999" becomes -1.
            gFlag16[i] = int.Parse( l1Moji.Substring(i * 5,5)) - 32000 ;
        }
        // rCPGgetsina reloads this file, because the caller has already closed the current one.
        SinaFile = ScriptSaveData.getString(l2ElementNum); l2ElementNum++;
    }
}
