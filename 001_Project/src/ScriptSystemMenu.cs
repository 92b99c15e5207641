/*
 * Runs an in-game system menu that is defined by a tab-separated text resource. readScenario fills
 * sinabot, which maps a button id to its label, and sinamenu, which maps a menu name to eight
 * tab-joined button ids. showMenu opens a full-screen layer and enters the "top" menu. setMenuMode
 * either draws the buttons of a named menu into message windows 10 to 17, or runs an action: save,
 * load, start over or exit. While the menu is open, Update waits out gTimer, then reads input. The
 * switch input closes the menu, up and down move the heart cursor across visible buttons, enter
 * feeds the chosen button's id back into setMenuMode, and the mouse pointer selects the button it
 * hovers over.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScriptSystemMenu: MonoBehaviour {
    private const string DEFAULT_SCENARIO = "system/systemmenu";
    /// <summary>
    /// Field separator for both the resource lines and the stored menu rows.
    /// </summary>
    private const string KUGIRI = "\t";
    /// <summary>
    /// Menu name opened by showMenu; it must be a key in sinamenu.
    /// </summary>
    private const string STARTMENU = "top";

    private const int MAXBUTTON = 8;

    /// <summary>
    /// Layer for the full-screen menu background. Labels and the cursor use layer 103.
    /// </summary>
    private const int STARTLAYER = 100;
    /// <summary>
    /// Buttons use message windows 10 to 17, and the cursor uses window 18 (STARTMSGW + MAXBUTTON).
    /// </summary>
    private const int STARTMSGW = 10;

    private const int MENUCOLPAL = 0;
    private const int MENUDECO = 0;

    private static bool truemenu = false;
    /// <summary>
    /// Name of the menu currently drawn. It changes only when setMenuMode reaches a sinamenu entry,
    /// so actions can redraw it afterwards.
    /// </summary>
    private static string menumode = String.Empty;
    private static string menumodeold = String.Empty;
    private static Hashtable sinabot = null;
    private static Hashtable sinamenu = null;
    /// <summary>
    /// Seconds left before Update reads input again. It is set to 1.0 on show or hide and to 0.2
    /// after a key is handled.
    /// </summary>
    private static float gTimer = 0.33f;

    private const string CURMOJI = "♥";

    /// <summary>
    /// Button values start at 2, so a button's array index is its value minus BOTTOM1. For example,
    /// BOTTOM3 = 4 gives index 2.
    /// </summary>
    private enum MENU {
        HAIKEI = 0,
        TITLE = 1,
        BOTTOM1 = 2,
        BOTTOM2 = 3,
        BOTTOM3 = 4,
        BOTTOM4 = 5,
        BOTTOM5 = 6,
        BOTTOM6 = 7,
        BOTTOM7 = 8,
        BOTTOM8 = 9
        }
    /// <summary>
    /// Per-button state indexed 0 to 7: whether it is shown, and its hit rectangle in pixels.
    /// btncur holds a MENU value from 2 to 9, or -1 when nothing is selected.
    /// </summary>
    static bool[] btnOn;
    static int btncur = 0;
    static int[] btnx1;
    static int[] btny1;
    static int[] btnx2;
    static int[] btny2;

    /// <summary>
    /// The arrays must exist before showMenu, because setMenuMode writes btnOn through hideBot.
    /// </summary>
    public static void Start() {
        btnOn = new bool[MAXBUTTON];
        btnx1 = new int[MAXBUTTON];
        btny1 = new int[MAXBUTTON];
        btnx2 = new int[MAXBUTTON];
        btny2 = new int[MAXBUTTON];
        //シナリオを読み込む
        readScenario(DEFAULT_SCENARIO);
    }

    public static void Update() {
        if (truemenu) {
            gTimer -= Time.deltaTime;
            if (gTimer < 0) {
                if (ScriptController.menu_switch) {
                    hideMenu();
                }
                else if (ScriptController.menu_down) {
                    // Wraps from BOTTOM8 back to BOTTOM1, then skips hidden buttons. The while
                    // loop ends only if at least one button is shown.
                    btncur ++;
                    if ((int)MENU.BOTTOM8 < btncur) {
                        btncur = (int)MENU.BOTTOM1;
                    }
                    while (!btnOn[btncur - (int)MENU.BOTTOM1]) {
                        btncur ++;
                        if ((int)MENU.BOTTOM8 < btncur) {
                            btncur = (int)MENU.BOTTOM1;
                        }
                    }
				    showCur(btncur);
                    gTimer = 0.2f;
                }
                else if (ScriptController.menu_up) {
                    // Same as moving down, but wraps from BOTTOM1 to BOTTOM8.
                    btncur --;
                    if (btncur < (int)MENU.BOTTOM1) {
                        btncur = (int)MENU.BOTTOM8;
                    }
                    while (!btnOn[btncur - (int)MENU.BOTTOM1]) {
                        btncur --;
                        if (btncur < (int)MENU.BOTTOM1) {
                            btncur = (int)MENU.BOTTOM8;
                        }
                    }
				    showCur(btncur);
                    gTimer = 0.2f;
                }
                else if (ScriptController.menu_enter) {
                    string[] strArray;
					// The selected button's id becomes the next mode. It may name another menu, an
					// action such as "save2", or something unknown, which redraws the current
					// menu.
					String smenu = (String)sinamenu[menumode];
					strArray = smenu.Split(KUGIRI[0]);
					String selmenu;
					selmenu = strArray[btncur - (int)MENU.BOTTOM1];
                    setMenuMode(selmenu);
                    gTimer = 0.2f;
                }
                else {
                    int px, py;
                    px = (int)ScriptController.getPixCurX(1280);
                    // Flips the vertical coordinate so it counts from the top like the button
                    // rectangles, on a 1280 by 720 screen.
                    py = 720 - (int)ScriptController.getPixCurY(720);
				    for (int i = 0; i < MAXBUTTON; i ++) {
				        // The btncur check redraws the cursor only when the pointer moves onto a
				        // different button. Hovering does not reset gTimer.
				        if (btnOn[i] && btnx1[i] < px && px < btnx2[i] && btny1[i] < py && py < btny2[i] && btncur != (int)MENU.BOTTOM1 + i) {
                            btncur = (int)MENU.BOTTOM1 + i;
				            showCur(btncur);
				        }
				    }
                }
            }
        }
    }

    public static bool gettruemenu() {
        return truemenu;
    }

	//メニュー表示
    public static void showMenu() {
        if (truemenu) {
            return;
        }
        //Menu表示
        ScriptController.waitFreeSysMenu();
        truemenu = true;
	    ScriptCGLayer.showRectLayer(STARTLAYER, 0, 0, 1280, 720);
		setMenuMode(STARTMENU);
	    gTimer = 1.0f;
    }

    public static void hideMenu() {
        if (truemenu) {
            //ゲームに戻る
            ScriptController.waitFreeSysMenu();
		    ScriptCGLayer.hideCGLayer(STARTLAYER);
			// An empty mode only clears the buttons, because none of the setMenuMode branches acts
			// on it.
			setMenuMode(String.Empty);
			hideCur();
            truemenu = false;
	        gTimer = 1.0f;
        }
    }

	//ボタン表示
    private static void showBot(int menu, string moji) {
        // Buttons are stacked 70 pixels apart from y = 100 at x = 500. For example, BOTTOM3 draws
        // window 12 at y = 240.
        float xx, yy, dyy;
        int msgw = 0;
        int layer = 0;

        xx = 500;
        yy = 100;
        dyy = 70;

        if (menu == (int)MENU.BOTTOM1) {
            msgw = STARTMSGW;
            layer = 103;
            btnOn[0] = true;
		} else if (menu == (int)MENU.BOTTOM2) {
            yy += dyy;
		    layer = 103;
		    msgw = 11;
            btnOn[1] = true;
		} else if (menu == (int)MENU.BOTTOM3) {
            yy += dyy * 2;
		    layer = 103;
		    msgw = 12;
            btnOn[2] = true;
		} else if (menu == (int)MENU.BOTTOM4) {
            yy += dyy * 3;
    		layer = 103;
		    msgw = 13;
            btnOn[3] = true;
		} else if (menu == (int)MENU.BOTTOM5) {
            yy += dyy * 4;
		    layer = 103;
		    msgw = 14;
            btnOn[4] = true;
		} else if (menu == (int)MENU.BOTTOM6) {
            yy += dyy * 5;
		    layer = 103;
		    msgw = 15;
            btnOn[5] = true;
		} else if (menu == (int)MENU.BOTTOM7) {
            yy += dyy * 6;
    		layer = 103;
		    msgw = 16;
            btnOn[6] = true;
		} else if (menu == (int)MENU.BOTTOM8) {
            yy += dyy * 7;
		    layer = 103;
		    msgw = 17;
            btnOn[7] = true;
		}

        ScriptMsgWindow.setRectMesW(msgw, xx, yy, 500, 32);
        ScriptMsgWindow.setCGLayerMesW(msgw, layer);
        ScriptMsgWindow.setColPal(MENUCOLPAL, 0.8f, 0.8f, 0.8f, 1.0f);
        ScriptMsgWindow.setDecoPal(MENUDECO, MENUCOLPAL);
        ScriptMsgWindow.setDecoSize(MENUDECO, 20, 20);
        ScriptMsgWindow.setDecoShadow(MENUDECO, true);
        ScriptMsgWindow.clearMesW(msgw);
        ScriptMsgWindow.addMesW(msgw, moji, MENUDECO, String.Empty);
        // The hit box spans x from 16 to 1000 and y from yy + 8 to yy + 48. For BOTTOM1 that is
        // 108 to 148.
        btnx1[menu - (int)MENU.BOTTOM1] = 16;
        btny1[menu - (int)MENU.BOTTOM1] = (int)(yy + 8);
        btnx2[menu - (int)MENU.BOTTOM1] = (int)(xx + 500);
        btny2[menu - (int)MENU.BOTTOM1] = (int)(yy + 32 + 16);
    }
    /// <summary>
    /// Marks the button hidden so cursor movement skips it, and clears the button's label window.
    /// </summary>
    private static void hideBot(int menu) {
        int msgw = 0;
        int layer;

        if (menu == (int)MENU.BOTTOM1) {
            msgw = STARTMSGW;
            layer = 103;
            btnOn[0] = false;
        }
        else if (menu == (int)MENU.BOTTOM2) {
            msgw = 11;
            layer = 103;
            btnOn[1] = false;
        }
        else if (menu == (int)MENU.BOTTOM3) {
            msgw = 12;
            layer = 103;
            btnOn[2] = false;
        }
        else if (menu == (int)MENU.BOTTOM4) {
            msgw = 13;
            layer = 103;
            btnOn[3] = false;
        }
        else if (menu == (int)MENU.BOTTOM5) {
            msgw = 14;
            layer = 103;
            btnOn[4] = false;
        }
        else if (menu == (int)MENU.BOTTOM6) {
            msgw = 15;
            layer = 103;
            btnOn[5] = false;
        }
        else if (menu == (int)MENU.BOTTOM7) {
            msgw = 16;
            layer = 103;
            btnOn[6] = false;
        }
        else if (menu == (int)MENU.BOTTOM8) {
            msgw = 17;
            layer = 103;
            btnOn[7] = false;
        }
        //前の文字を消す
        ScriptMsgWindow.clearMesW(msgw);
    }
	

	//カーソル表示
    private static void showCur(int menu) {
        // Uses the same rows as showBot but at x = 460, so the heart sits just left of the label.
        // Any value outside 2 to 9, including -1, gets the first row.
        int layer = 103;
                    float xx, yy, dyy;

        xx = 460;
        yy = 100;
        dyy = 70;

        if (menu == (int)MENU.BOTTOM1) {
        }
        else if (menu == (int)MENU.BOTTOM2) {
            yy += dyy;
        }
        else if (menu == (int)MENU.BOTTOM3) {
            yy += dyy * 2;
        }
        else if (menu == (int)MENU.BOTTOM4) {
            yy += dyy * 3;
        }
        else if (menu == (int)MENU.BOTTOM5) {
            yy += dyy * 4;
        }
        else if (menu == (int)MENU.BOTTOM6) {
            yy += dyy * 5;
        }
        else if (menu == (int)MENU.BOTTOM7) {
            yy += dyy * 6;
        }
        else if (menu == (int)MENU.BOTTOM8) {
            yy += dyy * 7;
        }

        ScriptMsgWindow.setRectMesW(STARTMSGW + MAXBUTTON, xx, yy, 500, 32);
        ScriptMsgWindow.setCGLayerMesW(STARTMSGW + MAXBUTTON, layer);
        ScriptMsgWindow.setColPal(MENUCOLPAL, 0.8f, 0.8f, 0.8f, 1.0f);
        ScriptMsgWindow.setDecoPal(MENUDECO, MENUCOLPAL);
        ScriptMsgWindow.setDecoSize(MENUDECO, 20, 20);
        ScriptMsgWindow.setDecoShadow(MENUDECO, true);
        ScriptMsgWindow.clearMesW(STARTMSGW + MAXBUTTON);
        ScriptMsgWindow.addMesW(STARTMSGW + MAXBUTTON, CURMOJI, MENUDECO, String.Empty);
    }
    private static void hideCur() {
        ScriptMsgWindow.clearMesW(STARTMSGW + MAXBUTTON);
        btncur = -1;
    }


	//メニューのモード切り替え
    private static void setMenuMode(string mode) {
        //リセット
        for (int i = 0; i < MAXBUTTON; i ++) {
            // Every menu change starts from no buttons and no selection.
            hideBot((int)MENU.BOTTOM1 + i);
            btncur = -1;
        }
        //Menumode表示
        if (sinamenu[mode] != null) {
            menumode = mode;
            string smenu = (string)sinamenu[mode];
            string[] strArray;
            strArray = smenu.Split(KUGIRI[0]);
            for (int i = 0; i < MAXBUTTON; i ++) {
                // Fields of length 0 or 1 leave that position without a button. Ids with no label
                // in sinabot are also not drawn.
                if (1 < strArray[i].Length) {
                    String sstr = (String)sinabot[strArray[i]];
                    if (sstr != null) {
                        showBot((int)MENU.BOTTOM1 + i, sstr);
                    }
                    // The cursor starts on the first drawn button.
                    if (btncur == -1 && sstr != null) {
                        btncur = (int)MENU.BOTTOM1 + i;
                    }
                }
            }
		    showCur(btncur);
        }
        else if (mode == "exitmenu") {
            hideMenu();
        }
        else if (mode == "save1") {
            //セーブ
            ScriptHisyo.saveGameData(0);
		    // Redraws the menu the save was chosen from, because menumode still holds its name.
		    setMenuMode(menumode);
        }
        else if (mode == "save2") {
            //セーブ
            ScriptHisyo.saveGameData(1);
		    setMenuMode(menumode);
        }
        else if (mode == "save3") {
            //セーブ
            ScriptHisyo.saveGameData(2);
		    setMenuMode(menumode);
        }
        else if (mode == "save4") {
            //セーブ
            ScriptHisyo.saveGameData(3);
		    setMenuMode(menumode);
        }
        else if (mode == "save5") {
            //セーブ
            ScriptHisyo.saveGameData(4);
		    setMenuMode(menumode);
        }
        else if (mode == "load1") {
            //ロード
            ScriptHisyo.loadGameData(0);
            // Loading and starting over close the menu right away.
            hideMenu();
        }
        else if (mode == "load2") {
            //ロード
            ScriptHisyo.loadGameData(1);
            hideMenu();
        }
        else if (mode == "load3") {
            //ロード
            ScriptHisyo.loadGameData(2);
            hideMenu();
        }
        else if (mode == "load4") {
            //ロード
            ScriptHisyo.loadGameData(3);
            hideMenu();
        }
        else if (mode == "load5") {
            //ロード
            ScriptHisyo.loadGameData(4);
            hideMenu();
        }
        else if (mode == "initdata") {
            //最初から
            ScriptHisyo.initGameData();
            hideMenu();
        }
        else if (mode == String.Empty) {
        }
        else {
            //ERROR
		    setMenuMode(menumode);
        }
    }

    /// <summary>
    /// Replaces both tables on every call. The file is read as lines split on '\n'.
    /// </summary>
    public static void readScenario(string file) {
        TextAsset txtAsset = null;
        string lstr;
        string[] strArray;
        string marker = String.Empty;

        //シナリオファイルをテキストアセットに格納
        try {
            txtAsset =  Resources.Load(file, typeof(TextAsset)) as TextAsset;
        } catch {
            Debug.Log("Resources/" + file + "ファイルが読み込めませんでした。SystemMenu設定を見直して下さい。");
        }

        string[] line = txtAsset.text.Split(("\n")[0]);

        sinabot = new Hashtable();
        sinamenu = new Hashtable();

        foreach(string v in line){
        lstr = v;
            //列がコメントアウトならスキップ
            if (lstr.IndexOf("//") == 0) {
            
                continue;
            }
            // Lines starting with "//" are skipped before this split, and lines with fewer than
            // two fields after it.
            strArray = lstr.Split(KUGIRI[0]);
            //要素数2以下ならスキップ
            if (strArray.Length < 2) {
                continue;
            }

            // A "marker" line sets the section for the lines that follow: "bottom" or "menu".
            if (strArray[0] == "marker") {
                marker = strArray[1];
            }
            else if (marker == "bottom" && 2 < strArray.Length) {
                // Expects "x, id, label" with at least three fields. A repeated id makes
                // Hashtable.Add throw.
                sinabot.Add(strArray[1], strArray[2]);
            }
            else if (marker == "menu") {
                // Expects a name in field 1 and button ids in fields 2 to 9, so menu lines need at
                // least ten fields.
                string[] sArray = new string[MAXBUTTON];
                for (int i = 0; i < MAXBUTTON; i ++) {
                    sArray[i] = strArray[2 + i];
                }
                // Stored as exactly eight tab-joined ids, which setMenuMode relies on when it
                // indexes strArray[0] to strArray[7].
                lstr = String.Join(KUGIRI, sArray);
                sinamenu.Add(strArray[1], lstr);
            }

            else {
                // Lines before any marker, and short lines in the "bottom" section, end up here.
                Debug.Log("unknown(menu):" + lstr);
            }
        }
    }
}
