/*
 * Wraps 600 pool objects as text slots, each with a TextMesh and a MeshRenderer, and maps a text
 * index to its ScriptObject index through gobj. configure fills five font slots with resource
 * paths and a size of 80; setFontNum and setFontShadowNum load a slot's font and a material from
 * the same path. Sizes are stored divided by 10 so that getW and getH can estimate text extent
 * without rendering, which ScriptMsgWindow uses for wrapping and line spacing. Start creates every
 * object and needs ScriptObject's camera already registered.
 */
using UnityEngine;

public class ScriptText : MonoBehaviour
{
	const int MAXFONT = 5;
	const int MAXOBJ = 600;
	const bool FLAGINIT = true;
	
	// define.
	static Color DEFCOLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	// var.
	static int [] gobj;

	static TextMesh[] gtxtmesh;
	static MeshRenderer[] gmeshrend;

	/// <summary>
	/// Per text index, the loaded font path and its size divided by 10, so 80 becomes 8; copyAtoB
	/// and the width and height estimates read these.
	/// </summary>
	static string[] gfontfile;
	static float[] gfontsize;
	
	// res
	static string[] gresfont;
	static int[] gresfontsize;
	static string[] gresfontshadow;
	
	// method.
	static void configure()
	{
		
		gresfont = new string[MAXFONT];
		gresfontsize = new int[MAXFONT];
		gresfontshadow = new string[MAXFONT];
		
		gresfont[0] = "font/font1";
		gresfontsize[0] = 80;
		gresfont[1] = "font/font2";
		gresfontsize[1] = 80;
		gresfont[2] = "font/font3";
		gresfontsize[2] = 80;
		gresfont[3] = "font/font4";
		gresfontsize[3] = 80;
		gresfont[4] = "font/font5";
		gresfontsize[4] = 80;
		
		// Every font slot shares one shadow font; setFontShadowNum takes only the size from the
		// slot.
		gresfontshadow[0] = "font/fontshadow";
		gresfontshadow[1] = "font/fontshadow";
		gresfontshadow[2] = "font/fontshadow";
		gresfontshadow[3] = "font/fontshadow";
		gresfontshadow[4] = "font/fontshadow";
	}
	
	public static int getMaxObj()
	{
		return MAXOBJ;
	}
	
	public static int getTextObjIdx(int idx)
	{
		return gobj[idx];
	}
	
	public static int getMaxFont()
	{
		return MAXFONT;
	}
	
	public static void setFontNum(int idx, int num)
	{
		dep_setFont(idx, gresfont[num], gresfontsize[num]);
	}

	public static void setFontShadowNum(int idx, int num)
	{
		dep_setFont(idx, gresfontshadow[num], gresfontsize[num]);
	}

	public static void setStr(int idx, string moji)
	{
		dep_setText(idx, moji);
	}
	
	public static string getStr(int idx)
	{
		return dep_getText(idx);
	}
	
	public static void addStr(int idx, string moji)
	{
		string oldmoji = dep_getText(idx);
		dep_setText(idx, oldmoji + moji);
	}

	
	public static void setCol(int idx, Color col)
	{
		dep_setColor(idx, col);
	}
	
	public static void setCol(int idx, float r, float g, float b, float a)
	{
		dep_setColor(idx, r, g, b, a);
	}
	
	public static void setCol(int idx, float r, float g, float b)
	{
		float a = dep_getColorA(idx);
		dep_setColor(idx, r, g, b, a);
	}
	
	public static void setCol255(int idx, int r, int g, int b, int a)
	{
		float fr = r / 255.0f;
		float fg = g / 255.0f;
		float fb = b / 255.0f;
		float fa = a / 255.0f;
		
		dep_setColor(idx, fr, fg, fb, fa);
	}
	
	public static void setCol255(int idx, int r, int g, int b)
	{
		float fr = r / 255.0f;
		float fg = g / 255.0f;
		float fb = b / 255.0f;
		float fa = dep_getColorA(idx);
		
		dep_setColor(idx, fr, fg, fb, fa);
	}
	
	/// <summary>
	/// Reads 0xRRGGBB from the low 24 bits and keeps the current alpha; 0xFF8000 gives r 1, g
	/// 128/255 (about 0.5) and b 0.
	/// </summary>
	public static void setCol255(int idx, int rgb)
	{
		float r = ((rgb & 0x00FF0000) >> 16) / 255.0f;
		float g = ((rgb & 0x0000FF00) >> 8) / 255.0f;
		float b = ((rgb & 0x000000FF)) / 255.0f;
		float a = dep_getColorA(idx);
		
		dep_setColor(idx, r, g, b, a);
	}
	
	/// <summary>
	/// Changes only the TextMesh font size; gfontsize, and with it getW and getH, stay as they
	/// were.
	/// </summary>
	public static void setFontSize(int idx, int fontsize)
	{
		dep_setFontSize(idx, fontsize);
	}

	public static float getW(int idx)
	{
		return dep_getWidth(idx);
	}

	public static float getH(int idx)
	{
		return dep_getHeight(idx);
	}

	public static void copyAtoB(int idx_a, int idx_b)
	{
		dep_copyAtoB(idx_a, idx_b);
	}

	public static void parentA_childB(int idx_a, int idx_b)
	{
		ScriptObject.dep_parentA_childB(gobj[idx_a], gobj[idx_b]);
	}
	
	public static void parentDefault(int idx_a)
	{
		ScriptObject.dep_parentDefault(gobj[idx_a]);
	}

	public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z)
	{
		ScriptObject.setXYZ(gobj[idx], pos_x, pos_y, pos_z);
	}
	
	public static void setXY(int idx, float pos_x, float pos_y)
	{
		ScriptObject.setXY(gobj[idx], pos_x, pos_y);
	}
	
	public static float getX(int idx)
	{
		return ScriptObject.getX(gobj[idx]);
	}
	
	public static float getY(int idx)
	{
		return ScriptObject.getY(gobj[idx]);
	}
	
	public static float getZ(int idx)
	{
		return ScriptObject.getZ(gobj[idx]);
	}
	
	/// <summary>
	/// Dividing by 2 twice quarters the scale, so 1.0 becomes 0.25 on x and y, with z set to 1 by
	/// ScriptObject.
	/// </summary>
	public static void setScale(int idx, float scale_x, float scale_y)
	{
		const float DIVSCALE = 2.0f;
		ScriptObject.setScale(gobj[idx], scale_x / DIVSCALE / DIVSCALE, scale_y / DIVSCALE / DIVSCALE);
	}

	public static float getScaleX(int idx)
	{
		return ScriptObject.getScaleX(gobj[idx]);
	}
	
	public static float getScaleY(int idx)
	{
		return ScriptObject.getScaleY(gobj[idx]);
	}
	
	public static int onActiveObj(int idx)
	{
		return ScriptObject.dep_onActiveObj(gobj[idx]);
	}
	
	public static int offActiveObj(int idx)
	{
		return ScriptObject.dep_offActiveObj(gobj[idx]);
	}

	void Awake()
	{
		gobj = new int[MAXOBJ];

		gtxtmesh = new TextMesh[MAXOBJ];
		gmeshrend = new MeshRenderer[MAXOBJ];

		gfontfile = new string[MAXOBJ];
		gfontsize = new float[MAXOBJ];
		
		configure();
		
	}
	
	void Start ()
	{
				// Each slot loads font slot 0 and a material from the same path, and the text
				// object starts at local (-32, 0, 32) under the camera with scale 1. When only the
				// camera is taken, these fill pool slots 1 to 600.
				for (int i = 0; i < MAXOBJ; i++)
				{
						gobj[i] = ScriptObject.newObj();
						gtxtmesh[i] = (TextMesh)ScriptObject.allobj[gobj[i]].AddComponent ("TextMesh");
						gmeshrend [i] = (MeshRenderer)ScriptObject.allobj [gobj [i]].AddComponent ("MeshRenderer");

						gtxtmesh [i].font = Resources.Load (gresfont [0]) as Font;
						gmeshrend [i].material = Resources.Load (gresfont [0], typeof(Material)) as Material;
						gtxtmesh [i].font.material.color = DEFCOLOR;
						gfontfile [i] = gresfont [0];
						gfontsize [i] = gresfontsize [0] / 10.0f;
						gtxtmesh [i].transform.localPosition = new Vector3 (-32.0f, 0.0f, 32.0f);
						gtxtmesh [i].transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				}
	}

	void Update ()
	{
	}


	static void dep_loadVram(int idx)
	{
		gobj[idx] = ScriptObject.newObj();
		gtxtmesh[idx] = (TextMesh)ScriptObject.allobj[gobj[idx]].AddComponent("TextMesh");
		gmeshrend[idx] = (MeshRenderer)ScriptObject.allobj[gobj[idx]].AddComponent("MeshRenderer");
	}
	
	static void dep_unloadVram(int idx)
	{
		ScriptObject.delObj(gobj[idx]);
	}

	static void dep_copyAtoB(int idx_a, int idx_b)
	{
	 	// The font size goes back through the stored value times 10, so 8.0 becomes 80 again.
	 	// Position and scale are copied as local values, so the copy lands elsewhere when B has a
	 	// different parent.
	 	dep_setFont(idx_b, gfontfile[idx_a], (int)(gfontsize[idx_a] * 10.0f));
		ScriptObject.allobj[gobj[idx_b]].transform.localPosition = ScriptObject.allobj[gobj[idx_a]].transform.localPosition;
		ScriptObject.allobj[gobj[idx_b]].transform.localScale    = ScriptObject.allobj[gobj[idx_a]].transform.localScale;
		gtxtmesh[idx_b].text = gtxtmesh[idx_a].text;
		gmeshrend[idx_b].material.color = gmeshrend[idx_a].material.color;
	}

	static void dep_setFont(int idx, string filename, int fontsize)
	{
		gtxtmesh[idx].font = Resources.Load(filename) as Font;
		gmeshrend[idx].material = Resources.Load(filename, typeof(Material)) as Material;

		gfontfile[idx] = filename;
		gfontsize[idx] = fontsize / 10.0f;
	}

	/// <summary>
	/// Renderer.material gives this renderer its own material instance, so a colour change does not
	/// spread to other texts that use the same font.
	/// </summary>
	static void dep_setColor(int idx, float col_r, float col_g, float col_b, float col_a)
	{
		gmeshrend[idx].material.color = new Color(col_r, col_g, col_b, col_a);
	}

	static void dep_setColor(int idx, Color col)
	{
		gmeshrend[idx].material.color = col;
	}
	
	static float dep_getColorR(int idx)
	{
		return gmeshrend[idx].material.color.r;
	}
	
	static float dep_getColorG(int idx)
	{
		return gmeshrend[idx].material.color.g;
	}
	
	static float dep_getColorB(int idx)
	{
		return gmeshrend[idx].material.color.b;
	}
	
	static float dep_getColorA(int idx)
	{
		return gmeshrend[idx].material.color.a;
	}

	static void dep_setFontSize(int idx, int fontsize)
	{
		gtxtmesh[idx].fontSize = fontsize;
	}

	static void dep_setText(int idx, string moji)
	{
		gtxtmesh[idx].text = moji;
	}
	
	static string dep_getText(int idx)
	{
		return gtxtmesh[idx].text;
	}

	static float dep_getWidth(int idx)
	{
		string moji = dep_getText(idx);
		// Width is half the count from getLengthHalf, times the stored size, times the x scale: a
		// count of 6 with size 8 and scale 0.25 gives 3 * 8 * 0.25 = 6.
		float numhalf = ScriptUtility.getLengthHalf(moji) / 2.0f;
		float ret = numhalf * gfontsize[idx]  * ScriptObject.dep_getScaleX(gobj[idx]);
		return ret;
	}

	static float dep_getHeight(int idx)
	{
		// Height is the stored size times the y scale, so 8 * 0.25 = 2 at default settings.
		float ret = gfontsize[idx]  * ScriptObject.dep_getScaleY(gobj[idx]);
		return ret;
	}

}
