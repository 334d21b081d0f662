/*
 * Builds a grid of champion tiles, draws an immediate-mode GUI over it, pans and zooms the camera,
 * and loads champion skin images, downloading them and keeping copies in a disk cache. Awake reads
 * player prefs, loads the GUI textures and builds styles and rects; Start sizes the tile array and
 * calls StartThisShit, which clears old tiles and starts the chain
 * CreateGameObjectsTilesFirstTime, then CargarPortraits. Each OnGUI pass draws the GUI and
 * forwards input to inputDelegate unless a GUI element took the click. It also polls the
 * MoverCamara and ZoomCamara flags in GlobalVarsChampionSystem to start camera moves. Zooming in
 * starts LoadCharSkins, which publishes the loaded skin objects as ListadoChamps for the back and
 * wallpaper buttons.
 */
#region SYSTEM REFERENCES
using System;
using System.Collections;
using System.Collections.Generic;
#endregion

#region UNITY REFERENCES
using UnityEngine;
using System.Linq;
using OMSTiles.Tiles;
using Syvevo;
using ObjectCache;
#endregion

public class Champions : MonoBehaviour{
	
	#region PRIVATE PROPERTIES

	/// <summary>
	/// Called from OnGUI on every pass where clickedGUI is false, so it must be assigned before the
	/// first OnGUI call or that call throws a NullReferenceException.
	/// </summary>
	private InputChampionsDelegate inputDelegate;
		
	//temporary variables
	private Texture Spinner;
	private int _numJuegos;
	
	#endregion
	
	#region PUBLIC PROPERTIES

	/// <summary>
	/// Set only in the Instance getter, and both tile and skin objects are parented to its
	/// transform, so Instance must have been read before CreateGameObjectsTilesFirstTime or
	/// LoadCharSkins run.
	/// </summary>
	public static GameObject thisMap = null;

	public InputChampionsDelegate InputDelegate
	{
		get{ return inputDelegate; }
		set{ inputDelegate = value; }
	}

	public int Dificultad { get; set; }
	
	//TILES
	public Posicion PosicionTile;
	public Tile[] Tiles;
	public Tile[] TilesRefresh;
	/// <summary>
	/// Receives Tiles[i] at index i as each tile object is created, so its order matches
	/// ChampionsOriginal.
	/// </summary>
	public List<Tile> TilesShown = new List<Tile>();
	public GameObject GO_Tile;
	public GameObject GO_ChampPrefab;
	public GameObject GO_ChampPrefabGrande;
	/// <summary>
	/// Tile objects in creation order; CargarPortraits pairs entry i with champion i, so this order
	/// must not change between the two coroutines.
	/// </summary>
	private List<GameObject> GOShown = new List<GameObject>();
	/// <summary>
	/// StartThisShit replaces this with the list owned by CAM_CheckChampionSystemInFOV, so both
	/// names refer to one shared list.
	/// </summary>
	public List<GameObject> TileList = new List<GameObject>(); //Mostrar los tiles cercanos
	public GameObject goTeemo;
	/// <summary>
	/// Skin objects, added as each skin texture is settled; LoadCharSkins hands this same list to
	/// ListadoChamps once every skin is done.
	/// </summary>
	private List<GameObject> ChampShown = new List<GameObject>();
	//END TILES
	
	//CACHE
	private DiskCache _cacheImagenes;
	private string rutaCacheImagenes;
	//END CACHE
	
	#region NIGHT HUECO
	private int oneTime=0;
	public GUIStyle LetraPequena;
	public GUIStyle LetraGrande;
	/// <summary>
	/// Grid origin: CreateGameObjectsTilesFirstTime places tiles from its x and z only.
	/// </summary>
	private Vector3 XYZCentralTileUnity;
	#endregion
	
	public Vector3 xYZCentralTileUnity
	{
		get { return XYZCentralTileUnity; }
		set { XYZCentralTileUnity = value; }
	}
		
	#endregion
		
	#region SOUND	
	public AudioSource PistaContinua;
	public AudioSource SonidoWelcome;
	public AudioSource SonidoAdelante;
	public AudioSource SonidoAtras;
	public AudioSource SonidoVictory;
	public AudioSource SonidoDefeat;
	private AudioClip _sonidoWelcome;
	private AudioClip _sonidoAdelante;
	private AudioClip _sonidoAtras;
	private AudioClip _sonidoVictory;
	private AudioClip _sonidoDefeat;
	/// <summary>
	/// Read from the "Sonidos" pref in Awake; every Play method below plays only when it is 0.
	/// </summary>
	private int _sonido;
	
	/// <summary>
	/// Loads and assigns the clip on the first call only; later calls reuse the cached clip.
	/// </summary>
	private void PlayWelcome(){
		if(_sonido == 0){
			if(_sonidoWelcome == null){
				_sonidoWelcome = (AudioClip)Resources.Load("Sonidos/WellcomeSummmoners");
				SonidoWelcome.clip = _sonidoWelcome;
				SonidoWelcome.loop = false;			
			}
			SonidoWelcome.Play();
		}
	}
	
	/// <summary>
	/// Stops the "back" cue so the two navigation sounds never overlap, then stops and replays this
	/// one so it restarts from the beginning.
	/// </summary>
	private void PlayAdelante(){
		if(_sonido == 0){
			if(_sonidoAdelante == null){
				_sonidoAdelante = (AudioClip)Resources.Load("Sonidos/Adelante");
				SonidoAdelante.clip = _sonidoAdelante;
				SonidoAdelante.loop = false;			
			}
			SonidoAtras.Stop();
			SonidoAdelante.Stop();
			SonidoAdelante.Play();
		}
	}
	
	/// <summary>
	/// Mirror of PlayAdelante: silences the forward cue before restarting this one.
	/// </summary>
	private void PlayAtras(){
		if(_sonido == 0){
			if(_sonidoAtras == null){
				_sonidoAtras = (AudioClip)Resources.Load("Sonidos/Atras");
				SonidoAtras.clip = _sonidoAtras;
				SonidoAtras.loop = false;			
			}
			SonidoAdelante.Stop();
			SonidoAtras.Stop();
			SonidoAtras.Play();
		}
	}
	
	private void PlayVictory(){
		if(_sonido == 0){
			if(_sonidoVictory == null){
				_sonidoVictory = (AudioClip)Resources.Load("Sonidos/Victory");
				SonidoVictory.clip = _sonidoVictory;
				SonidoVictory.loop = false;			
			}
			SonidoVictory.Stop();
			SonidoVictory.Play();
		}
	}
	
	private void PlayDefeat(){
		if(_sonido == 0){
			if(_sonidoDefeat == null){
				_sonidoDefeat = (AudioClip)Resources.Load("Sonidos/Defeat");
				SonidoDefeat.clip = _sonidoDefeat;
				SonidoDefeat.loop = false;			
			}
			SonidoDefeat.Stop();
			SonidoDefeat.Play();
		}
	}
	#endregion
	
	#region BUTTONS
	/// <summary>
	/// Set at the end of LoadTexturesByQuality; OnGUI draws nothing until it is true.
	/// </summary>
	private bool loadedTextures;
	
	//TEXTURAS	
	//Textura botones
	Texture2D tPrefondo;
	Texture2D tbotonBack;
	Texture2D tbotonBackho;
	Texture2D tWallMe;
	Texture2D tWallMeho;
	Texture2D tBack;
	
	//textura preguntawall
	Texture2D tFondoWall;
	Texture2D tTextoDoYou;
	Texture2D tTextoAsYour;
	Texture2D tYes;
	Texture2D tYesho;
	Texture2D tNo;
	Texture2D tNoho;
	Texture2D tBackOff;
	
	GUIStyle FondoAPP;
	
	Rect rTextoChamp;
	
	/// <summary>
	/// The "Calidad" pref picks the texture folder, so Calidad 2 loads "MenuInicial/2/back",
	/// "Juego/2/yes" and so on.
	/// </summary>
	void LoadTexturesByQuality(){
		int qual = PlayerPrefs.GetInt("Calidad");
		//PRE
		tPrefondo = (Texture2D)Resources.Load("Juego/" + qual + "/pre");
		//Botones
		tbotonBack = (Texture2D)Resources.Load("MenuInicial/" + qual + "/back");
		tbotonBackho = (Texture2D)Resources.Load("MenuInicial/" + qual + "/backho");
		tWallMe = (Texture2D)Resources.Load("MenuChamps/" + qual + "/wallme");
		tWallMeho = (Texture2D)Resources.Load("MenuChamps/" + qual + "/wallmeho");
		tBack = (Texture2D)Resources.Load("Juego/" + qual + "/TapBack");
		//PreguntaWall
		tFondoWall = (Texture2D)Resources.Load("MenuChamps/" + qual + "/platePregunta");
		tTextoDoYou = (Texture2D)Resources.Load("MenuChamps/" + qual + "/doyouwant");
		tTextoAsYour = (Texture2D)Resources.Load("MenuChamps/" + qual + "/asyour");
		tBackOff = (Texture2D)Resources.Load("MenuChamps/" + qual + "/backoff");
		//YESNO
		tYes = (Texture2D)Resources.Load("Juego/" + qual + "/yes");
		tYesho = (Texture2D)Resources.Load("Juego/" + qual + "/yesho");
		tNo = (Texture2D)Resources.Load("Juego/" + qual + "/no");
		tNoho = (Texture2D)Resources.Load("Juego/" + qual + "/noho");
		loadedTextures = true;
	}
	
	//ESTILOS
	GUIStyle Back;
	
	//RECTS
	Rect _rectBack;
	
	//FONDO
	void BuildFondo(){
		// The background texture is stretched across the full screen by the empty label in
		// DrawFondo.
		FondoAPP = new GUIStyle();
		FondoAPP.normal.background = tPrefondo;
	}
	void DrawFondo(){
		GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, FondoAPP);
	}
	
	//textocHAMP
	public void BuildTextoChamp(){
	}
	/// <summary>
	/// Screens narrower than 480 pixels use the small font. Runs inside the panel's GUI group, so
	/// rTextoChamp is relative to the panel.
	/// </summary>
	public void DrawTextoChamp(){
		GUIStyle estiloLetra = null;
		if (Screen.width < 480) {
			estiloLetra = LetraPequena;
		} else {
			estiloLetra = LetraGrande;
		}
		// The name shows only after the zoom-in set drawVolver and only when the first skin no
		// longer carries the placeholder texture whose instance id LoadFakeTexture stored.
		if (drawVolver && GlobalVarsChampionSystem.Instance.ListadoChamps != null && GlobalVarsChampionSystem.Instance.ListadoChamps.Count > 0
		    && GlobalVarsChampionSystem.Instance.ListadoChamps[0] != null && GlobalVarsChampionSystem.Instance.ListadoChamps[0].renderer.material.mainTexture.GetInstanceID() != fackedTexture) {
			string nombre = GlobalVarsChampionSystem.Instance.ListadoChamps[0].name;
			GUI.Label(rTextoChamp, nombre, estiloLetra);
		}
	}
	
	//PREGUNTAWALL
	private bool drawPreguntaWall = false;
	
	GUIStyle fondoWall;
	GUIStyle textoArriba;
	GUIStyle textoAbajo;
	GUIStyle Yes;
	GUIStyle No;
	
	Rect rFondoWall;
	Rect rTextoArriba;
	Rect rNombreChamp;
	Rect rTextoAbajo;
	Rect _rectYes;
	Rect _rectNo;
	/// <summary>
	/// The panel is 90% of screen width at 5% from the left and 64% down, with height fixed at 0.46
	/// of width. For a 1000x2000 screen that is (50, 1280, 900, 414). The inner rects are relative
	/// to the panel because they are drawn inside GUI.BeginGroup: text (90, 82, 720, 50), name line
	/// at y 144, lower text at y 207, Yes (72, 289, 360, 57) and No (468, 289, 360, 57).
	/// </summary>
	void BuildPreguntaWall(){
		fondoWall = new GUIStyle();
		Texturizar.Do (fondoWall, tFondoWall, tFondoWall);
		
		textoArriba = new GUIStyle();
		Texturizar.Do (textoArriba, tTextoDoYou, null);

		textoAbajo = new GUIStyle();
		Texturizar.Do (textoAbajo, tTextoAsYour, null);
		
		Yes = new GUIStyle();
		Texturizar.Do (Yes, tYes, tYesho);
		
		No = new GUIStyle();
		Texturizar.Do (No, tNo, tNoho);
		
		double xPanel = Screen.width * 0.05f; //x gap
		double yPanel = Screen.height * 0.64f; //ygap
		double anchoPanel = Screen.width * 0.9f; //Ancho
		double altoPanel = anchoPanel * 0.46f;//alto
		int x = (int)xPanel;
		int y = (int)yPanel;
		int w = (int)anchoPanel;
		int h = (int)altoPanel;
		rFondoWall = new Rect(x, y, w,h);
		int xTexto = (int)(anchoPanel*0.1f);
		int yArriba = (int)(altoPanel * 0.2f);
		int anchoTexto = (int)(anchoPanel * 0.8f);
		int altoTexto = (int)((anchoPanel * 0.8f) * 0.07f);
		int yChamp = (int)(altoPanel * 0.35f);
		int yAbajo = (int)(altoPanel * 0.5f);
		int anchoBoton = (int)(anchoPanel * 0.40f);
		int altoBoton = (int)((anchoPanel * 0.40f) * 0.16f);
		int xYes = (int)(anchoPanel * 0.08f);
		int xNo = (int)(anchoPanel * 0.52f);
		int yBotones = (int)(altoPanel * 0.7f);
		rTextoArriba = new Rect(xTexto, yArriba, anchoTexto, altoTexto);
		rTextoAbajo = new Rect(xTexto, yAbajo, anchoTexto, altoTexto);
		_rectYes = new Rect(xYes, yBotones, anchoBoton,altoBoton);
		_rectNo = new Rect(xNo, yBotones, anchoBoton, altoBoton);
		rTextoChamp = new Rect(xTexto, yChamp, anchoTexto, altoTexto);	
	}
	/// <summary>
	/// Drawn last in OnGUI, so setting clickedGUI here overrides any false set earlier in the same
	/// pass and keeps input from reaching the delegate while the panel is open.
	/// </summary>
	void DrawPreguntaWall(){
		if(drawPreguntaWall){
			GUI.Label(rFondoWall, string.Empty, fondoWall);
			clickedGUI = true;
			GUI.BeginGroup(rFondoWall);
			GUI.Label(rTextoArriba, string.Empty, textoArriba);
			DrawTextoChamp();
			GUI.Label(rTextoAbajo, string.Empty, textoAbajo);
			if(GUI.Button(_rectYes, string.Empty, Yes)){

				// Both answers restore the normal back-button style and close the panel.
				botonVolverActivo = botonVolver;
				clickedGUI = true;
				drawPreguntaWall = false;
				// Before the skins finish loading there is no picture to share yet.
				List<GameObject> listado = GlobalVarsChampionSystem.Instance.ListadoChamps;
				GameObject goChamp = listado != null && listado.Count > 0 ? listado[0] : null;
				
				// A main texture that is not a Texture2D gives null here, and then no wallpaper
				// call is made.
				var tex = goChamp != null ? goChamp.renderer.material.mainTexture as Texture2D : null;
				if(tex != null){
					Debug.Log("Entrada a native");
					NativeAccess.Instance.SetWallPapper(tex, "picture.jpg");		
				}
			}
			if(GUI.Button(_rectNo, string.Empty, No)){

				botonVolverActivo = botonVolver;
				clickedGUI = true;
				drawPreguntaWall = false;
			}
			GUI.EndGroup();
		}
	}
	
	//Botones
	GUIStyle botonVolverActivo;
	GUIStyle botonVolver;
	GUIStyle botonVolverOff;
	GUIStyle botonWall;
	Rect rBotonVolver;
	Rect rBotonWall;
	bool drawVolver = false;
	private bool clickedGUI;
	
	/// <summary>
	/// On a 1000x2000 screen the back button is (120, 1880, 380, 80) and the wallpaper button is at
	/// x 520. Below 480 pixels wide the buttons grow: on 320x480, h is 24, w is 134, back x is 16,
	/// wall x is 166 and y is 450.
	/// </summary>
	void BuildBotones(){
		botonVolver = new GUIStyle();
		Texturizar.Do (botonVolver, tbotonBack, tbotonBackho);
		
		botonVolverOff = new GUIStyle();
		Texturizar.Do (botonVolverOff, tBackOff, tBackOff);
		
		botonWall = new GUIStyle();
		Texturizar.Do (botonWall, tWallMe, tWallMeho);
		botonVolverActivo = botonVolver;
		double xVolver =  Screen.width * 0.12f;
		double xWall = Screen.width * 0.52F;
		double yBotones = Screen.height * 0.94f;
		double anchoBoton = Screen.width * 0.38f;
		double altoBoton = Screen.height * 0.04f;
		if(Screen.width < 480){
			altoBoton = Screen.height * 0.05f;
			anchoBoton = Screen.width * 0.42f;
			xVolver =  Screen.width * 0.05f;
			xWall = Screen.width * 0.52F;
			yBotones = Screen.height * 0.9375f;
		}
		int x = (int)xVolver;
		int x2 = (int)xWall;
		int y = (int)yBotones;
		int w = (int)anchoBoton;
		int h = (int)altoBoton;
		rBotonVolver= new Rect(x,y,w,h);
		rBotonWall= new Rect(x2,y,w,h);
	}

	void DrawBotones(){
		// The buttons exist only after a zoom-in set drawVolver, and they hide while a
		// return-to-menu request is pending.
		if(drawVolver && !Peticiones.SolicitudBack){
			if(GUI.Button (rBotonVolver, string.Empty, botonVolverActivo)){
				if(!drawPreguntaWall){
					clickedGUI = true;

					drawVolver = false;
					// Raising ZoomCamara makes OnGUI run the zoom again; _zoom is true at this
					// point, so the camera zooms back out.
					GlobalVarsChampionSystem.Instance.ZoomCamara = true;
					// Destroys the skin objects, but the list still holds the references until
					// PreEjecutarZoomCamara clears ChampShown on the next zoom-in.
					foreach(GameObject gos in GlobalVarsChampionSystem.Instance.ListadoChamps){
						Destroy(gos);
					}
				}
			} else {
				clickedGUI = false;
			}

			if(GUI.Button (rBotonWall, string.Empty, botonWall)){
				if(!drawPreguntaWall){
					botonVolverActivo = botonVolverOff;
					drawPreguntaWall = true;
					clickedGUI = true;
				}
			} else {
				clickedGUI = false;
			}
		}
	}

	//BackBotton
	void BuildBack(){
		Back = new GUIStyle();
		Texturizar.Do (Back, tBack, tBack);
		
		double ancho =  Screen.width * 0.9f;
		double alto = ancho * 0.154285f;
		int w = (int)ancho;
		int h = (int)alto;
		int x = Centrador.CentrarElemento(Screen.width, w);
		double posY = Screen.height - (alto + (Screen.height*0.01f));
		int y = (int)posY;
		_rectBack = new Rect(x, y, w, h);
	}

	void DrawBack(){
		// Shown only while Peticiones.SolicitudBack is set; a click clears it, plays the back cue
		// and loads the "Inicio" scene.
		if(Peticiones.SolicitudBack){
			if(GUI.Button (_rectBack, string.Empty, Back)){
				clickedGUI = true;
				Peticiones.SolicitudBack = false;
				PlayAtras();
				Application.LoadLevel("Inicio");
			} else {
				clickedGUI = false;
			}
		}
	}
	#endregion

	/// <summary>
	/// From the "Animacion" pref: 0 animates camera moves with InvokeRepeating every 0.1 s, and any
	/// other value applies the whole move at once in a loop.
	/// </summary>
	int animacion;
	#region UNITY-UNITY
	/// <summary>
	/// Textures must be loaded before the Build methods run, because each GUIStyle captures the
	/// texture references present at build time.
	/// </summary>
	void Awake() {
		_sonido = PlayerPrefs.GetInt("Sonidos");
		animacion = PlayerPrefs.GetInt("Animacion");

		rutaCacheImagenes = Application.persistentDataPath + "//";

		Spinner = (Texture2D)Resources.Load ("Spinner");

		_cacheImagenes = new DiskCache(rutaCacheImagenes, "Loading", 6, 25, false);
		_cacheImagenes.LoadCache();
		
		LoadTexturesByQuality();
		BuildFondo();
		BuildBotones();
		BuildTextoChamp();
		BuildPreguntaWall();
		BuildBack();
	}
	#endregion
	
	#region MY METHOD
	/// <summary>
	/// StartThisShit replaces this Tiles array with a fresh one of the same size.
	/// </summary>
	void Start(){
		int numeroChampions = Game.ListaChampions.ChampionsOriginal.Count;
		Tiles = new Tile[numeroChampions];
		for(int i = 0; i<numeroChampions; i++){
			Tiles[i] = new Tile();
		}
		
		StartThisShit();
	}
	
	void Update () {
	}
	#endregion
	
	#region MODIFIER
	//Implementacion de singleton
	private static Champions instance;
	
	/// <summary>
	/// The instance is found lazily in the scene; the result is cached until OnDestroy clears it.
	/// </summary>
	public static Champions Instance {
		get{ 
			if(instance == null){
				instance = FindObjectOfType(typeof(Champions)) as Champions;
				if(instance == null) {
					// When no Champions exists in the scene one is created on a new object named
					// "[Champions]"; either object is kept in thisMap, and tiles are parented to
					// it.
					thisMap = new GameObject("[Champions]");
					instance = thisMap.AddComponent<Champions>();
					instance.EnsureMap();
				}
				else
					thisMap = instance.gameObject;
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Clearing the static lets the next Instance access find or create a fresh component after a
	/// scene change.
	/// </summary>
	void OnDestroy() {
		instance = null;
	}
	
	public void EnsureMap() {
	}
	
	private void setLoadingTilesTrue(){
		GlobalVarsChampionSystem.Instance.LoadingTiles = true;
	}
	private void setLoadingTilesFalse(){
		GlobalVarsChampionSystem.Instance.LoadingTiles = false;
	}
	
	#endregion
	
	/// <summary>
	/// Resets the camera, destroys existing tiles tagged "TileCuadrado", and loads any prefab not
	/// assigned in the Inspector. Every tile starts at ZoomLevel 1, so LoadTexture gives each one
	/// the same "PortraitMode/&lt;quality&gt;/1" image. The placeholder plane must be created after
	/// the prefabs are loaded, since LoadLoadingFaked instantiates them.
	/// </summary>
	public void StartThisShit(){
		Camera.main.transform.position = new Vector3 (6.35067f, 30f, -23.50408f);
		GameObject[] compte = GameObject.FindGameObjectsWithTag("TileCuadrado");
		setLoadingTilesFalse();  
		foreach(var d in compte){
			GameObject.Destroy(d);
		}
		setLoadingTilesTrue();
		if(GO_Tile == null){
			GO_Tile = (GameObject)Resources.Load ("TilePrefabCuadrado");
		}
		
		if(GO_ChampPrefab == null){
			GO_ChampPrefab = (GameObject)Resources.Load ("TilePrefabRectangulo");
		}
		if(GO_ChampPrefabGrande == null){
			GO_ChampPrefabGrande = (GameObject)Resources.Load ("TilePrefabRectanguloGrande");
		}
		
		TileList = CAM_CheckChampionSystemInFOV.Instance.List_GO_COLL;
		// Clearing through this alias also empties the list held by CAM_CheckChampionSystemInFOV.
		TileList.Clear();
		int numeroChampion = Game.ListaChampions.ChampionsOriginal.Count;
		
		Tiles = new Tile[numeroChampion];
		TilesRefresh = new Tile[numeroChampion];
		TilesShown.Clear();
		
		for(int i = 0; i<numeroChampion; i++){
			Tiles[i] = new Tile();
			Tiles[i].ZoomLevel = 1;
		}
		LoadLoadingFaked();
		StartCoroutine (CreateGameObjectsTilesFirstTime(Tiles));
	}

	/// <summary>
	/// Creates the loading plane only once, at the camera's x, height 50 and z minus 1. It always
	/// uses the quality-0 folder, whatever the "Calidad" pref holds.
	/// </summary>
	private void LoadLoadingFaked(){
		Texture2D tex = new Texture2D(4, 4);
		if(loadingGO == null){
			loadingGO = ((GameObject)GameObject.Instantiate(GO_ChampPrefabGrande, new Vector3(Camera.main.transform.localPosition.x,50,Camera.main.transform.localPosition.z-1), GO_Tile.transform.rotation));
			tex = (Texture2D)Resources.Load ("LoadingBack/0/loadingBack");
			loadingGO.renderer.material.mainTexture = tex;
		}
	}
	
	/// <summary>
	/// Crea los tiles que tienen menos zoom visible por pantalla
	/// </summary>
	/// <returns>
	/// The game objects tiles first time.
	/// </returns>
	public IEnumerator CreateGameObjectsTilesFirstTime(Tile[] Tls){
		setLoadingTilesTrue();
		GOShown.Clear();
		int numeroChamps = Game.ListaChampions.ChampionsOriginal.Count;
		int j = 0;
		int z = 0;
		
		// Lays tiles in rows of 10 spaced 11 units apart. j increments at i = 0, so the first row
		// sits at z - 11: i = 0 goes to (cx, 0, cz - 11), i = 9 to (cx + 99, 0, cz - 11) and i =
		// 10 to (cx, 0, cz - 22).
		for(int i = 0; i<numeroChamps; i++){
			if(i %10 == 0){
				j++;
				z = 0;
			}
			//Si aun no se creo un GO, lo creo en la posicion en la que este
			GameObject GO_Tile_Instance = ((GameObject)GameObject.Instantiate(GO_Tile,
			                                                                  new Vector3(XYZCentralTileUnity.x + (z * 11), 
			                                                                              0, XYZCentralTileUnity.z - (j * 11)), GO_Tile.transform.rotation));
			z++;
			// The object's name is the champion's Original number as text, the same kind of value
			// OnGUI and LoadCharSkins read back from NombreChar with int.Parse.
			GO_Tile_Instance.name = ((Champion) Game.ListaChampions.ChampionsOriginal[i]).Original + "";
			GO_Tile_Instance.transform.parent = thisMap.transform;
			// Waiting on the nested coroutine keeps tiles created one at a time, in order.
			yield return StartCoroutine(LoadTexture(Tls[i], GO_Tile_Instance));
			// TilesShown was cleared in StartThisShit and grows by one each step, so Insert at i
			// appends; a list shorter than i would make Insert throw.
			TilesShown.Insert(i,Tiles[i]);
			GOShown.Add(GO_Tile_Instance);
		}
		setLoadingTilesFalse();
		// Started by name, so it can be stopped with StopCoroutine("CargarPortraits").
		StartCoroutine("CargarPortraits");
	}
	
	/// <summary>
	/// Path is "PortraitMode/&lt;Calidad&gt;/&lt;ZoomLevel&gt;", so quality 1 at zoom 1 loads
	/// "PortraitMode/1/1".
	/// </summary>
	private IEnumerator LoadTexture(Tile Tl, GameObject GO){
		Texture2D textura = new Texture2D(4,4);
		int calidad = PlayerPrefs.GetInt("Calidad");
		string ruta = "PortraitMode/" + calidad + "/";
		//Las texturas estna organizadas por su zoom asociado;
		ruta += (Tl.ZoomLevel);
		textura = (Texture2D)Resources.Load (ruta);
		GO.renderer.material.mainTexture = textura;
		yield break;
	}
	
	public IEnumerator CargarPortraits(){
		int i = 0;
		foreach(GameObject go in GOShown){
			// Looks up the champion with index i, the same way CreateGameObjectsTilesFirstTime
			// did, so each tile gets its own champion's portrait.
			Champion champion = Game.ListaChampions.ChampionsOriginal[i] as Champion;
			// Portraits load only for ids not in AvailablePortrait; the other tiles keep the
			// PortraitMode image.
			if(!Game.GameState.AvailablePortrait.Contains(champion.IdChampion)){
				yield return StartCoroutine(LoadCharTexture(go, champion));
			}
			i++;
		}
	}
	
	/// <summary>
	/// Path is "Portraits/&lt;Calidad&gt;/&lt;IdChampion&gt;".
	/// </summary>
	private IEnumerator LoadCharTexture(GameObject GO, Champion champ){
		Texture2D textura = new Texture2D(4,4);
		int calidad = PlayerPrefs.GetInt("Calidad");
		string ruta = "Portraits/" + calidad + "/";
		ruta += (champ.IdChampion);
		textura = (Texture2D)Resources.Load (ruta);
		GO.renderer.material.mainTexture = textura;
		yield break;
	}
	
	/// <summary>
	/// Unity can call this several times per frame, once per GUI event, so the draw methods rebuild
	/// buttons on every call and clickedGUI is re-evaluated each time.
	/// </summary>
	void OnGUI(){
		if(loadedTextures){
			DrawFondo();
			DrawBotones();
			DrawBack();
			DrawPreguntaWall();
		}
		if(!clickedGUI){
			inputDelegate(this,false);
		}
		if(GlobalVarsChampionSystem.Instance.MoverCamara){
			PreEjecutarMovimientoCamara();
		}
		if(GlobalVarsChampionSystem.Instance.ZoomCamara){
			string nombreChampion = GlobalVarsChampionSystem.Instance.NombreChar;
			// int.Parse throws a FormatException if NombreChar is not a number.
			int numero = int.Parse(nombreChampion);
			int IdChampion = -1;
			foreach(System.Collections.DictionaryEntry entry in Game.ListaChampions.ChampionsOriginal){
				Champion ch = entry.Value as Champion;
				if(numero == ch.Original){
					IdChampion = ch.IdChampion;
					break;
				}
			}
			// Only champions whose id is in UnlockedPortrait zoom; for any other, the request is
			// dropped by clearing the flag.
			if(IdChampion != -1 && Game.GameState.UnlockedPortrait.Contains(IdChampion)){
				// Zooming in (_zoom false) uses -1.5, so the camera moves +1.5 on its local z
				// while gapY drops from 30 to 0 in 20 steps. Zooming out uses +1.5 and moves back
				// the same 30 units.
				if(_zoom){
					operY = 1.5f;
				}else{
					operY = -1.5f;
				}
				PreEjecutarZoomCamara();
			}else{
				GlobalVarsChampionSystem.Instance.ZoomCamara = false;
				animandoCamera = false;
			}	
		}
	}
	
	float gapZ;
	float operZ;
	float gapX;
	float operX;
	bool ajusteZ;
	bool ajusteX;
	bool animandoCamera = false;
	
	/// <summary>
	/// The gap is hit point minus camera point, and oper has the opposite sign. Each step moves the
	/// camera one unit (the z gap along its local y axis) and shrinks the gap by one until it is 1
	/// or less. For example, hit x 10 and camera x 4 give gapX 6, which is closed in five steps and
	/// leaves 1.
	/// </summary>
	private void PreEjecutarMovimientoCamara(){
		if(!animandoCamera){
			animandoCamera = true;
			float zP1 = GlobalVarsChampionSystem.Instance.zHitPoint;
			float zP2 = GlobalVarsChampionSystem.Instance.zCameraPoint;
			gapZ = zP1 - zP2;
			
			float xP1 = GlobalVarsChampionSystem.Instance.xHitPoint;
			float xP2 = GlobalVarsChampionSystem.Instance.xCameraPoint;
			gapX = xP1 - xP2;
			
			if(gapZ<0){
				operZ = 1;
			}else{
				operZ = -1; 
			}
			if(gapX<0){
				operX = 1;
			}else{
				operX = -1; 
			}
			if(animacion == 0){
				InvokeRepeating("MoverCamara",0,0.1f);
			}else{
				// ajusteX and ajusteZ must both be false on entry; they are reset below so the
				// next move starts clean.
				while(!ajusteX || !ajusteZ){
					if(Mathf.Abs(gapZ)>1){
						Camera.main.transform.Translate(0,-operZ,0);
						gapZ = gapZ + operZ;
					}else{
						ajusteZ = true;
					}
					
					if(Mathf.Abs(gapX)>1){
						Camera.main.transform.Translate(-operX,0,0);
						gapX = gapX + operX;
					}else{
						ajusteX = true;
					}
				}
				GlobalVarsChampionSystem.Instance.MoverCamara = false;
				animandoCamera = false;
				ajusteX = false;
				ajusteZ = false;
			}
		}
	}
	/// <summary>
	/// Runs every 0.1 s via InvokeRepeating until both axes finish, then resets the shared flags
	/// and cancels only its own repetition.
	/// </summary>
	private void MoverCamara(){
		if(Mathf.Abs(gapZ)>1){
			Camera.main.transform.Translate(0,-operZ,0);
			gapZ = gapZ + operZ;
		}else{
			ajusteZ = true;
		}
		
		if(Mathf.Abs(gapX)>1){
			Camera.main.transform.Translate(-operX,0,0);
			gapX = gapX + operX;
		}else{
			ajusteX = true;
		}
		if(ajusteX && ajusteZ){
			GlobalVarsChampionSystem.Instance.MoverCamara = false;
			animandoCamera = false;
			ajusteX = false;
			ajusteZ = false;
			CancelInvoke("MoverCamara");
		}
	}
	
	bool zoomCamera = false;
	float operY;
	float gapY;
	bool ajusteY;
	bool _zoom = false;
	/// <summary>
	/// zoomCamera blocks re-entry while a zoom runs. Only a zoom-in clears the old skins, shows the
	/// buttons and starts loading new skins.
	/// </summary>
	private void PreEjecutarZoomCamara(){
		if(!zoomCamera){
			if(!_zoom){
				ChampShown.Clear();
				drawVolver = true;
				StartCoroutine(LoadLoadingSkins());
			}
			zoomCamera = true;
			gapY = 30;
			
			if(animacion == 0){
				InvokeRepeating("EjecutarZoomCamara",0,0.1f);
			}else{
				while(gapY > 0){
					Camera.main.transform.Translate(0,0,-operY);
					if(!_zoom){
						gapY = gapY + operY;
					}else{
						gapY = gapY - operY;
					}
				}
				GlobalVarsChampionSystem.Instance.ZoomCamara = false;
				zoomCamera = false;
				gapY = 0;
				// Flipping _zoom after each finished zoom makes the next request go the other way.
				_zoom = !_zoom;
			}
		}
	}
	private void EjecutarZoomCamara(){
		if(gapY > 0){
			Camera.main.transform.Translate(0,0,-operY);
			if(!_zoom){
				gapY = gapY + operY;
			}else{
				gapY = gapY - operY;
			}
		}else{
			ajusteY = true;
		}
		if(ajusteY){
			GlobalVarsChampionSystem.Instance.ZoomCamara = false;
			zoomCamera = false;
			ajusteY = false;
			gapY = 0;
			_zoom = !_zoom;
			// CancelInvoke with no name stops every Invoke on this component, including a
			// MoverCamara repetition still running.
			CancelInvoke();
		}
	}

	GameObject loadingGO;
	int fackedTexture;
	/// <summary>
	/// While skins load, the placeholder plane is translated in its own space by its x and z
	/// offsets from the camera and 59 units down; LoadCharSkins moves it up 59 again when every
	/// skin is placed.
	/// </summary>
	private IEnumerator LoadLoadingSkins(){
		if(loadingGO != null){
			float desplazarX = loadingGO.transform.localPosition.x - Camera.main.transform.localPosition.x;
			float desplazarZ = loadingGO.transform.localPosition.z - Camera.main.transform.localPosition.z;
			loadingGO.transform.Translate(desplazarX, -59, desplazarZ);
		}
		StartCoroutine(LoadCharSkins());
		yield break;
	}
	
	/// <summary>
	/// Skins form a column under the camera at y = -14 - 5i, so the first three sit at -14, -19 and
	/// -24. Ids not in AvailableLoading are downloaded; ids in it get the placeholder texture.
	/// </summary>
	private IEnumerator LoadCharSkins(){
		string sNumeroChampion = GlobalVarsChampionSystem.Instance.NombreChar; 
		int numeroChampion = int.Parse(sNumeroChampion);
		List<Champion> champs = Game.ListaChampions.GetChampionLoading(numeroChampion);
		
		int numeroChamps = champs.Count;
		for(int i = 0; i<numeroChamps; i++){
			//Si aun no se creo un GO, lo creo en la posicion en la que este
			GameObject GO_Champ_Instance = ((GameObject)GameObject.Instantiate(GO_ChampPrefab,
			                                                                   new Vector3(Camera.main.transform.localPosition.x,
			                                                                               -14 + (-5 * i),
			                                                                               Camera.main.transform.localPosition.z), GO_Tile.transform.rotation));
			GO_Champ_Instance.name = champs[i].NombreChampion;
			GO_Champ_Instance.transform.parent = thisMap.transform;
			if(!Game.GameState.AvailableLoading.Contains(champs[i].IdChampion)){
				yield return StartCoroutine(LoadLoadingTexture(champs[i], GO_Champ_Instance));
			}else{
				yield return StartCoroutine(LoadFakeTexture(GO_Champ_Instance));
			}
		}
		// Published only after the loop, so ListadoChamps reflects the finished set in the same
		// order as champs.
		GlobalVarsChampionSystem.Instance.ListadoChamps = ChampShown;
		if(loadingGO != null){
			loadingGO.transform.Translate(0,59,0);
		}
	}
	
	/// <summary>
	/// Remembers the placeholder's instance id so DrawTextoChamp can hide the name while the first
	/// skin still shows it.
	/// </summary>
	private IEnumerator LoadFakeTexture(GameObject GO){
		Texture2D textura = new Texture2D(4,4);
		int calidad = PlayerPrefs.GetInt("Calidad");
		string ruta = "LoadingChamp/" + calidad + "/loadingChamp";
		textura = (Texture2D)Resources.Load (ruta);
		GO.renderer.material.mainTexture = textura;
		fackedTexture = GO.renderer.material.mainTexture.GetInstanceID();
		ChampShown.Add(GO);
		yield break;
	}
	/// <summary>
	/// The "Disco" pref at 0 uses the disk cache; any other value downloads without caching. If the
	/// cache returns no data for an image it reports as present, no texture is set and the object
	/// is not added to ChampShown.
	/// </summary>
	private IEnumerator LoadLoadingTexture(Champion champion, GameObject GO){
		ImagenGame ig = new ImagenGame(champion.IdChampion);
		Texture2D textura = new Texture2D(100, 100);
		int usoDisco = PlayerPrefs.GetInt("Disco");
		if(usoDisco == 0){
			if(!_cacheImagenes.Exist(ig)){
				WWW wdowload = new WWW(champion.UrlLoadScreen);
				// Yielding a WWW resumes once the download finishes.
				yield return wdowload;
				// The object may have been destroyed during the download, so its texture is set
				// only if it still exists.
				if(GO != null){
					textura = wdowload.texture;
					
					ig.SetInfo(textura.EncodeToPNG());
					
					// Only successful downloads that produced encoded bytes are written to the
					// cache.
					if(ig.GetInfo() != null && wdowload.error == null){
						_cacheImagenes.InsertElement(ig);
					}
					
					GO.renderer.material.mainTexture = wdowload.texture;
					wdowload.Dispose();
					wdowload = null;
				}
				ChampShown.Add(GO);
				yield break;
			}else{
				ig = _cacheImagenes.GetInfo(ig) as ImagenGame;
				if(ig != null && ig.GetInfo() != null){
					
					// Cached bytes are decoded first so the image is still available if the
					// refresh download below fails.
					textura.LoadImage((byte[])ig.GetInfo());
					
					WWW www = new WWW(champion.UrlLoadScreen);						
					yield return www;
					
					// On a successful refresh, the shown texture and the cached copy are both
					// replaced with the new image.
					if(GO != null && www.error == null){
						GO.renderer.material.mainTexture = www.texture;
						ig.SetInfo(www.texture.EncodeToPNG());
						_cacheImagenes.ReplaceElement(ig);
					}
					www.Dispose();
					
					// Whether or not the refresh worked, the final texture is decoded from ig,
					// which holds either the new or the cached bytes.
					textura.LoadImage((byte[])ig.GetInfo());
					GO.renderer.material.mainTexture = textura;
					ChampShown.Add(GO);
					yield break;
				}
			}
		}else{
			// This path never writes to the cache, so every visit downloads the image again.
			WWW wdowload = new WWW(champion.UrlLoadScreen);
			yield return wdowload;
			if(GO != null){
				textura = wdowload.texture;
				
				ig.SetInfo(textura.EncodeToPNG());
				
				GO.renderer.material.mainTexture = wdowload.texture;
				wdowload.Dispose();
				wdowload = null;
			}
			ChampShown.Add(GO);
		}
	}
}
