/*
 * Draws 2D images and filled rectangles as textured quads in a 3D scene, addressed by a layer
 * number and placed in 1280x720 pixel coordinates. Awake and Start build a fixed pool of 28 quad
 * objects through ScriptObject. The layer functions take a pool slot with findName or dep_getIdx,
 * load a texture or a fill size into it, then scale and place it with the getCamLayer helpers.
 * gLayer maps each layer to its slot, and gPriority records whether a slot is free, loaded or
 * hidden, which decides reuse. The static arrays exist only after this component's Awake, and the
 * pool objects only after its Start.
 */
using UnityEngine;


public class ScriptCGLayer : MonoBehaviour {
	/// <summary>
	/// Pool size: at most 28 images or rectangles can hold slots at once, however many of the 1000
	/// layers are used.
	/// </summary>
	private const int MAXOBJ = 28;
	private const int MAXLAYER = 1000;
	private const bool FLAGINIT	= true;
	private const string DEFSHADER = "Diffuse";
	private const string ALPHASHADER = "Transparent/Diffuse";
	private const string NOTEXFILE = "";
	private const int NOICHI = 999999999;

	/// <summary>
	/// Maps a slot index to a ScriptObject object index; every per-slot transform, name and
	/// activation call goes through this table.
	/// </summary>
	private static int[] gobj;
	private static MeshFilter[] gmeshfilter;
	private static MeshRenderer[] gmeshrenderer;
	/// <summary>
	/// Per-slot reuse rank read by dep_getIdx: 0 is free, 10 marks a loaded texture or fill, and
	/// hideCG stores its pri argument here (the layer functions pass 1).
	/// </summary>
	private static int[] gPriority;

	/// <summary>
	/// Maps a layer number to a pool slot, or -1 when the layer shows nothing; Awake sets every
	/// entry to -1.
	/// </summary>
	private static int[] gLayer;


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
		UPPER_RIGHT = 9
	}

	public enum UNITE{
		BOTH = 0,
		WIDTH = 1,
		HEIGHT = 2
	}

	/// <summary>
	/// Depth step between layers (k) and overall scale (b) used by every getCamLayer helper; the
	/// defaults are 7 and 1.
	/// </summary>
	private static float layer_kankaku = 7f;
	private static float layer_bairitu = 1f;

	public static void setCameraLayer(float kankaku, float bairitu){
		layer_kankaku = kankaku;
		layer_bairitu= bairitu;
	}

	public static float getCameraKankaku(){
		return layer_kankaku;
	}
	
	public static float getCameraBairitu(){
		return layer_bairitu;
	}
	
	/// <summary>
	/// Computes b*(x-640), then multiplies by 1 - layer*k/(621*b), which equals
	/// getCamLayerZ(layer)/(621*b), so offsets shrink in proportion to the layer's z. With the
	/// defaults, layer 10 and x 1040: z is 551, the factor is about 0.887, and the result is about
	/// 354.9. The factor reaches 0 at layer 621*b/k, about 88.7 with the defaults.
	/// </summary>
	public static float getCamLayerX(int layer, float x){
		x = 1280f*layer_bairitu/1280f*(x-640f);
		x *= (1f - layer/(6210f*layer_bairitu*10f)*layer_kankaku*100);
		return x;
	}
	
	/// <summary>
	/// Same as getCamLayerX, for y around 360; y grows upward here, so callers that use top-down
	/// pixel y flip it first.
	/// </summary>
	public static float getCamLayerY(int layer, float y){
		y = 720f*layer_bairitu/720f*(y-360f);
		y *= (1f - layer/(6210f*layer_bairitu*10f)*layer_kankaku*100);
		return y;
	}
	
	/// <summary>
	/// The layer's z is 621*b minus k per layer, so higher layers sit at smaller z: the defaults
	/// give 621 for layer 0 and 551 for layer 10.
	/// </summary>
	public static float getCamLayerZ(int layer){
		return 62.1f * layer_bairitu * 10f - layer * layer_kankaku;
	}
	
	/// <summary>
	/// Scales a pixel width by b and by the same depth factor as getCamLayerX, so a quad's size and
	/// its offset shrink together.
	/// </summary>
	public static float getCamLayerW(int layer, float w){
		w *= layer_bairitu;
		w *= (1f - layer/(6210f*layer_bairitu*10f)*layer_kankaku*100);
		return w;
	}
	
	public static float getCamLayerH(int layer, float h){
		h*= layer_bairitu;
		h*= (1f - layer/(6210f*layer_bairitu*10f)*layer_kankaku*100);
		return h;
	}

	/// <summary>
	/// Frees whatever slot the layer held, then reuses a slot already named filename or loads the
	/// file into a new one. It sizes the quad to the texture's pixel size scaled for the layer, and
	/// positions it unless anchor is NONE, in which case the slot keeps its earlier position.
	/// </summary>
	public static void showCGLayer(string filename, int layer, float x, float y, ANCHOR anchor){
		// hideCG with pri 1 deactivates the old slot and makes it reclaimable by dep_getIdx; an
		// empty filename stops here and leaves the layer cleared.
		if(0 <= gLayer[layer]){
			hideCG(gLayer[layer],1);
			gLayer[layer] = -1;
		}
		if(filename == string.Empty){
			return;
		}

		// A slot whose name matches is reused without reloading; setCG returns -1 when no slot can
		// be had, and the layer then stays empty.
		int i = findName(filename);
		if(i < 0){
			i = setCG(filename, true);
			if(i < 0){
				return;
			}
		}
		gLayer[layer] = i;
		showCG(i);

		// The pool quad is a unit square with its corner at the origin (built in Start), so the
		// scale sets its size directly.
		float w = getTexWidth(i);
		float h = getTexHeight(i);
		float w_layer = getCamLayerW(layer, w);
		float h_layer = getCamLayerH(layer, h);
		setScale(i,w_layer,h_layer);

		if(anchor == ANCHOR.NONE){
			return;
		}

		// LOWER_CENTER shifts the point by half the raw texture width and by the full height, so a
		// 200x100 image at (640,720) is placed from (540,620); any other anchor uses (x,y) as the
		// quad's corner.
		if(anchor == ANCHOR.LOWER_CENTER){
			x -= (getTexWidth(i)/2);
			y -= (getTexHeight(i));
		}
		else if(anchor == ANCHOR.UPPER_LEFT){
		}
		float x2 = getCamLayerX(layer, x);
		float y2 = getCamLayerY(layer, y);
		float z2 = getCamLayerZ(layer);
		setXYZ(i, x2, y2, z2);
		return;
	}

	public static void showCGLayer(string filename, int layer){
		// With ANCHOR.NONE the overload above returns before the coordinates are read, so these
		// values never affect placement.
		showCGLayer(filename, layer, NOICHI, NOICHI, ANCHOR.NONE);
	}

	public static void showCGLayer(string filename){
	}

	/// <summary>
	/// Shows an untextured w by h pixel rectangle with x,y as its top-left corner in top-down
	/// pixels. The scale and position fillRect sets are replaced right after, and the size read
	/// back comes from the "w,h" name, because the slot has no texture.
	/// </summary>
	public static void showRectLayer(int layer, float x, float y, float w, float h){

		if(0 <= gLayer[layer]){
			hideCG(gLayer[layer],1);
			gLayer[layer] = -1;
		}

		// dep_getIdx returns -1 when every slot is at priority 10 or above; the layer then stays
		// empty.
		int i = dep_getIdx();
		if(i<0){
			Debug.Log("CGレイヤー不足です");
			return;
		}
		else{
			gLayer[layer] = i;
		}

		fillRect(i, (int)w, (int)h, true);

		w = getTexWidth(i);
		h = getTexHeight(i);
		float w_layer = getCamLayerW(layer, w);
		float h_layer = getCamLayerH(layer, h);
		setScale(i,w_layer,h_layer);


		// Flips to the upward y of getCamLayerY and moves to the lower edge: y 100 with a height
		// of 50 becomes 570.
		y = 720f - y - getTexHeight(i);
		float x2 = getCamLayerX(layer, x);
		float y2 = getCamLayerY(layer, y);
		float z2 = getCamLayerZ(layer);
		setXYZ(i, x2, y2, z2);
	}

	

	/// <summary>
	/// Deactivates the layer's slot with priority 1 so dep_getIdx can reclaim it; an empty layer is
	/// left as it is.
	/// </summary>
	public static void hideCGLayer(int layer){
		if(-1 < gLayer[layer]){
			hideCG(gLayer[layer],1);
			gLayer[layer] = -1;
		}
		return;
	}

	public static void hideCGLayerAll(){
		for(int i=0; i<MAXLAYER; i++){
			hideCGLayer(i);
		}
		return;
	}

	public static void setCGLayer(string s, int layer){
		return;
	}

	/// <summary>
	/// Shows or hides the layer without giving up its slot; gLayer and gPriority stay unchanged.
	/// </summary>
	public static void onCGLayer(int layer){
		int i = gLayer[layer];
		if(-1 < i){
			onActiveObj(i);
		}
	}

	public static void offCGLayer(int layer){
		int i = gLayer[layer];
		if(-1 < i){
			offActiveObj(i);
		}
	}

	/// <summary>
	/// Returns -1 for an empty layer.
	/// </summary>
	public static int getCGLayerIdx(int layer){
		return gLayer[layer];
	}

	/// <summary>
	/// getName maps -1 to an empty string, so an empty layer yields an empty name.
	/// </summary>
	public static string getCGLayerFilename(int layer){
		int i = gLayer[layer];
		string s = getName(i);
		return s;
	}

	public static void setCGLayerCol(int layer, float r, float g, float b, float a){
		int i = gLayer[layer];
		dep_setColor(i,r,g,b,a);
		return;
	}

	/// <summary>
	/// Sizes the layer to the full screen height (720) or width (1280) while keeping its aspect
	/// ratio, so a 640x360 image with HEIGHT becomes 1280x720. BOTH, or any other value, resizes
	/// the layer to the texture's own size.
	/// </summary>
	public static void fitCGLayer(int layer, int unite){
		int i = gLayer[layer];
		float w = getTexWidth(i);
		float h = getTexHeight(i);
		float rate;
		if(unite == (int)UNITE.HEIGHT){
			rate = 720f / h;
			w *= rate;
			h *= rate;
		}
		else if(unite == (int)UNITE.WIDTH){
			rate = 1280f/w;
			w *= rate;
			h *= rate;
		}
		resizeCGLayer(layer, w, h);
	}

	/// <summary>
	/// Takes the old on-screen size from the texture's pixel size rather than the current scale and
	/// applies the new size. It then shifts x by half the width change and y by the full height
	/// change, which keeps the horizontal centre and the top edge: a scaled width going from 100 to
	/// 60 moves x right by 20.
	/// </summary>
	public static void resizeCGLayer(int layer, float width, float height){
		int i = gLayer[layer];
		float curw = getTexWidth(i);
		float curh = getTexHeight(i);
		float w_layer = getCamLayerW(layer, curw);
		float h_layer = getCamLayerH(layer, curh);

		curw = width;
		curh = height;
		float w_layer2 = getCamLayerW(layer, curw);
		float h_layer2 = getCamLayerH(layer, curh);
		setScale(i,w_layer2,h_layer2);
		
		//引数の座標から再指定
		float xx = getX(i) + (w_layer - w_layer2)/2;//はじまりから見てxで一律指定＋画面中心位置に調整
		float yy = getY(i) + (h_layer - h_layer2);//上から見てｙ＋高さの差
		setXY(i, xx, yy);
	}

	/// <summary>
	/// Takes top-down pixel x,y for the top-left corner, as showRectLayer does, and keeps the
	/// slot's z.
	/// </summary>
	public static void setCGLayerXY(int layer, float x, float y){
		int i = gLayer[layer];
		y = 720f - y - getTexHeight(i);
		float x2 = getCamLayerX(layer, x);
		float y2 = getCamLayerY(layer, y);
		setXY(i, x2, y2);
	}




	///////////////////////////////////ここから下　プリミティブ関数///////////////////////////////////
	public static int getMaxObj(){
		return MAXOBJ;
	}

	public static int getObjIdx(int idx){
		return gobj[idx];
	}

	public static void setColor(int idx, float col_r, float col_g, float col_b, float col_a){
		dep_setColor(idx,col_r,col_g,col_b,col_a);
	}

	public static float getA(int idx){
		return dep_getA(idx);
	}

	public static void setA(int idx, float col_a){
		dep_setA(idx,col_a);
	}

	public static void setTexture(int idx, string filename){
		dep_setTexture(idx,filename);
	}

	public static void setShader(int idx, string shadername){
		dep_setShader(idx,shadername);
	}

	
	/// <summary>
	/// Alpha loads use the transparent shader and reset the colour to opaque white so an earlier
	/// tint or fade does not carry over; the opaque path keeps the slot's colour.
	/// </summary>
	public static int setCG(int idx, string filename, bool alpha){
		if(alpha){
			setShader(idx,ALPHASHADER);
			dep_setColor(idx,1f,1f,1f,1f);
		}
		else{
			setShader(idx,DEFSHADER);
		}
		setTexture(idx,filename);
		return idx;
	}
	
	/// <summary>
	/// Takes a slot from dep_getIdx and loads into it; returns -1 when no slot is available.
	/// </summary>
	public static int setCG(string filename, bool alpha){
		int idx = dep_getIdx();
		if(0 <= idx){
			idx = setCG(idx, filename, alpha);
		}
		return idx;
	}

	/// <summary>
	/// An empty name marks a slot with nothing loaded; such a slot is left inactive and -1 is
	/// returned.
	/// </summary>
	public static int showCG(int idx){
		string s = getName(idx);
		if(s == string.Empty){
			idx = -1;
		}
		else{
			onActiveObj(idx);
		}
		return idx;
	}

	/// <summary>
	/// pri 0 only marks the slot free and leaves its object active; any other value also
	/// deactivates it. The value becomes the slot's rank in dep_getIdx.
	/// </summary>
	public static void hideCG(int idx, int pri){
		if(pri == 0){
		}
		else{
			offActiveObj(idx);
		}
		gPriority[idx] = pri;
	}


	public static int getTexWidth(int idx){
		return dep_getTexWidth(idx);
	}
	
	public static int getTexHeight(int idx){
		return dep_getTexHeight(idx);
	}

	/// <summary>
	/// dep_setFillRect drops the texture and records the size. The quad is then centred with
	/// integer division (w 200 gives x -10), placed at z 64.0999 and activated.
	/// </summary>
	public static void fillRect(int idx, int w, int h, bool alpha){
		if(alpha){
			setShader(idx,ALPHASHADER);
			dep_setColor(idx,1f,1f,1f,1f);
		}
		else{
			setShader(idx,DEFSHADER);
		}

		dep_setFillRect(idx, w, h);
		setXYZ(idx,
		       -w/10/2,//xは中心から
		       -h/10/2, //yは中心から
		       64.0999f
		       );
		onActiveObj(idx);
	}

	public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z){
		ScriptObject.setXYZ(gobj[idx],pos_x,pos_y,pos_z);
	}
	
	public static void setXY(int idx, float pos_x, float pos_y){
		ScriptObject.setXY(gobj[idx],pos_x,pos_y);
	}
	
	public static float getX(int idx){
		return ScriptObject.getX(gobj[idx]);
	}
	
	public static float getY(int idx){
		return ScriptObject.getY(gobj[idx]);
	}

	public static float getZ(int idx){
		return ScriptObject.getZ(gobj[idx]);
	}
	
	public static float getRotZ(int idx){
		return ScriptObject.getRotZ(gobj[idx]);
	}
	
	public static void setRot(int idx, float rot_x, float rot_y, float rot_z){
		ScriptObject.setRot(gobj[idx],rot_x,rot_y,rot_z);
	}
	
	public static void setScale(int idx, float scale_x, float scale_y){
		ScriptObject.setScale(gobj[idx],scale_x,scale_y);
	}

	public static float getScaleX(int idx){
		return ScriptObject.getScaleX(gobj[idx]);
	}
	
	public static float getScaleY(int idx){
		return ScriptObject.getScaleY(gobj[idx]);
	}
	
	public static void setName(int idx, string name){
		ScriptObject.setName(gobj[idx],name);
	}

	public static string getName(int idx){
		if(idx < 0){
			return string.Empty;
		}
		return ScriptObject.getName(gobj[idx]);
	}

	/// <summary>
	/// Translates ScriptObject's index for the name back to a slot of this pool; returns -1 when it
	/// matches no slot here.
	/// </summary>
	public static int findName(string name){
		int res = -1;
		int obj_idx = ScriptObject.findName(name);
		for(int i=0; i<MAXOBJ; i++){
			if(obj_idx == gobj[i]){
				res = i;
				break;
			}
		}
		return res;
	}

	public static int onActiveObj(int idx){
		return ScriptObject.dep_onActiveObj(gobj[idx]);
	}

	public static int offActiveObj(int idx){
		return ScriptObject.dep_offActiveObj(gobj[idx]);
	}

	/// <summary>
	/// Awake runs before any Start, so these tables exist before Start fills the pool.
	/// </summary>
	private void Awake(){
		gobj = new int[MAXOBJ];
		gmeshfilter = new MeshFilter[MAXOBJ];
		gmeshrenderer = new MeshRenderer[MAXOBJ];
		gPriority = new int[MAXOBJ];

		gLayer = new int[MAXLAYER];
		for(int i=0; i<MAXLAYER; i++){
			gLayer[i] = -1;
		}
	}

	/// <summary>
	/// Builds one unit quad (corners 0,0 to 1,1, full UVs) that every slot shares through
	/// sharedMesh; each renderer's material is its own instance, so colour and texture stay per
	/// slot. Each pool object starts with an empty name, priority 0 and inactive.
	/// </summary>
	private void Start () {
		Mesh m = new Mesh();
		Vector3[] v = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] t = new int[6];
		int i;
		
		v[ 0 ] = new Vector3( 0.0f,  0.0f,  0.0f );
		v[ 1 ] = new Vector3( 1.0f,  0.0f,  0.0f );
		v[ 2 ] = new Vector3( 0.0f,  1.0f,  0.0f );
		v[ 3 ] = new Vector3( 1.0f,  1.0f,  0.0f );
		
		uv[ 0 ] = new Vector2( 0.0f,  0.0f );
		uv[ 1 ] = new Vector2( 1.0f,  0.0f );
		uv[ 2 ] = new Vector2( 0.0f,  1.0f );
		uv[ 3 ] = new Vector2( 1.0f,  1.0f );
		
		t[ 0 ] = 0;
		t[ 1 ] = 2;
		t[ 2 ] = 1;
		t[ 3 ] = 2;
		t[ 4 ] = 3;
		t[ 5 ] = 1;

		m.vertices = v;
		m.uv = uv;
		m.triangles = t;
		
		m.RecalculateNormals();

		for(i=0; i<MAXOBJ; i++){
			gobj[i] = ScriptObject.newObj();
			
			gPriority[i] = 0;
			gmeshfilter[i] = (MeshFilter)ScriptObject.allobj[gobj[i]].AddComponent("MeshFilter");
			gmeshrenderer[i] = (MeshRenderer)ScriptObject.allobj[gobj[i]].AddComponent("MeshRenderer");
			gmeshfilter[i].sharedMesh = m;
			gmeshrenderer[i].material.color = new Color(1f,1f,1f,1f);

			ScriptObject.dep_setName(gobj[i],string.Empty);
			ScriptObject.dep_offActiveObj(gobj[i]);
		}
	}

	private void Update () {

	}
	
	/// <summary>
	/// Returns the first slot with priority 0; otherwise the slot with the lowest priority below
	/// 10, and among equal priorities the highest index, since later slots overwrite items. Slots
	/// at 10 are never taken. If only slots 1 and 3 sit below 10, both at 1, slot 3 is returned; if
	/// none do, the result is -1.
	/// </summary>
	private static int dep_getIdx(){
		int idx = -1;
		for(int i=0; i<MAXOBJ; i++){
			if(gPriority[i] == 0){
				idx = i;
				break;
			}
		}
		if(idx == -1){
			int[] items = new int[10];
			for(int i=0; i<10; i++){
				items[i] = -1;
			}

			for(int i=0; i<MAXOBJ; i++){
				if(gPriority[i] < 10){
					items[gPriority[i]] = i;
				}
			}
			
			for(int i=0; i<10; i++){
				if(-1 < items[i]){
					idx = items[i];
					break;
				}
			}
		}
		return idx;
	}

	/// <summary>
	/// Loads the texture with Resources.Load; on failure the texture is cleared and the name set
	/// empty. Either way the priority becomes 10, and the filename as name lets findName reuse the
	/// slot. UnloadUnusedAssets then releases assets no longer referenced, such as a replaced
	/// texture.
	/// </summary>
	public static int dep_setTexture(int idx, string filename){

		Texture2D tex2d = (Texture2D)Resources.Load(filename);

		if(tex2d==null)
		{
			Debug.Log("read error :" + filename);
			filename = string.Empty;
		} 
		gmeshrenderer[idx].material.mainTexture = tex2d;

		gPriority[idx] = 10;
		setName(idx,filename);

		Resources.UnloadUnusedAssets();

		return idx;
	}

	public static void dep_delTexture(int idx){
		gmeshrenderer[idx].material.mainTexture = null;
		setName(idx,string.Empty);
	}

	/// <summary>
	/// Without a texture, mainTexture is null and the read throws; the catch leaves -1, and the
	/// width is then parsed from the "w,h" name that dep_setFillRect writes ("200,100" gives 200).
	/// An empty name returns -1.
	/// </summary>
	public static int dep_getTexWidth(int idx){
		int ret = -1;
		try{
			ret = gmeshrenderer[idx].material.mainTexture.width;
		}
		catch{
		}

		if(ret == -1){
			string n = getName(idx);
			if(n != string.Empty){
				string[] s = n.Split(',');
				Debug.Log(s[0]);
				ret = int.Parse(s[0]);
			}
		}
		return ret;
	}

	/// <summary>
	/// Height counterpart of dep_getTexWidth, taking the second field of the name.
	/// </summary>
	public static int dep_getTexHeight(int idx){
		int ret = -1;
		try{ 
			ret = gmeshrenderer[idx].material.mainTexture.height;
		}
		catch{
		}

		if(ret == -1){
			string n = getName(idx);
			if(n != string.Empty){
				string[] s = n.Split(',');
				ret = int.Parse(s[1]);
			}
		}
		return ret;
	}

	public static void dep_setShader(int idx, string shadername){
		Shader shader = Shader.Find(shadername);
		gmeshrenderer[idx].material.shader = shader;
		return;
	}

	private static void dep_setColor(int idx, float col_r, float col_g, float col_b, float col_a){
		gmeshrenderer[idx].material.color = new Color(col_r,col_g,col_b,col_a);
		return;
	}

	/// <summary>
	/// Keeps the current RGB and replaces only the alpha.
	/// </summary>
	private static void dep_setA(int idx, float col_a){
		dep_setColor(idx,dep_getR(idx),dep_getG(idx),dep_getB(idx),col_a);
		return;
	}

	private static float dep_getR(int idx){
		return gmeshrenderer[idx].material.color.r;
	}

	private static float dep_getG(int idx){
		return gmeshrenderer[idx].material.color.g;
	}
	
	private static float dep_getB(int idx){
		return gmeshrenderer[idx].material.color.b;
	}
	
	private static float dep_getA(int idx){
		return gmeshrenderer[idx].material.color.a;
	}
	
	/// <summary>
	/// Scale is the pixel size divided by 10. Priority 10 keeps the slot from reuse, and the
	/// "width,height" name is what dep_getTexWidth and dep_getTexHeight parse back.
	/// </summary>
	public static int dep_setFillRect(int idx, int width, int height){
		gmeshrenderer[idx].material.mainTexture = null;
		setScale(idx,width/10f, height/10f);
		gPriority[idx] = 10;
		setName(idx, string.Empty + width + "," + height);
		return idx;
	}

}
