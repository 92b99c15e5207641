/*
 * Runs a tab-separated scenario script for a text adventure: readScenario parses a header of
 * layer, directory and asset definitions, then runScenario executes script rows one by one until a
 * row waits for a key, a timed wait or a shown message. Update is the per-frame driver: it
 * animates character blinking, advances fades and timed waits from a shared pool of transition
 * slots, pulses the page-end indicator, and turns key presses into revealing text, skipping fades
 * or resuming the script. Display rows go through viewScenario, which also records what is on
 * screen in savedata. loadGameData rebuilds a saved screen by reparsing the script, seeking back
 * to the saved position and replaying those records through viewScenario.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 最初のサンプルゲーム用のゲームメイン。
/// </summary>
public class ScriptLevel1 : MonoBehaviour
{
	/// <summary>
	/// Resource path handed to Resources.Load by Start, and by loadGameData when the chosen slot
	/// holds no save.
	/// </summary>
	private const string DEFAULT_SCENARIO = "scenario/scenario";
		
	//--------------------------------
	// 制御状態
	//--------------------------------
	//制御管理
	private static float gTimer = 0.33f;
	static int gOldCurX = -1;
	static int gOldCurY = -1;

	/// <summary>
	/// Column separator for script rows and for every composite string built here (directory
	/// entries, definition keys, save records); code that splits these strings uses KUGIRI[0].
	/// </summary>
	private const string KUGIRI = "\t";

	//セーブデータ
	private static Hashtable savedata = new Hashtable();		//セーブデータ
	
	//変数
	
	private static string[] txtdata;
	/// <summary>
	/// Index of the first script row after the header's scenario marker, found by readScenario.
	/// </summary>
	private static int sinasta = 0;
	/// <summary>
	/// Index of the next row runScenario reads; gotoanchor and loadGameData move it.
	/// </summary>
	private static int scenacnt = 0;
	
	/// <summary>
	/// Header layer section: name to layer number, kept as a string and parsed wherever it is used.
	/// </summary>
	private static Hashtable sinalayer;
	/// <summary>
	/// Header directory section: name to "imageDir/" KUGIRI "voiceDir/" KUGIRI running index. Image
	/// files are joined to part 0, voice files to part 1, and part 2 is the sound channel for that
	/// name.
	/// </summary>
	private static Hashtable sinadir;
	/// <summary>
	/// Asset definitions keyed by name KUGIRI id (decoration keys use the word decolation in place
	/// of the name). Each value is the header row with column 0 replaced by its section marker, so
	/// viewScenario reads the type from column 0.
	/// </summary>
	private static Hashtable sinadef;

	/// <summary>
	/// Message window id last passed to showMsgW; onMsgW and offMsgW toggle its text.
	/// </summary>
	private static int msgw;
	/// <summary>
	/// CG slot of the message window frame, so it can be hidden together with the text.
	/// </summary>
	private static int msgwcg;
	/// <summary>
	/// True while the player has hidden the message window; reading input and the indicator are
	/// suspended until it is shown again.
	/// </summary>
	private static bool msgwoff = false;
	/// <summary>
	/// Remembers that the toggle key was down last frame, so holding it toggles only once.
	/// </summary>
	private static bool msgwswitch = false;

	/// <summary>
	/// Number of characters that can blink; viewScenario always uses character 0.
	/// </summary>
	private const int LAYERCHARAMAX = 1;
	/// <summary>
	/// CG slots per script layer: script layer n owns slots n*6 to n*6+5, for example layer 2 uses
	/// slots 12 to 17.
	/// </summary>
	private const int LAYERHOSEI = 6;
	/// <summary>
	/// Per character, the six slots of its parts; entries 1 to 3 are the three images the blink
	/// cycles through.
	/// </summary>
	private static int[] animelayer;
	private static float[] animeTimer;
	/// <summary>
	/// Counts down to the next blink frame, and stays negative between blinks so that Update keeps
	/// checking for the next one.
	/// </summary>
	private static float gBlinkTimer;
	/// <summary>
	/// Character currently blinking, or -1 when none is.
	/// </summary>
	private static int gBlinkChara;
	/// <summary>
	/// Seconds until each character's next blink.
	/// </summary>
	private static float[] gBlinkInterval;
	/// <summary>
	/// Which of the four blink frames is shown next (0 to 3).
	/// </summary>
	private static int gBlinkTimerWork;

	/// <summary>
	/// Transition kinds; Update advances only the sound fades, image fades and WAIT.
	/// </summary>
	private enum TRANSMODE
	{
		NONE = 0,
		AUTO = 1,
		WAIT = 2,
		MOVE_X = 3,
		MOVE_Y = 4,
		FADE_IN = 5,
		FADE_OUT = 6,
		SOUND_FADE_IN = 7,
		SOUND_FADE_OUT = 8
	}

	/// <summary>
	/// Size of the transition pool; setTrans drops a new transition when every slot is busy.
	/// </summary>
	private const int TRANSMAX = 50;
	/// <summary>
	/// Parallel arrays, one entry per slot: mode, remaining seconds, target CG slot or sound
	/// channel (-1 for WAIT), and total seconds.
	/// </summary>
	private static int[] transMode;
	private static float[] gTransTimer;
	private static int[] transCGLayer;
	private static float[] transTime;
	private static float[] transWork;

	/// <summary>
	/// CG slot of the page-end indicator, set from the message window's layer; 0 means none, and
	/// showIndicator does nothing then.
	/// </summary>
	private static int indicatorlayer;
	/// <summary>
	/// Indicator position, set by showMsgW to the right edge of the text box, 48 above its bottom.
	/// </summary>
	private static float indicator_x;
	private static float indicator_y;
	private static string indicatorfile = "system/msgwait";
	private static float indicator_move_start;
	/// <summary>
	/// Alpha change per frame for the indicator pulse; its sign flips at the ends of the range.
	/// </summary>
	private static float indicator_move = 0.05f;

	/// <summary>
	/// Reentrancy guard for runScenario, which can be called from key input, from a WAIT finishing
	/// and from loading.
	/// </summary>
	private static bool grunScenario = false;
	
	/// <summary>
	/// Sets the screen origin, clears layers and transition state, parses the default script and
	/// runs it up to its first stop.
	/// </summary>
	public static void Start()
	{

		//カメラの設定
		// CGなど表示する際の左下画面の座標を設定する。
		ScriptHisyo.setCameraLayer(26f, 5f);	//左下座標
		
		//ゲームシステムの初期化
		initSystem();
		
		//シナリオの読み込み
		readScenario(DEFAULT_SCENARIO);
		
		//シナリオの実行
		runScenario(string.Empty);

	}//Start

	/// <summary>
	/// Runs once per frame in this order: blink, transitions, indicator, then input debounced by
	/// gTimer. An active WAIT returns early, so the indicator and input are skipped until the wait
	/// ends.
	/// </summary>
	public static void Update()
	{

		//	まばたき
		gBlinkTimer -= Time.deltaTime;

		// Each blink frame lasts 0.05 s; case 3 leaves the timer negative, so the next frame falls
		// to the else branch and starts counting down the intervals.
		if (gBlinkTimer < 0)
		{
			// The four steps show parts 1, 2, 3, 2 and back to 1, which closes and reopens the
			// image over about 0.15 s.
			if (0 <= gBlinkChara)
			{
				int i1 = animelayer[gBlinkChara * LAYERHOSEI + 1];
				int i2 = animelayer[gBlinkChara * LAYERHOSEI + 2];
				int i3 = animelayer[gBlinkChara * LAYERHOSEI + 3];

				switch (gBlinkTimerWork)
				{
					case 0:
						ScriptCGLayer.offCGLayer(i1);
						ScriptCGLayer.onCGLayer(i2);
						gBlinkTimerWork = 1;
						gBlinkTimer = 0.05f;
						break;

					case 1:
						ScriptCGLayer.offCGLayer(i2);
						ScriptCGLayer.onCGLayer(i3);
						gBlinkTimerWork = 2;
						gBlinkTimer = 0.05f;
						break;

					case 2:
						ScriptCGLayer.offCGLayer(i3);
						ScriptCGLayer.onCGLayer(i2);
						gBlinkTimerWork = 3;
						gBlinkTimer = 0.05f;
						break;

					case 3:
						ScriptCGLayer.offCGLayer(i2);
						ScriptCGLayer.onCGLayer(i1);
						// Next blink comes after animeTimer plus a random 0 to 1 s, for example 2
						// to 3 s with the value set in initSystem.
						gBlinkInterval[gBlinkChara] = animeTimer[gBlinkChara] + UnityEngine.Random.value;
						gBlinkChara = -1;
						break;
				}
			}
			else
			{
				// Intervals count down only while no blink runs. The character whose interval is
				// most overdue starts blinking; minti starts at 0, so only intervals already below
				// zero qualify.
				float minti = 0;
				int minchi = 0;

				for (int chi = 0; chi < LAYERCHARAMAX; chi++)
				{
					gBlinkInterval[chi] -= Time.deltaTime;
					if (gBlinkInterval[chi] < minti)
					{
						minti = gBlinkInterval[chi];
						minchi = chi;
					}
				}

				// Copying the negative interval into gBlinkTimer makes case 0 run on the very next
				// frame.
				if (minti < 0)
				{
					gBlinkTimer = minti;
					gBlinkChara = minchi;
					gBlinkTimerWork = 0;
				}
			}
		}

		//トランジション
		bool waiting = false;
		// Every active slot loses the frame time. When its timer runs out, the slot goes back to
		// NONE and its end action runs.
		for (int i = 0; i < TRANSMAX; i++)
		{
			if (transMode[i] == (int)TRANSMODE.NONE)
			{
				continue;
			}

			gTransTimer[i] -= Time.deltaTime;
			if (transMode[i] == (int)TRANSMODE.SOUND_FADE_IN)
			{
				if (0 < gTransTimer[i])
				{
					// Volume rises as remaining time falls: total 2 s with 0.5 s left gives 1 -
					// 0.5/2 = 0.75.
					ScriptAudioSource.setVolume(transCGLayer[i], 1f - gTransTimer[i] / transTime[i]);
				}
				else
				{
					transMode[i] = (int)TRANSMODE.NONE;
				}
			}
			else if (transMode[i] == (int)TRANSMODE.SOUND_FADE_OUT)
			{
				if (0 < gTransTimer[i])
				{
					ScriptAudioSource.setVolume(transCGLayer[i], gTransTimer[i] / transTime[i]);
				}
				else
				{
					transMode[i] = (int)TRANSMODE.NONE;
					// A sound fading out is stopped when its timer runs out, not just left silent.
					ScriptAudioSource.stopSound(transCGLayer[i]);
				}
			}
			else if (transMode[i] == (int)TRANSMODE.FADE_IN)
			{
				if (0 < gTransTimer[i])
				{
					ScriptCGLayer.setCGLayerCol(transCGLayer[i], 1f, 1f, 1f, 1f - gTransTimer[i] / transTime[i]);
				}
				else
				{
					transMode[i] = (int)TRANSMODE.NONE;
					ScriptCGLayer.setCGLayerCol(transCGLayer[i], 1f, 1f, 1f, 1f);
				}
			}
			else if (transMode[i] == (int)TRANSMODE.FADE_OUT)
			{
				if (0 < gTransTimer[i])
				{
					ScriptCGLayer.setCGLayerCol(transCGLayer[i], 1f, 1f, 1f, gTransTimer[i] / transTime[i]);
				}
				else
				{
					transMode[i] = (int)TRANSMODE.NONE;
					// A faded-out image slot is hidden at the end, which finishes the crossfade
					// started in showCG.
					ScriptCGLayer.hideCGLayer(transCGLayer[i]);
				}
			}
			else if (transMode[i] == (int)TRANSMODE.WAIT)
			{
				if (0 < gTransTimer[i])
				{
					//	ウェイト中はトランジションの後で処理を止める
					waiting = true;
				}
				else
				{
					transMode[i] = (int)TRANSMODE.NONE;
					// When a timed wait ends, the script continues from the row after the wait
					// row.
					runScenario(string.Empty);
				}
			}
		} 
		// Returns after the loop, so other transitions keep advancing during a wait.
		if (waiting)
		{
			return;
		}

		//インジケーター
		if (msgwoff)
		{
			// The indicator shows only when the window is visible and no text remains to be
			// revealed.
			hideIndicator();
		}
		else if (ScriptMsgWindow.getAddTextLenMesW(1) == 0)
		{
			showIndicator();
		}
		else
		{
			hideIndicator();
		}

		//メッセージウィンドウの表示非表示切替
		gTimer -= Time.deltaTime;	//gTimerイベント２重登録防止用タイマー
		
		// gTimer debounces input: after a read press it blocks further input for 0.2 s, or 0.033 s
		// while the fast-forward key is held, and for 1 s after the menu opens.
		if (gTimer < 0)
		{

			// Input is ignored while the system menu is open.
			if (ScriptSystemMenu.gettruemenu() == false)
			{

				// Toggles the window on the key's press edge only, tracked by msgwswitch.
				if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.JUMP))
				{

					if (msgwswitch == false)
					{
						if (msgwoff == true)
						{
							onMsgW();
							msgwoff = false;
						}
						else
						{
							offMsgW();
							msgwoff = true;
						}
					}

					msgwswitch = true;
				}
				else
				{
					msgwswitch = false;
				}

				//前進
				if (msgwoff == false)
				{
					// Each read press does the first step that applies: reveal all pending text,
					// then cut all running fades to zero, then advance the script. A press during
					// a fade therefore only finishes the fade.
					if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.READING))
					{
						if (0 < ScriptMsgWindow.getAddTextLenMesW(1))
						{
							ScriptMsgWindow.drawAllMesW(1);
						}
						else
						{
							//トランジション
							int ret = skipTransAll();
							// skipTransAll returns the count of active slots, so 0 means nothing
							// was pending.
							if (ret == 0)
							{
								runScenario(string.Empty);
							}
						}

						//座標を２重登録しないようにしておく
						gTimer = Time.deltaTime;
						// Held fast-forward key: 0.033 s between presses.
						if (ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_LEFT))
						{
							//早送り
							gTimer = 0.033f;
						}
						else if (gTimer < 0.2f)
						{
							// Sets gTimer to at least 0.2 s; frame time is normally smaller.
							gTimer = 0.2f;
						}
					}
					else if (ScriptController.menu_switch)
					{
						// Blocks input for one second after opening the menu.
						ScriptSystemMenu.showMenu();
						gTimer = 1;
					}
				}
			}
		}

	}//Update

	/// <summary>
	/// Shows an image in CG slot layer, moving script coordinates into layer space (x + 640, 720 -
	/// y; script (0,0) lands at (640,720)) and sizing it to 1280x720. The fade keywords take 2 s,
	/// or 1, 2 or 3 s with a full-width digit suffix.
	/// </summary>
	public static void showCG(string filename, int layer, int x, int y, string trans)
	{

		if (trans == "フェードイン" || trans == "フェードイン１" || trans == "フェードイン２" || trans == "フェードイン３")
		{

			float time = 2f;

			if (trans == "フェードイン１")
			{
				time = 1f;
			}
			else if (trans == "フェードイン２")
			{
				time = 2f;
			}
			else if (trans == "フェードイン３")
			{
				time = 3f;
			}

			// A slot that holds no image yet simply fades in from alpha 0.
			if (ScriptCGLayer.getCGLayerIdx(layer) < 0)
			{
				//トランジションで最初に表示

				ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
				// Registering the fade before zeroing alpha is fine, since the fade only takes
				// effect on the next Update.
				ScriptHisyo.resizeCGLayer(layer, 1280, 720);

				setTrans((int)TRANSMODE.FADE_IN, time, layer);
				ScriptCGLayer.setCGLayerCol(layer, 1f, 1f, 1f, 0f);
			}
			else
			{
				//レイヤー同士のトランジション

				string filename1 = ScriptCGLayer.getCGLayerFilename(layer);
				// Crossfade: the old image moves to slot layer+1 and fades out there, while the
				// new image takes slot layer. Layer+1 falls within the same script layer's six
				// slots.
				ScriptCGLayer.hideCGLayer(layer);

				ScriptHisyo.showCGLayer(filename1, layer + 1, x + 640, 720 - y);
				ScriptHisyo.resizeCGLayer(layer + 1, 1280, 720);

				setTrans((int)TRANSMODE.FADE_OUT, time, layer + 1);

				ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);

				if (filename != string.Empty)
				{
					ScriptHisyo.resizeCGLayer(layer, 1280, 720);
				}
			}
		}
		else
		{
			// An empty filename is still passed on; only the resize is skipped.
			ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
			if (filename != string.Empty)
			{
				ScriptHisyo.resizeCGLayer(layer, 1280, 720);
			}
		}
	}//showCG

	/// <summary>
	/// Message window frame: remembers its slot for onMsgW and offMsgW and sizes it to w by h
	/// instead of full screen.
	/// </summary>
	public static void showCGMsgW(string filename, int layer, int x, int y, int w, int h)
	{
		msgwcg = layer;
		ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
		if (filename != string.Empty)
		{
			ScriptHisyo.resizeCGLayer(layer, w, h);
		}
	}

	/// <summary>
	/// offMsgW and onMsgW switch the frame and the text together; Update keeps msgwoff in step with
	/// them.
	/// </summary>
	public static void offMsgW()
	{
		ScriptCGLayer.offCGLayer(msgwcg);
		ScriptMsgWindow.offCGLayerMesW(msgw);
	}
	public static void onMsgW()
	{
		ScriptCGLayer.onCGLayer(msgwcg);
		ScriptMsgWindow.onCGLayerMesW(msgw);
	}
	
	/// <summary>
	/// Character body image, scaled by hiritu instead of being stretched to the screen.
	/// </summary>
	public static void showCGChara(string filename, int layer, int x, int y, float hiritu)
	{
		ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
		if (filename != string.Empty)
		{
			ScriptHisyo.resizeCGLayer(layer, hiritu);
		}
	}

	/// <summary>
	/// Part image centred on the base image: it is shown once to read its size, then shown again
	/// moved left by half the width difference. Example: base 400 wide, part 100, hiritu 1 moves it
	/// 150 left.
	/// </summary>
	public static void showCGChara2(string filename, int baselayer, int layer, int x, int y, float hiritu)
	{
		ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
		
		if (filename != string.Empty)
		{
			float baseW = ScriptHisyo.getCGLayerWidth(baselayer) * hiritu;
			float baseH = ScriptHisyo.getCGLayerHeight(baselayer) * hiritu;

			float filenameW = ScriptHisyo.getCGLayerWidth(layer) * hiritu;
			float filenameH = ScriptHisyo.getCGLayerHeight(layer) * hiritu;

			ScriptHisyo.showCGLayer(filename, layer, (int)(x + 640 - (baseW - filenameW) / 2), 720 - y);

			ScriptHisyo.resizeCGLayer(layer, hiritu);
		}

	}

	/// <summary>
	/// Preloads a part and then switches it off; the blink turns it on when its frame comes up.
	/// </summary>
	public static void loadCGChara2(string filename, int baselayer, int layer, int x, int y, float hiritu)
	{
		showCGChara2(filename, baselayer, layer, x, y, hiritu);
		if (filename != string.Empty)
		{
			ScriptCGLayer.offCGLayer(layer);
		}
	}

	public static void hoseiCGChara(int baselayer, int layer, int x2, int y2)
	{
		ScriptHisyo.hoseiCGChara(baselayer, layer, x2, y2);
	}

	/// <summary>
	/// Records the window id for onMsgW and offMsgW, and puts the indicator at the box's right
	/// edge, 48 above its bottom.
	/// </summary>
	public static void showMsgW(int msgwid, int layer, int x, int y, int w, int h)
	{
		msgw = msgwid;
		ScriptHisyo.showMsgW(msgwid, layer, x, y, w, h);
		indicator_x = x + w;
		indicator_y = y + h - 48;
	}

	public static void setDecoMsgW(int deco, int pal, int col, float size, bool shadow)
	{
		ScriptHisyo.setDecoMsgW(deco, pal, col, size, shadow);
	}
	public static void setDecoMsgW(int deco, int pal, string col, float size, bool shadow)
	{
		ScriptHisyo.setDecoMsgW(deco, pal, col, size, shadow);
	}
	/// <summary>
	/// Style used when the header defines no decoration: colour 0xCFBFFF, size 20, shadow on.
	/// </summary>
	public static void setDecoMsgW()
	{
		setDecoMsgW(1, 1, 0xCFBFFF, 20, true);
	}

	public static void setTextMsgW(int msgwid, string moji, int deco)
	{
		ScriptHisyo.setTextMsgW(msgwid, moji, deco);
	}

	public static void addTextMsgW(int msgwid, string moji, int deco)
	{
		ScriptHisyo.addTextMsgW(msgwid, moji, deco);
	}

	/// <summary>
	/// Creates the indicator layer the first time it is needed, then each frame moves its alpha by
	/// indicator_move. The sign flips once alpha reaches 0.5 or 1.0, which gives a pulse between
	/// about 0.5 and 1.
	/// </summary>
	public static void showIndicator() {
		int x = (int)indicator_x;
		int y = (int)indicator_y;
		// Does nothing until a msgwindow row has set indicatorlayer.
		if (0 < indicatorlayer)
		{
			int cglayeridx1 = ScriptCGLayer.getCGLayerIdx(indicatorlayer);
			if (cglayeridx1 < 0)
			{
				ScriptHisyo.showCGLayer(indicatorfile, indicatorlayer, x, 720 - y);

				cglayeridx1 = ScriptCGLayer.getCGLayerIdx(indicatorlayer);

				indicator_move_start = 1f;
			}

			float a = ScriptCGLayer.getA(cglayeridx1);

			// Flips whenever alpha is at or beyond either end, so the value turns back toward the
			// range on the next frame.
			if (a <= 0.5f || 1.0f <= a)
			{
				indicator_move *= -1;
			}
			ScriptCGLayer.setA(cglayeridx1, a + indicator_move);
		}
	}//showIndicator

	/// <summary>
	/// Gives the indicator slot an empty filename at 0,0, the same call other methods make for an
	/// empty image.
	/// </summary>
	public static void hideIndicator()
	{
		ScriptHisyo.showCGLayer(string.Empty, indicatorlayer, 0, 0);
	}

	/// <summary>
	/// Plays a sound on channel layer. Fade keywords use the same 1, 2 or 3 s timings as showCG; a
	/// fade-out keyword only registers the fade on the sound already on the channel, and Update
	/// stops it at the end.
	/// </summary>
	public static void showSound(int layer, string filename, int loop, string trans)
	{
		// A loop count of 0 is passed on as -1.
		if (loop == 0)
		{
			loop = -1;
		}

		if (trans == "フェードイン" || trans == "フェードイン１" || trans == "フェードイン２" || trans == "フェードイン３")
		{
			float time = 2f;

			if (trans == "フェードイン１")
			{
				time = 1f;
			}
			else if (trans == "フェードイン２")
			{
				time = 2f;
			}
			else if (trans == "フェードイン３")
			{
				time = 3f;
			}

			// The sound starts at volume 0 so the first frame is silent before Update raises it.
			setTrans((int)TRANSMODE.SOUND_FADE_IN, time, layer);

			ScriptHisyo.showSound(filename, layer, loop);
			ScriptAudioSource.setVolume(layer, 0f);
		}
		else if (trans == "フェードアウト" || trans == "フェードアウト１" || trans == "フェードアウト２" || trans == "フェードアウト３")
		{
			float time = 2f;

			if (trans == "フェードアウト１")
			{
				time = 1f;
			}
			else if (trans == "フェードアウト２")
			{
				time = 2f;
			}
			else if (trans == "フェードアウト３")
			{
				time = 3f;
			}

			setTrans((int)TRANSMODE.SOUND_FADE_OUT, time, layer);
		}
		else
		{
			ScriptHisyo.showSound(filename, layer, loop);
		}
	}

	public static void hideSound(int layer)
	{
		ScriptHisyo.hideSound(layer);
	}

	/// <summary>
	/// Writes the current savedata table into slot num, then saves every slot.
	/// </summary>
	public static void saveGameData(int num)
	{
		ScriptSaveData.setHashtable(num, savedata);
		ScriptSaveData.saveAll();
	}

	/// <summary>
	/// Restores a saved slot: reparses its script, moves scenacnt to the saved row and replays the
	/// saved screen records. An empty slot starts a new game instead.
	/// </summary>
	public static void loadGameData(int num)
	{
		ScriptSaveData.loadAll();
		savedata = ScriptSaveData.getHashtable(num);
		
		Debug.Log("sinafile:" + savedata["sinafile"]);
		Debug.Log("anchor:" + savedata["anchor"]);
		Debug.Log("sinaline:" + savedata["sinaline"]);

		// A slot without a script name has never been saved.
		if (savedata["sinafile"] == null)
		{
			//データが一つも保存されていない場合はゲーム開始から始める
			initSystem();
			readScenario(DEFAULT_SCENARIO);
			runScenario(string.Empty);
			return;
		}
		
		//ロード時のロジック

		//値の退避
		Hashtable savedataclone = (Hashtable)savedata.Clone();

		//ゲームシステムの初期化
		initSystem();

		//シナリオの読み込み
		readScenario((string)savedataclone["sinafile"]);

		//アンカーまでシナリオを飛ばす（アンカーの前のセーブはシナリオの始めから数える）
		if ((string)savedataclone["anchor"] == string.Empty)
		{
			// Without an anchor, sinaline counts rows read since the script start, so adding it to
			// sinasta reaches the row after the last one read.
			scenacnt += int.Parse((string)savedataclone["sinaline"]);
		}
		// The copy is needed because savedata still refers to the loaded table, and readScenario
		// just reset its anchor and sinaline.
		int scenacnt1 = txtdata.Length - 1;
		string[] txtcolumn1;
		string txtstr;
		// Scans for the saved anchor row, then skips sinaline rows. Example: anchor at row 40 with
		// sinaline 3 continues at row 44, since runScenario counts rows after the anchor starting
		// from 1.
		while (scenacnt < scenacnt1 && (string)savedataclone["anchor"] != string.Empty)
		{

			// Comment rows are skipped here but still count toward scenacnt.
			txtstr = txtdata[scenacnt++];

			//コメント文は回避
			if (txtstr.IndexOf("//") == 0)
			{
				continue;
			}

			//セルに分割
			txtcolumn1 = txtstr.Split(KUGIRI[0]);

			if (txtcolumn1[0] == "アンカー" && txtcolumn1[1] == (string)savedataclone["anchor"])
			{
				scenacnt += int.Parse((string)savedataclone["sinaline"]);
				break;
			}
		}
		//アンカーによるシナリオのジャンプ処理完了
		
		//レイヤーの復元
		string txtstr1;
		int layercnt;
		string[] data1 = null;
		// Every saved value is split, including sinafile, anchor and sinaline; only values whose
		// column 0 is a known type are replayed.
		foreach (string key1 in savedataclone.Keys)
		{
			txtstr1 = (string)savedataclone[key1];

			txtcolumn1 = txtstr1.Split(KUGIRI[0]);

			// Saved records have 3 or 6 columns; padding to 6 lets viewScenario read columns 3 to
			// 5 as null, which means no voice, no transition and no message.
			if (txtcolumn1.Length < 6)
			{
				string[] txtcolumn2 = new string[6];

				for (layercnt = 0; layercnt < txtcolumn1.Length; layercnt++)
				{
					txtcolumn2[layercnt] = txtcolumn1[layercnt];
				}

				txtcolumn1 = txtcolumn2;
			}

			if (txtcolumn1[0] == "cg" || txtcolumn1[0] == "cgchara" || txtcolumn1[0] == "msgtext" || txtcolumn1[0] == "msgwindow" || txtcolumn1[0] == "sound")
			{
				viewScenario(txtcolumn1);
			}
			else if (txtcolumn1[0] == "msg")
			{
				// The message record is held back and replayed last, because Hashtable order is
				// unspecified and the text needs its window set up first.
				data1 = txtcolumn1;
			}
		}
		if (data1 != null)
		{
			viewScenario(data1);
		}

		//savedataを戻す これがないとロード直後のセーブデータがずれる
		savedata["anchor"] = savedataclone["anchor"];
		// Puts back the position that readScenario reset, so saving right after loading records
		// the loaded position.
		savedata["sinaline"] = savedataclone["sinaline"];
	}//loadGameData

	public static void initGameData()
	{
		ScriptSaveData.deleteAll();
	}//initGameData

	/// <summary>
	/// Clears every image and sound and resets all blink and transition state. This also drops any
	/// pending WAIT, so the caller must start the script again.
	/// </summary>
	public static void initSystem()
	{

		ScriptCGLayer.hideCGLayerAll();
		ScriptAudioSource.stopSoundAll();

		animelayer = new int[LAYERCHARAMAX * LAYERHOSEI];
		animeTimer = new float[LAYERCHARAMAX];
		gBlinkInterval = new float[LAYERCHARAMAX];
		gBlinkChara = -1;

		transMode = new int[TRANSMAX];
		gTransTimer = new float[TRANSMAX];
		transCGLayer = new int[TRANSMAX];
		transTime = new float[TRANSMAX];
		transWork = new float[TRANSMAX];

		//トランジションを初期値に戻す
		for (int i = 0; i < TRANSMAX; i++)
		{
			transMode[i] = (int)TRANSMODE.NONE;
		}

		// Base blink interval for character 0 in seconds; a random 0 to 1 s is added each time.
		animeTimer[0] = 2;

	}

	/// <summary>
	/// Loads the script and parses its header. A marker row opens a section, and each following row
	/// fills sinalayer, sinadir or sinadef by section until the scenario marker. At the end,
	/// savedata gets the file name with position zero, and scenacnt is set to the first script row.
	/// </summary>
	public static void readScenario(string file)
	{

		//--------------------------------
		//TXTの読み込み
		//--------------------------------
		TextAsset txt = null;
		try
		{
			// Resources.Load returns null for a missing asset rather than throwing.
			txt = Resources.Load(file, typeof (TextAsset)) as TextAsset;
		}
		catch
		{
			Debug.Log("シナリオファイルが読み込めませんでした。DEFAULT_SCENARIOを見直して下さい。");
		}
		txtdata = txt.text.Split('\n');
		
		string txtstr;
		string[] txtcolumn;
		
		sinalayer = new Hashtable();
		sinadir = new Hashtable();
		sinadef = new Hashtable();

		//エラーチェック
		string marker = string.Empty;

		int work2 = 0;
		float work3;

		string work4;
		string[] work5;

		int dircnt = 0;

		// Counts every row read, comments included; it is incremented before the break, so a
		// scenario marker at index 9 gives sinasta 10.
		sinasta = 0;

		foreach (string txtdatastr in txtdata)
		{
	
			txtstr = txtdatastr;

			// Rows starting with // are skipped in the header and in the script.
			sinasta++;
			//コメント文は回避
			if (txtstr.IndexOf("//") == 0)
			{
				continue;
			}

			//セルに分割
			txtcolumn = txtstr.Split(KUGIRI[0]);

			// Checks column 0 before the section, so a marker row is never stored as data in the
			// section it ends.
			if (txtcolumn[0] == "marker")
			{
				//ユーザー拡張
				marker = txtcolumn[1];
				if (marker == "scenario") //シナリオ開始を登録したら読み込み開始
				{
					break;
				}
			}
			else if (marker == "layer")
			{

				//ユーザー拡張
				if (int.TryParse(txtcolumn[2], out work2) == false)
				{
					txtcolumn[2] = "0";
					Debug.Log("レイヤー構造番号に数値以外が記述されていますので修正して下さい。");
				}

				// Hashtable.Add throws on a duplicate key, so a name may appear only once in this
				// section, and the same goes for the sections below.
				sinalayer.Add(txtcolumn[1], txtcolumn[2]);

			}
			else if (marker == "directory")
			{

				//ユーザー拡張
				sinadir.Add(txtcolumn[1], txtcolumn[2] + "/" + KUGIRI + txtcolumn[3] + "/" + KUGIRI + dircnt);
				dircnt++;

			}
			else if (marker == "cg")
			{
				
				//ユーザー拡張
				if (float.TryParse(txtcolumn[4], out work3) == false)
				{
					// Non-numeric fields are replaced with defaults so that the int.Parse and
					// float.Parse calls in viewScenario succeed; a warning is logged only when the
					// field was not blank.
					if (txtcolumn[4] != string.Empty)
					{
						Debug.Log("◎画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
					}
					txtcolumn[4] = "0";
				}
				
				if (float.TryParse(txtcolumn[5], out work3) == false)
				{
					if (txtcolumn[5] != string.Empty)
					{
						Debug.Log("◎画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
					}
					txtcolumn[5] = "0";
				}

				// Column 0 becomes the section type, which viewScenario later reads as the kind of
				// asset.
				txtcolumn[0] = marker;
				txtstr = string.Join(KUGIRI, txtcolumn);

				sinadef.Add(txtcolumn[1] + KUGIRI + txtcolumn[2], txtstr);

			}
			else if (marker == "cgchara")
			{
				
				//ユーザー拡張
				if (float.TryParse(txtcolumn[7], out work3) == false)
				{
					if (txtcolumn[7] != string.Empty)
					{
						Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の目のX座標が数値ではありません");
					}

					txtcolumn[7] = "0";
				}

				if (float.TryParse(txtcolumn[8], out work3) == false)
				{
					if (txtcolumn[8] != string.Empty)
					{
						Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の目のY座標が数値ではありません");
					}
					txtcolumn[8] = "0";
				}

				if (float.TryParse(txtcolumn[11], out work3) == false)
				{
					if (txtcolumn[11] != string.Empty)
					{
						Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の口のX座標が数値ではありません");
					}
					txtcolumn[11] = "0";
				}

				if (float.TryParse(txtcolumn[12], out work3) == false)
				{
					if (txtcolumn[12] != string.Empty)
					{
						Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の口のY座標が数値ではありません");
					}
					txtcolumn[12] = "0";
				}

				// Scale defaults to 1.0 and the vertical offset to 0, silently.
				if (float.TryParse(txtcolumn[13], out work3) == false)
				{
					txtcolumn[13] = "1.0";
				}

				if (float.TryParse(txtcolumn[14], out work3) == false)
				{
					txtcolumn[14] = "0";
				}

				// Only warns; viewScenario later parses this lookup for the same name.
				if (sinalayer[txtcolumn[1]] == null)
				{
					Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のレイヤー設定がされていません");
				}

				txtcolumn[0] = marker;
				txtstr = string.Join(KUGIRI, txtcolumn);

				sinadef.Add(txtcolumn[1] + KUGIRI + txtcolumn[2], txtstr);

			}
			else if (marker == "msgwindow")
			{

				//ユーザー拡張
				work4 = (string)sinadir[txtcolumn[1]];
				// The directory section has to come before this one in the header.
				if (work4 == null)
				{
					Debug.Log(txtcolumn[1] + "のフォルダー設定が行われていません");
					return;
				}
				work5 = work4.Split(KUGIRI[0]);

				if (float.TryParse(txtcolumn[4], out work3) == false)
				{
					if (txtcolumn[4] != string.Empty)
					{
						Debug.Log("◎メッセージウィンドウ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
					}
					txtcolumn[4] = "0";
				}
				
				if (float.TryParse(txtcolumn[5], out work3) == false)
				{
					if (txtcolumn[5] != string.Empty)
					{
						Debug.Log("◎メッセージウィンドウ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
					}
					txtcolumn[5] = "0";
				}


				txtcolumn[0] = marker;
				txtstr = string.Join(KUGIRI, txtcolumn);

				sinadef.Add(txtcolumn[1] + KUGIRI + txtcolumn[2], txtstr);

			}
			else if (marker == "msgtext")
			{
				
				//ユーザー拡張
				if (int.TryParse(txtcolumn[3], out work2) == false)
				{
					if (txtcolumn[3] != string.Empty)
					{
						Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のフォントサイズが数値ではありません");
					}
					txtcolumn[3] = "0";
				}

				if (float.TryParse(txtcolumn[4], out work3) == false)
				{
					if (txtcolumn[4] != string.Empty)
					{
						Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
					}
					txtcolumn[4] = "0";
				}
				
				if (float.TryParse(txtcolumn[5], out work3) == false)
				{
					if (txtcolumn[5] != string.Empty)
					{
						Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
					}
					txtcolumn[5] = "0";
				}
					
				if (float.TryParse(txtcolumn[6], out work3) == false)
				{
					if (txtcolumn[6] != string.Empty)
					{
						Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の幅が数値ではありません");
					}
					txtcolumn[6] = "0";
				}
					
				if (float.TryParse(txtcolumn[7], out work3) == false)
				{
					if (txtcolumn[7] != string.Empty)
					{
						Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の高さが数値ではありません");
					}
					txtcolumn[7] = "0";
				}

				txtcolumn[0] = marker;
				txtstr = string.Join(KUGIRI, txtcolumn);
				
				sinadef.Add(txtcolumn[1] + KUGIRI + txtcolumn[2], txtstr);

			}
			else if (marker == "decolation")
			{
				
				//ユーザー拡張

				txtcolumn[0] = marker;
				txtstr = string.Join(KUGIRI, txtcolumn);

				// The decoration key uses the fixed word decolation in place of a name;
				// viewScenario looks up the speaker's entry first, then the one with an empty
				// name.
				sinadef.Add("decolation" + KUGIRI + txtcolumn[1], txtstr);

			}
			else if (marker == "sound")
			{
				//ユーザー拡張
				if (int.TryParse(txtcolumn[4], out work2) == false)
				{
					if (txtcolumn[4] != string.Empty)
					{
						Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のループ回数が数値ではありません");
					}
					// A blank loop field defaults to 1 here; showSound turns 0 into -1.
					txtcolumn[4] = "1";
				}

				if (float.TryParse(txtcolumn[5], out work3) == false)
				{
					if (txtcolumn[5] != string.Empty)
					{
						Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
					}
					txtcolumn[5] = "0";
				}
				
				if (float.TryParse(txtcolumn[6], out work3) == false)
				{
					if (txtcolumn[6] != string.Empty)
					{
						Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
					}
					txtcolumn[6] = "0";
				}

				if (float.TryParse(txtcolumn[7], out work3) == false)
				{
					if (txtcolumn[7] != string.Empty)
					{
						Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のZ座標が数値ではありません");
					}
					txtcolumn[7] = "0";
				}

				txtcolumn[0] = marker;
				txtstr = string.Join(KUGIRI, txtcolumn);

				sinadef.Add(txtcolumn[1] + KUGIRI + txtcolumn[2], txtstr);
			}
		}

		//セーブデータ保存呼び出しにてセーブデータを配列に保存する役割
		savedata["sinafile"] = file;
		// A new script starts with no anchor and row count 0, the state loadGameData reads as
		// count from sinasta.
		savedata["anchor"] = string.Empty;
		savedata["sinaline"] = "0";

		//シナリオの読み始め位置を決定する
		scenacnt = sinasta;

		return;

	}//readScenario

	/// <summary>
	/// Executes script rows from scenacnt until one needs the player or time: a key-wait row, a
	/// wait row (resumed by Update) or a row whose viewScenario call shows a message. The anchorstr
	/// argument is not read.
	/// </summary>
	public static void runScenario(string anchorstr)
	{
		// Calls that arrive during a run return at once rather than running rows twice.
		if(grunScenario){
			return;
		}
		grunScenario = true;

		string txtstr;
		string[] txtcolumn;

		// Stops before the last element of the split, so the last line of the file is never run.
		int scenacnt1 = txtdata.Length - 1;

		//--------------------------------
		//テキストデータの最後まで続ける
		//--------------------------------

		try
		{
			// Every row read, comments included, adds one to savedata sinaline; loadGameData
			// relies on this count.
			while (scenacnt < scenacnt1)
			{
				//--------------------------------
				//テキストデータの読み出し
				//--------------------------------
				txtstr = txtdata[scenacnt++];
			
				//セーブデータのシナリオの行数を足す処理
				savedata["sinaline"] = string.Empty + (int.Parse((string)savedata["sinaline"]) + 1);
		
				//コメント文は回避
				if (txtstr.IndexOf("//") == 0)
				{
					continue;
				}
			
				//セルに分割
				txtcolumn = txtstr.Split(KUGIRI[0]);
			
				// An anchor row becomes the new save reference point and restarts the row count.
				if (txtcolumn[0] == "アンカー")
				{
					savedata["anchor"] = txtcolumn[1];
					savedata["sinaline"] = "0";
				}
				else if (txtcolumn[0] == "キー入力待ち")
				{
					// scenacnt already points past this row, so the next call starts after it.
					break;
				}
				else if (txtcolumn[0] == "ウェイト")
				{
					// Seconds come from column 1; the slot has no layer.
					setTrans((int)TRANSMODE.WAIT, float.Parse(txtcolumn[1]));
					break;
				}
				else if (txtcolumn[0] == "移動")
				{
					// The run continues from the anchor row itself, so that row also updates the
					// save position.
					gotoanchor(txtcolumn[1]);
				}
				else
				{
					//--------------------------------
					//表示登録
					//--------------------------------
					if (viewScenario(txtcolumn))
					{
						// Stops after a message so the player can read it.
						break;
					}
				}
			}
		}
		finally
		{
			//行の処理で例外が起きても次から実行できるようにする
			grunScenario = false;
		}

	}//runScenario

	/// <summary>
	/// Searches forward from the current row for an anchor row with this name and moves scenacnt
	/// onto it. Anchors earlier in the script are not found, and scenacnt stays unchanged when none
	/// matches.
	/// </summary>
	public static void gotoanchor(string anchor)
	{
		int scenacnt1 = scenacnt;
		int scenacnt2 = txtdata.Length - 1;

		while (scenacnt1 < scenacnt2)
		{

			string txtstr = txtdata[scenacnt1++];

			//アンカーの行から続ける
			string[] txtcolumn = txtstr.Split(KUGIRI[0]);
			if (txtcolumn[0] == "アンカー" && txtcolumn[1] == anchor)
			{
				// scenacnt1 was already advanced past the match, so subtracting one points at the
				// anchor row.
				scenacnt = scenacnt1 - 1;
				break;
			}
		}
	}//gotoanchor

	/// <summary>トランジションを設定する</summary>
	public static void setTrans(int tmode, float timer, int cglayer)
	{
		//空いているトランジションを調べる
		int i = -1;
		// Takes the first free slot; i equals TRANSMAX when every slot is busy.
		for (i = 0; i < TRANSMAX; i++)
		{
			if (transMode[i] == (int)TRANSMODE.NONE)
			{
				break;
			}
		}

		if (i >= TRANSMAX)
		{
			Debug.Log("同時トランジションが多すぎます");
			return;
		}

		// The total time is kept with the countdown, so Update can work out the fraction done.
		transMode[i] = tmode;
		gTransTimer[i] = timer;
		transCGLayer[i] = cglayer;
		transTime[i] = timer;
    }//setTrans

	/// <summary>
	/// Form with no target, used by WAIT.
	/// </summary>
	public static void setTrans(int tmode, float timer)
	{
		setTrans(tmode, timer, -1);
	}//setTrans

	/// <summary>
	/// Sets every active timer to zero, so each transition finishes on the next Update with its
	/// normal end action (hide, stop or resume). Returns how many were active.
	/// </summary>
	public static int skipTransAll()
	{
		//トランジションを初期値に戻す
		int ret = 0;
		for (int i = 0; i < TRANSMAX; i++)
		{
			if (transMode[i] != (int)TRANSMODE.NONE)
			{
				gTransTimer[i] = 0;
				ret++;
			}
		}
		return ret;
	}//skipTransAll

	/// <summary>
	/// Runs one display row: column 1 names a directory and layer, column 2 picks a definition,
	/// column 3 is a voice file, column 4 a transition or add, and column 5 the message text.
	/// Returns true only when a message was shown, which makes runScenario stop.
	/// </summary>
	public static bool viewScenario(string[] txtcolumn)
	{

		string work1;

		string filename;

		string[] filedir = null;
		string[] syosai = null;

		string type;
		int layer1;

		string[] work5;

		int x = 0;
		int y = 0;
		int w = 0;
		int h = 0;

		type = string.Empty;

		// Without a name, or with a name but no id, type stays empty and only the message part
		// below runs.
		if (txtcolumn[1] != string.Empty)
		{
			work1 = (string)sinadir[txtcolumn[1]];
			if (work1 == null)
			{
				Debug.Log(txtcolumn[1] + "のフォルダー設定が行われていません");
				return false;
			}
			filedir = work1.Split(KUGIRI[0]);

			if (txtcolumn[2] != string.Empty)
			{
				// The name and id must have a definition, because the split follows straight after
				// the lookup.
				work1 = (string)sinadef[txtcolumn[1] + KUGIRI + txtcolumn[2]];
				syosai = work1.Split(KUGIRI[0]);
				type = syosai[0];
			}
		}

		if (type == "cg")
		{

			// An empty file field gives an empty filename, which clears the layer.
			if (syosai[3] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[3];
			}
			x = int.Parse(syosai[4]);
			y = int.Parse(syosai[5]);

			// Each script layer keeps one record in savedata, so showing a new image on it
			// replaces the record that loadGameData replays.
			int layer = int.Parse((string)sinalayer[txtcolumn[1]]);

			//ユーザー拡張
			savedata["layer" + layer] = type + KUGIRI + txtcolumn[1] + KUGIRI + txtcolumn[2];

			showCG(filename, layer * LAYERHOSEI, x, y, txtcolumn[4]);

		}
		else if (type == "cgchara")
		{

			// Always character 0, the only blink slot.
			int chari = 0;

			if (syosai[3] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[3];
			}

			int layer_1 = int.Parse((string)sinalayer[txtcolumn[1]]);

			//ユーザー拡張
			savedata["layer" + layer_1] = type + KUGIRI + txtcolumn[1] + KUGIRI + txtcolumn[2];

			float hiritu = float.Parse(syosai[13]);
			float siroY = float.Parse(syosai[14]);

			// Body goes on the base slot, raised by the vertical offset in column 14.
			showCGChara(filename, layer_1 * LAYERHOSEI, 0, (int)(0 + siroY), hiritu);
			animelayer[chari * LAYERHOSEI + 0] = layer_1 * LAYERHOSEI;

			int mesx = int.Parse(syosai[7]);
			int mesy = int.Parse(syosai[8]);
			hiritu = float.Parse(syosai[13]);

			if (syosai[4] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[4];
			}

			// Columns 4, 5 and 6 go to slots +3 (shown), +2 and +1 (loaded hidden), all placed at
			// the eye offset from columns 7 and 8; animelayer entries 1 to 3 record them for the
			// blink.
			showCGChara2(filename, layer_1 * LAYERHOSEI, layer_1 * LAYERHOSEI + 3, x + mesx, (int)(y + siroY + mesy), hiritu);
			animelayer[chari * LAYERHOSEI + 1] = layer_1 * LAYERHOSEI + 3;

			if (syosai[5] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[5];
			}

			loadCGChara2(filename, layer_1 * LAYERHOSEI, layer_1 * LAYERHOSEI + 2, x + mesx, (int)(y + siroY + mesy), hiritu);
			animelayer[chari * LAYERHOSEI + 2] = layer_1 * LAYERHOSEI + 2;

			if (syosai[6] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[6];
			}

			loadCGChara2(filename, layer_1 * LAYERHOSEI, layer_1 * LAYERHOSEI + 1, x + mesx, (int)(y + siroY + mesy), hiritu);
			animelayer[chari * LAYERHOSEI + 3] = layer_1 * LAYERHOSEI + 1;

			// filename here is column 6; without it the interval is set so large that this
			// character never blinks.
			if (filename == string.Empty)
			{
				//目の画像なし
				gBlinkInterval[chari] = 1000000000;
			}
			else
			{
				gBlinkInterval[chari] = animeTimer[chari] + UnityEngine.Random.value;
			}
			
			mesx = int.Parse(syosai[11]);
			mesy = int.Parse(syosai[12]);
			hiritu = float.Parse(syosai[13]);

			if (syosai[9] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[9];
			}

			// Columns 9 and 10 go to slots +4 (shown) and +5 (hidden) at the offset from columns
			// 11 and 12.
			showCGChara2(filename, layer_1 * LAYERHOSEI, layer_1 * LAYERHOSEI + 4, x + mesx, (int)(y + siroY + mesy), hiritu);
			animelayer[chari * LAYERHOSEI + 4] = layer_1 * LAYERHOSEI + 4;

			if (syosai[10] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[10];
			}

			loadCGChara2(filename, layer_1 * LAYERHOSEI, layer_1 * LAYERHOSEI + 5, x + mesx, (int)(y + siroY + mesy), hiritu);
			animelayer[chari * LAYERHOSEI + 5] = layer_1 * LAYERHOSEI + 5;

		}
		else if (type == "msgtext")
		{

			x = int.Parse(syosai[4]);
			y = int.Parse(syosai[5]);
			w = int.Parse(syosai[6]);
			h = int.Parse(syosai[7]);

			layer1 = int.Parse((string)sinalayer[txtcolumn[1]]);

			//ユーザー拡張
			savedata["msgtext"] = type + KUGIRI + txtcolumn[1] + KUGIRI + txtcolumn[2];

			// Text box definition: lays out message window 1, and an empty message clears the text
			// without stopping the script.
			showMsgW(1, layer1 * LAYERHOSEI, x, y, w, h);
			if (txtcolumn[5] == string.Empty)
			{
				setTextMsgW(1, string.Empty, 1);
				return false;
			}
		}
		else if (type == "msgwindow")
		{

			//ユーザー拡張
			if (syosai[3] == string.Empty)
			{
				filename = string.Empty;
			}
			else
			{
				filename = filedir[0] + syosai[3];
			}
			
			x = int.Parse(syosai[4]);
			y = int.Parse(syosai[5]);
			w = int.Parse(syosai[6]);
			h = int.Parse(syosai[7]);

			layer1 = int.Parse((string)sinalayer[txtcolumn[1]]);

			// The indicator uses the slot right after the window frame.
			indicatorlayer = layer1 * LAYERHOSEI + 1;

			//ユーザー拡張
			savedata["layer" + layer1] = type + KUGIRI + txtcolumn[1] + KUGIRI + txtcolumn[2];

			showCGMsgW(filename, layer1 * LAYERHOSEI, x, y, w, h);
				
		}
		else if (type == "sound")
		{

			// Background sound plays on the directory's channel, its running index; only the
			// latest sound row is kept for loading.
			filename = filedir[0] + syosai[3];
			savedata["sound"] = type + KUGIRI + txtcolumn[1] + KUGIRI + txtcolumn[2];

			int loop = int.Parse(syosai[4]);

			int layer1x = int.Parse(filedir[2]);

			showSound(layer1x, filename, loop, txtcolumn[4]);
		}

		// Showing a message picks the speaker's decoration, adds or replaces the text, plays an
		// optional voice on the same channel as the directory's sounds, and records the message
		// for loading.
		if (txtcolumn[5] != string.Empty && txtcolumn[5] != null)
		{
			string mes = txtcolumn[5];

			// Falls back to the decoration with an empty name, and then to the fixed default.
			work1 = (string)sinadef["decolation" + KUGIRI + txtcolumn[1]];
			if (work1 == null)
			{
				work1 = (string)sinadef["decolation" + KUGIRI + string.Empty];
			}
			
			if (work1 == null)
			{
				setDecoMsgW();
			}
			else
			{
				work5 = work1.Split(KUGIRI[0]);

				// Only the palette (column 2) and colour string (column 3) are taken from the
				// definition.
				setDecoMsgW(1, int.Parse(work5[2]), work5[3], 20, true);
			}

			if (txtcolumn[4] == "add")
			{
				//追加
				addTextMsgW(1, mes, 1);
				
			}
			else
			{
				setTextMsgW(1, mes, 1);
				
			}

			if (txtcolumn[3] != string.Empty)
			{
				filename = filedir[1] + txtcolumn[3];

				// Voice files come from the directory's second folder.
				int layer_2 = int.Parse(filedir[2]);

				showSound(layer_2, filename, 1, string.Empty);
				
			}

			//ユーザー拡張
			savedata["msg"] = "msg" + KUGIRI + txtcolumn[1] + KUGIRI + string.Empty + KUGIRI + txtcolumn[3] + KUGIRI + string.Empty + KUGIRI + txtcolumn[5];

			//メッセージ表示したかどうかを判定したかったのでここにメッセージを表示する箇所に返り値を持たせる
			return true;
		}
		// Rows without a message let runScenario go on to the next row.
		return false;
	}
}
