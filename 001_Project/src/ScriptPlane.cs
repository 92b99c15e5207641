/*
 * Would claim 100 pool objects and add a mesh filter and renderer to each in Start, but only when
 * FLAGINIT is true, and it is false with nothing here changing it.
 */
using UnityEngine;

public class ScriptPlane : MonoBehaviour
{
	const int MAXOBJ = 100;

	static bool FLAGINIT = false;
	
	static int[] gobj;
	
	static MeshFilter[] gmeshfilter;
	static MeshRenderer[] gmeshrenderer;

	public static int getMaxObj()
	{
		return MAXOBJ;
	}

	public static int getObjIdx(int idx)
	{
		return gobj[idx];
	}

	void Awake()
	{
		gobj = new int[MAXOBJ];
		gmeshfilter = new MeshFilter[MAXOBJ];
		gmeshrenderer = new MeshRenderer[MAXOBJ];

	}

	void Start ()
	{
		if (FLAGINIT == true)
		{
			for (int i = 0; i < MAXOBJ; i++)
			{
				gobj[i] = ScriptObject.newObj();
				gmeshfilter[i] = (MeshFilter)ScriptObject.allobj[gobj[i]].AddComponent("MeshFilter");
				gmeshrenderer[i] = (MeshRenderer)ScriptObject.allobj[gobj[i]].AddComponent("MeshRenderer");
			}
		}
	}

	void Update ()
	{
	}
}
