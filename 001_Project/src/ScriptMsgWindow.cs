/*
 * Types text into up to 20 message windows one character at a time, on top of the ScriptText pool.
 * Each window owns 30 text indices split into 10 lines of three: the first index holds the line's
 * text and the second holds its black shadow. addMesW claims a line, styles it from a decoration
 * slot and stores the string as pending. Update then calls nextMesW for every window each 0.038
 * seconds, which moves one character or tag onto the current line and opens the next line when the
 * text would pass the window width.
 */
using UnityEngine;

public class ScriptMsgWindow : MonoBehaviour
{
	
	const int MAXMSGWINDOW = 20;
	/// <summary>
	/// Window msgwid owns the indices from MAXTEXTID * msgwid onward, so window 2 has its lines at
	/// 60, 63, ..., 87.
	/// </summary>
	const int MAXTEXTID = 30;

	const int MAXDECO = 20;
	
	static float[] gmsgwX;
	static float[] gmsgwY;
	static float[] gmsgwW;
	static float[] gmsgwH;

	/// <summary>
	/// An entry holds its own index while that line is in use and -1 while it is free; only the
	/// first index of each line is ever marked.
	/// </summary>
	static int[] gmsgwTextId;
	static int[] gmsgwLayer;

	static Color[] gcolpal;
	/// <summary>
	/// Palette index per decoration; addMesW uses it both as the font number and as the gcolpal
	/// index.
	/// </summary>
	static int[] decoPal;
	static float[] decoSizeW;
	static float[] decoSizeH;
	static bool[] decoShadow;
	
	static string[] gaddText;
	static int[] gaddTextid;
	static int[] gaddDecoid;

	//------------
	static string[] TAGKUGIRI = new string[]{ "<", ">"};

	/// <summary>
	/// Update refills this to 0.038 instead of carrying the overshoot, so at most one step per
	/// window runs per frame.
	/// </summary>
	static float gTimer = 0.038f;


	public static void addHtml5MesW(int msgwid, string moji)
	{
		moji += "<>";
		string[] array = moji.Split(TAGKUGIRI, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			Debug.Log("i=" + i + "/" + array[i]);
		}
	}

	
	public static void setRectMesW(int msgwid, float x, float y, float w, float h)
	{
		if (msgwid < 0 || (MAXMSGWINDOW-1) < msgwid)
		{
			Debug.Log("meswid error:" + msgwid);
			return;
		}
		
		gmsgwX[msgwid] = x;
		gmsgwY[msgwid] = y;
		gmsgwW[msgwid] = w;
		gmsgwH[msgwid] = h;
		
	}
	
	/// <summary>
	/// Empties all three texts of every used line, frees those lines and drops the pending text so
	/// Update stops typing here; the objects keep their place and visibility.
	/// </summary>
	public static void clearMesW(int msgwid)
	{
		for (int i = 0; i < 10; i++)
		{
			if (gmsgwTextId[MAXTEXTID * msgwid + i * 3] != -1)
			{
				int textid = MAXTEXTID * msgwid + i * 3;
				ScriptText.setStr(textid + 0, string.Empty);
				ScriptText.setStr(textid + 1, string.Empty);
				ScriptText.setStr(textid + 2, string.Empty);
				gmsgwTextId[textid + 0] = -1;
			}
		}		
		gaddTextid[msgwid] = -1;
		gaddText[msgwid] = string.Empty;
	}
	
	public static void setColPal(int palid, float r, float g, float b, float a)
	{
		if (palid < 0 || ScriptText.getMaxFont() <= palid)
		{
			Debug.Log("palid error:" + palid);
			return;
		}
		
		gcolpal[palid] = new Color(r, g, b, a);
		
	}
	
	public static void setColPal(int palid, float r, float g, float b)
	{
		setColPal(palid, r, g, b, 1.0f);
		
	}

	public static void setDecoPal(int decoid, int palid)
	{
		if (palid < 0 || ScriptText.getMaxFont() <= palid)
		{
			Debug.Log("palid error:" + palid);
			return;
		}
		decoPal[decoid] = palid;
	}

	public static void setDecoSize(int decoid, float w, float h)
	{
		decoSizeW[decoid] = w;
		decoSizeH[decoid] = h;
	}

	public static void setDecoShadow(int decoid, bool shadow)
	{
		decoShadow[decoid] = shadow;
	}

	/// <summary>
	/// Claims the first free line, styles and places it, and stores moji as pending; nothing
	/// appears until nextMesW types it. With all 10 lines taken it logs and stores nothing, and any
	/// text still pending is replaced.
	/// </summary>
	public static void addMesW(int msgwid, string moji, int decoid, string rubi)
	{
		int i;
		int textId = -1;
		int textIdShadow = 0;

		int next_textId_w = gaddTextid[msgwid];
		
		textId = -1;
		for (i = 0; i < 10; i++)
		{
			if (gmsgwTextId[MAXTEXTID * msgwid + i * 3] == -1)
			{
				textId = MAXTEXTID * msgwid + i * 3;
				textIdShadow = textId + 1;
				gmsgwTextId[MAXTEXTID * msgwid + i * 3] = textId;
				break;
			}
		}
		if (textId == -1)
		{
			Debug.Log("MAXTEXTID are insufficient.");
			return;
		}
		
		int fontNum = decoPal[decoid];
		ScriptText.setFontNum(textId, fontNum);
		
		ScriptText.setCol(textId, gcolpal[fontNum]);
		
		ScriptText.setScale(textId, decoSizeW[decoid], decoSizeH[decoid]);
		
		float px;
		float py;
		float pz;
		if (0 < gmsgwLayer[msgwid])
		{
			int layer = gmsgwLayer[msgwid];
			int cgLayerIdx = ScriptCGLayer.getCGLayerIdx(layer);
			
			float camw = ScriptCGLayer.getCamLayerW(layer, 20.0f);
			ScriptText.setScale(textId, camw, camw);
			
			px = ScriptCGLayer.getCamLayerX(layer, gmsgwX[msgwid]);
			// With no earlier line, the text starts at the window's Y, passed as 720 - Y.
			// Otherwise it goes 1.5 line heights below the previous line, so a line at y 10 with
			// height 2 puts the new one at 7.
			if (next_textId_w < 0)
			{
				py = ScriptCGLayer.getCamLayerY(layer, 720.0f - gmsgwY[msgwid]);
			}
			else
			{
				float texth = ScriptText.getH(next_textId_w) * 1.5f;
				float oldpy = ScriptText.getY(next_textId_w);
				py = oldpy - texth;
			}
			pz = ScriptCGLayer.getCamLayerZ(layer);
			ScriptText.setXYZ(textId, px, py, pz);
		}
		else
		{
			px = ScriptUtility.getPixToVecX((int)gmsgwX[msgwid]);
			py = ScriptUtility.getPixToVecY((int)gmsgwY[msgwid]);
			ScriptText.setXY(textId, px, py);
		}
		
		// The shadow is copied from the main text, given the shadow font and black, and parented
		// to the main text so it follows it. Its local offset (0.1, -0.1) and its z raised by 2.5
		// are set after parenting because they are relative to the parent.
		if (decoShadow[decoid] == true)
		{
			ScriptText.parentDefault(textIdShadow);
			ScriptText.copyAtoB(textId, textIdShadow);
			ScriptText.setFontShadowNum(textIdShadow, fontNum);
			ScriptText.setCol(textIdShadow, 0.0f, 0.0f, 0.0f, 1.0f);
			ScriptText.parentA_childB(textId, textIdShadow);
			pz = ScriptText.getZ(textIdShadow) + 2.5f;
			ScriptText.setXYZ(textIdShadow, 0.1f, -0.1f, pz);
		}
		
		gaddText[msgwid] = moji;
		gaddTextid[msgwid] = textId;
		gaddDecoid[msgwid] = decoid;
		
	}
	
	public static int getAddTextLenMesW(int msgwid)
	{
		return gaddText[msgwid].Length;
	}
	
	public static void drawAllMesW(int msgwid)
	{
		while (getAddTextLenMesW(msgwid) > 0)
		{
			nextMesW(msgwid);
		}
	}

	/// <summary>
	/// One typing step: takes the first pending character, or a whole &lt;...&gt; tag, and appends
	/// it to the current line. br opens a new line, rubi only logs its parts, and any other tag is
	/// dropped. If the line would reach the window width, the character is taken off again, a new
	/// line is made 1.5 heights lower and the character goes back in front of the pending text.
	/// </summary>
	public static void nextMesW(int msgwid)
	{
		if (gaddText[msgwid].Length < 1)
		{
			return;
		}
		
		string addone;
		addone = gaddText[msgwid].Substring(0, 1);

		string control = string.Empty;
		if (addone == "<")
		{
			addone = string.Empty;

			// With "<br>abc" pending, struntil is 3, control is "br" and the pending text becomes
			// "abc".
			int struntil = gaddText[msgwid].IndexOf (">");
			if (struntil == -1)
			{
				Debug.Log ("閉じタグがありません");
				// 閉じタグがなければ文字列の最後までをタグとする
				struntil = gaddText[msgwid].Length;
				// With '>' appended, the cut below takes the whole rest as the tag and leaves the
				// pending text empty instead of going out of range.
				gaddText[msgwid] += ">";
			}
			control = gaddText[msgwid].Substring(1, struntil - 1);
			// 切り出されたタグを除いた残りの文字列を代入
			gaddText[msgwid] = gaddText[msgwid].Substring(struntil + 1, gaddText[msgwid].Length - struntil - 1);
			if (control == "br")
			{

			}
			else if (control == "rubi")
			{
				int rt1stpos = gaddText[msgwid].IndexOf ("<rt>");
				if (rt1stpos == -1)
				{
					Debug.Log ("<rubi>に<rt>タグがありません");
				}
				else
				{
					Debug.Log (gaddText[msgwid].Substring(0, rt1stpos));
				}
				
				int rtuntil = gaddText[msgwid].IndexOf ("</rt>");
				if (rtuntil == -1)
				{
					Debug.Log ("<rubi>に閉じ</rt>タグがありません");
				}
				else if (rt1stpos != -1)
				{
					Debug.Log (gaddText[msgwid].Substring(rt1stpos + 4, rtuntil - rt1stpos - 4));
				}

				int rubiendpos = gaddText[msgwid].IndexOf ("</rubi>");
				if(rubiendpos == -1){
				 	Debug.Log ("<rubi>に閉じタグがありません");
				}
			}
			else
			{
				return;
			}
		}
		else
		{
			gaddText[msgwid] = gaddText[msgwid].Substring(1, gaddText[msgwid].Length - 1);
		}
		
		// calculate last add text width.
		int textId;
		int textIdShadow;
	
		textId = gaddTextid[msgwid];
		textIdShadow = textId + 1;
		int decoId = gaddDecoid[msgwid];
		string oldmoji = ScriptText.getStr(textId);
		ScriptText.addStr(textId, addone);
		if (decoShadow[decoId] == true)
		{
			ScriptText.addStr(textIdShadow, addone);
		}

		if (control != "br")
		{
			float px = ScriptText.getX(textId);
			float sw = ScriptText.getW(textId);

			
			int layer = gmsgwLayer[msgwid];
			float phx = ScriptCGLayer.getCamLayerX(layer, gmsgwX[msgwid]);
			float phw = ScriptCGLayer.getCamLayerW(layer, gmsgwW[msgwid]);
			
			// Offset from the window's left edge to the end of the text, in layer units: with
			// window x 2, text x 2 and width 9.5 against a window width of 10 the character stays;
			// with width 10 the line wraps.
			float dpx = px - phx + sw;
			if (dpx < phw)
			{
				return;
			}
			else
			{
				// return str.
				ScriptText.setStr(textId, oldmoji);
				if (decoShadow[decoId] == true)
				{
					ScriptText.setStr(textIdShadow, oldmoji);
				}
			}
		}
		
		
		// create nextText.
		int next_text = textId + 3;
		int next_text_shadow = next_text + 1;
		// From the last line, index 87 in window 2, next_text is 90 = 30 * 3, which is outside the
		// block, so no line is opened.
		if (MAXTEXTID * (msgwid + 1) <= next_text || gmsgwTextId[next_text] != -1)
		{
			Debug.Log("next_textid error");
			return;
		}
		ScriptText.copyAtoB(textId, next_text);
		gmsgwTextId[next_text] = next_text;

		float pz;
		if (decoShadow[decoId] == true)
		{
			ScriptText.parentDefault(next_text_shadow);
			ScriptText.copyAtoB(next_text, next_text_shadow);
			ScriptText.setFontShadowNum(next_text_shadow, decoPal[decoId]);
			ScriptText.setCol(next_text_shadow, 0.0f, 0.0f, 0.0f, 1.0f);
			ScriptText.parentA_childB(next_text, next_text_shadow);
			pz = ScriptText.getZ(next_text_shadow) + 2.5f;
			ScriptText.setXYZ(next_text_shadow, 0.1f, -0.1f, pz);
			ScriptText.setStr(next_text_shadow, string.Empty);
		}

		int layer1 = gmsgwLayer[msgwid];
		float px1 = ScriptCGLayer.getCamLayerX(layer1, gmsgwX[msgwid]);
		float texth = ScriptText.getH(textId) * 1.5f;
		float oldpy = ScriptText.getY(textId);
		float py = oldpy - texth;
		ScriptText.setXY(next_text, px1, py);
		ScriptText.setStr(next_text, string.Empty);
		
		// save addTextId.
		gaddText[msgwid] = addone + gaddText[msgwid];
		gaddTextid[msgwid] = next_text;
		
	}
	
	public static void setCGLayerMesW(int msgwid, int layer)
	{
		gmsgwLayer[msgwid] = layer;
		
	}
	
	public static void offCGLayerMesW(int msgwid)
	{
		for (int i = 0; i < 10; i++)
		{
			ScriptText.offActiveObj(MAXTEXTID * msgwid + i * 3 + 0);
			ScriptText.offActiveObj(MAXTEXTID * msgwid + i * 3 + 1);
		}
		
	}
	
	public static void onCGLayerMesW(int msgwid)
	{
		for (int i = 0; i < 10; i++)
		{
			ScriptText.onActiveObj(MAXTEXTID * msgwid + i * 3 + 0);
			ScriptText.onActiveObj(MAXTEXTID * msgwid + i * 3 + 1);
		}
		
	}
	
	/// <summary>
	/// Every static method indexes these arrays, so none may run before this Start; too few
	/// ScriptText objects are only logged.
	/// </summary>
	void Start()
	{
		
		if (ScriptText.getMaxObj() < MAXMSGWINDOW * MAXTEXTID)
		{
			Debug.Log("ScriptText.MAXOBJ are insufficient.");
		}
		
		gmsgwX = new float[MAXMSGWINDOW];
		gmsgwY = new float[MAXMSGWINDOW];
		gmsgwW = new float[MAXMSGWINDOW];
		gmsgwH = new float[MAXMSGWINDOW];
		
		gmsgwTextId = new int[MAXMSGWINDOW * MAXTEXTID];
		gmsgwLayer = new int[MAXMSGWINDOW];

		gcolpal = new Color[ScriptText.getMaxFont()];
		decoPal = new int[MAXDECO];
		decoSizeW = new float[MAXDECO];
		decoSizeH = new float[MAXDECO];
		decoShadow = new bool[MAXDECO];
		
		gaddText = new string[MAXMSGWINDOW];
		gaddTextid = new int[MAXMSGWINDOW];
		gaddDecoid = new int[MAXMSGWINDOW];
		
		for (int i = 0; i < MAXMSGWINDOW * MAXTEXTID; i++)
		{
			gmsgwTextId[i] = -1;
		}
		
		for (int i = 0; i < MAXDECO; i++)
		{
			decoSizeW[i] = 1.0f;
			decoSizeH[i] = 1.0f;
		}
		for (int i = 0; i < MAXMSGWINDOW; i++)
		{
			gaddText[i] = string.Empty;
			gaddTextid[i] = -1;
			gmsgwLayer[i] = -1;
		}
		
	}

	void Update()
	{

		gTimer -= Time.deltaTime;
		if (gTimer < 0.0f)
		{
			for (int i = 0; i < MAXMSGWINDOW; i++)
			{
				nextMesW(i);
			}

			gTimer = 0.038f;
		}
		
	}
	
}
