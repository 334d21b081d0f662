/*
 * Runs a guess-the-champion round: it shows a portrait on a spawned tile, draws three shuffled
 * name buttons with Unity's immediate-mode GUI, and counts a score down until one is picked. Awake
 * loads textures and precomputes every rectangle as fractions of the screen size. StartThisShit
 * picks the champions, clears old tiles and starts a coroutine chain (background tile, then
 * portrait) that ends by starting the countdown and setting _hasLoaded so OnGUI shows the names. A
 * pick sets _acierto and _solved, stops the timers and banks points. The result screen then calls
 * NexButton for the next round or the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OMSTiles.Tiles;
using UnityEngine;

using System.Security.Principal;
using Syvevo;
using OMSTiles;


/// <summary>
/// Script principal de control del Mapa. Sencillo, crea inicialmente los gameobjects de los tiles y lanza la corrutina para actualizar.
/// </summary>
public class PortraitMode : MonoBehaviour {
	
	Texture Spinner;
	int _numJuegos;
	System.Random _rnd;

	bool isLoadingTiles;
	public Posicion PosicionTile;
	public Tile[] Tiles;
	public Tile[] TilesRefresh;
	public GameObject GO_Tile;
	public GameObject goTeemo;

	public int Dificultad {get;set;}
	public Vector3 xYZCentralTileUnity{get{return XYZCentralTileUnity;}set{XYZCentralTileUnity = value;}}
	
	public List <Tile> TilesShown = new List <Tile> ();
	private List <GameObject> GOShown = new List <GameObject> ();
	public List <GameObject> TileList = new List<GameObject>();

		
	private bool _hasLoaded;

	ObjectCache.DiskCache _cacheImagenes;
	
	int oneTime = 0;
	private Vector3 XYZCentralTileUnity;
		
	public AudioSource PistaContinua;
	public AudioSource SonidoWelcome;
	public AudioSource SonidoAdelante;
	public AudioSource SonidoAtras;
	public AudioSource SonidoVictory;
	public AudioSource SonidoDefeat;
	
	
	
	 
	AudioClip _sonidoWelcome;
	AudioClip _sonidoAdelante;
	AudioClip _sonidoAtras;
	AudioClip _sonidoVictory;
	AudioClip _sonidoDefeat;
	
	/// <summary>
	/// Sound switch read from PlayerPrefs key "Sonidos" in Awake; every Play method does nothing
	/// unless it is 0, which is also what GetInt returns when the key was never saved.
	/// </summary>
	int _sonido;
	
	/// <summary>
	/// Loads the clip from Resources only on first use and caches it in the field, so later calls
	/// just replay the already assigned AudioSource.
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
	/// Stops both navigation sources before playing so a forward and a back sound never overlap,
	/// and a repeated press restarts the clip from its beginning.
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
	
	/// <summary>
	/// Stop then Play restarts the result jingle if it is still running from an earlier round.
	/// </summary>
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
	
	private static PortraitMode instance;
	
	public static PortraitMode Instance
	{
	  get 
	  { 
	    if (instance == null)
	    {
	      // Uses the scene instance if there is one. Otherwise it creates a host object. Either
	      // object is stored in thisMap, which is the parent that the tile code later needs.
	      instance = FindObjectOfType(typeof(PortraitMode)) as PortraitMode;
	      if (instance == null)
	      {
	        thisMap = new GameObject("[PortraitMode]"); 
	        
	        instance = thisMap.AddComponent<PortraitMode>();
	        
	        instance.EnsureMap();
	      }
	      else
	        thisMap = instance.gameObject;
	    }
	    return instance;
	  }
	}

	/// <summary>
	/// Parent transform for the spawned tile and portrait objects; it is assigned only inside the
	/// Instance getter.
	/// </summary>
	public static GameObject thisMap = null;

	public void EnsureMap(){
		
	}
	
	
	private bool[] _loaded;

	private bool loadedTextures;
	Texture2D tPrefondo;
	Texture2D tBoton;
	Texture2D tBotonho;
	Texture2D tBotonCancel;
	Texture2D tBotonCancelho;
	Texture2D tTextoType;
	Texture2D tFondoPergamino;
	Texture2D tFondoPergaminoBlanco;
	Texture2D tVictory;
	Texture2D tDepis;
	Texture2D tNext;
	Texture2D tNextho;
	Texture2D tEndGame;
	Texture2D tEndGameho;
	Texture2D tSolve;
	Texture2D tSolveho;
	Texture2D tSolveOff;
	Texture2D tSolveOffho;
	Texture2D tBack;
	Texture2D tAnnie;
	
	GUIStyle FondoAPP;
	
	/// <summary>
	/// Target champion whose name goes on button 0 and whose IdChampion selects the portrait;
	/// _otrosDos holds the two wrong names.
	/// </summary>
	Champion _championObjetivo;
	Champion[] _otrosDos;
	
	Rect _pergamino;
	GUIStyle EstiloPergamino;
	
	/// <summary>
	/// botonesSinSuffle keeps the three fixed slots top to bottom; _botones is the permuted copy
	/// indexed by answer, where index 0 is always the correct answer.
	/// </summary>
	Rect[] _botones;
	Rect[] botonesSinSuffle;
	
	/// <summary>
	/// _acierto records whether the last pick was right; _solved switches the GUI from the name
	/// buttons to the result screen.
	/// </summary>
	bool _acierto;
	bool _solved;
	

	GUIStyle estiloBoton;
	public GUIStyle LetraPequena;
	public GUIStyle LetraGrande;
	
	Rect solventarRect1;
	Rect solventarRect2;
	Rect solventarRect3;
	GUIStyle Victory;
	GUIStyle Depis;
	GUIStyle Next;
	GUIStyle EndGame;
	
	GUIStyle Back;
	
	Rect _rectBack;
	
	Rect _rectAnnie;
	bool _showAnnie;
	GUIStyle Annie;
	
	
	
	void Awake()
	{
		_sonido = PlayerPrefs.GetInt("Sonidos");
		
		Spinner = (Texture2D)Resources.Load("Spinner");
		
		_rnd = new System.Random();
		
		// Textures must be loaded before the Build methods copy them into GUIStyles, and
		// BuildBotones must run before SuffleBotones, which reads botonesSinSuffle.
		LoadTexturesByQuality();
		
		BuildFondo();
		BuildAnnie();
		BuildBotones();
		SuffleBotones();
		BuildSolventar();
		BuildPergamino();
		BuildBack();
		
		//Reinicio la interfaz a 0;
		Game.ReiniciarJugadasExtendidas();
		Game.ReiniciarJugadas();
	}
	
	// Use this for initialization
	void Start () 
	{		
		
		Game.PistaContinua = PistaContinua;
		Game.PlayMusic();		
		

		// oneTime keeps the welcome sound to the first Start of this component.
		if(oneTime == 0){
			PlayWelcome();
			oneTime = 1;
		}		
		
		
		Tiles = new Tile[1];
		for (int x = 0; x < 1; x++)
		{
			Tiles[x] = new Tile();
		}
		StartThisShit();
		
	}
	
	
	void OnDestroy()
	{
	  // Clearing the static makes the next Instance access search the scene again instead of
	  // returning a destroyed component.
	  instance = null;
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnApplicationQuit () {
			
	}
	
	void OnApplicationPause () {
		
	}
	
	void OnApplicationFocus (){
				
	}
	
	void OnDisable () {
			
	}
	
	void LoadTexturesByQuality(){
		
		// Calidad selects the texture folder, e.g. Calidad 1 reads PortraitMode/1/botonBlanco; an
		// unset key gives 0. The Annie texture does not depend on quality.
		int _calidad = PlayerPrefs.GetInt("Calidad");
		
		tPrefondo = (Texture2D)Resources.Load ("PortraitMode/"+ _calidad +"/prefondoPortrait");
		tBoton = (Texture2D)Resources.Load ("PortraitMode/"+ _calidad +"/botonBlanco");
		tBotonho = (Texture2D)Resources.Load("PortraitMode/"+ _calidad +"/botonBlancoho");
		
		tFondoPergamino = (Texture2D)Resources.Load ("Juego/"+ _calidad + "/pergamino");
		
		tVictory = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/Victory");
		tDepis = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/depis");
		tNext = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/next");
		tNextho = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/nextho");
		
		tEndGame = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/engGame");
		tEndGameho = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/engGameho");
		
		tBack = (Texture2D)Resources.Load ("Juego/"+ _calidad +"/TapBack");
		
		tAnnie = (Texture2D)Resources.Load ("Annie/Annie");
		
		// OnGUI draws nothing but the spinner until this flag is set.
		loadedTextures = true;
			
	}
	
	void BuildFondo(){
		FondoAPP = new GUIStyle();
		FondoAPP.normal.background = tPrefondo;
	}
	
	void DrawFondo(){
		GUI.Label(new Rect (0,0, Screen.width, Screen.height), string.Empty ,FondoAPP);
	}
	
	void OnGUI () {
		
		if (isLoadingTiles)
		{
	        // The spinner turns 8 degrees per frame around its centre; GUI.matrix is saved and
	        // restored so the rotation does not leak into the widgets drawn afterwards.
	        Matrix4x4 tempMat = GUI.matrix;
	
	        float rotation = Time.frameCount * 8;
	        Rect spinnerPos = new Rect(Screen.width / 2f - Spinner.width/2f, Screen.height / 2f - Spinner.height/2f, Spinner.width, Spinner.height);
	
	        GUIUtility.RotateAroundPivot(rotation, spinnerPos.center);
	        GUI.DrawTexture(spinnerPos, Spinner);
	
	        GUI.matrix = tempMat;
        }
		
		
		// Draw order sets layering: background first, then scroll, Annie, name buttons, back
		// button, and the result screen on top.
		if(loadedTextures){
			
			DrawFondo();
			
			DrawPergamino();
			
			DrawAnnie();
			
			DrawBotones();
			
			DrawBack();
			
			DrawSolventar();

		}
        
	}
	
	/// <summary>
	/// Scale step per timer tick for the shown tile; ModoJuego sets its size by difficulty and
	/// TestTiempo flips its sign at the bounds.
	/// </summary>
	float paso = -0.1f;
	
	/// <summary>
	/// Difficulty 0, 1 or 2 picks both the TestTiempo repeat interval and the scale step; any other
	/// value starts no timer, so the score never drops.
	/// </summary>
	void ModoJuego(){
		int _dif = GlobalVarsTileSystem.Instance.Dificultad;
		
		switch(_dif){
		case 0:
			InvokeRepeating("TestTiempo", 0,0.01f);
			paso =-0.1f;
			break;
			
		case 1:
			InvokeRepeating("TestTiempo", 0,0.0001f);
			paso =-0.05f;
			break;
			
		case 2:
			InvokeRepeating("TestTiempo", 0,0.00002f);
			paso =-0.01f;
			break;
		}
		
	}
	
	/// <summary>
	/// Each tick subtracts 1, 2 or 5 points from the top counter by difficulty, only while it is
	/// above zero. From the 4000 set in NextJugada that takes 4000, 2000 or 800 ticks, each landing
	/// exactly on 0, where CancelInvoke stops the timer.
	/// </summary>
	void TestTiempo(){
		
		int _dif = GlobalVarsTileSystem.Instance.Dificultad;
		int _disminuye = 0;
		switch(_dif){
		case 0:
			_disminuye = 1;
			break;
		case 1:	
			_disminuye = 2;
			break;
		case 2:
			_disminuye = 5;
			break;
		}
		
		
				MarcadorArriba _markArriba = (MarcadorArriba)Camera.main.gameObject.GetComponent(typeof(MarcadorArriba));
				int _tempM = _markArriba.Puntuacion;
				if(_tempM > 0){
					_tempM -= _disminuye;
					_markArriba.Puntuacion = _tempM;
				}
		
		// Every shown tile spins slightly around the y axis and grows or shrinks on x and z; paso
		// is reversed whenever the x scale leaves the range 0 to 10, so the scale bounces between
		// those bounds.
		foreach(GameObject item in GOShown){
					item.transform.RotateAround(new Vector3(0f, 1f, 0f), 0.01f);
					item.transform.localScale +=new Vector3(paso,0f,paso);
		
					if(item.transform.localScale.x<0){
						paso = -paso;
						
					}
		
					if(item.transform.localScale.x>10){
						paso = -paso;
						
					}
				}
		
		if(_tempM == 0)
			CancelInvoke();
		
	}
	
	/// <summary>
	/// Stops the countdown and pending coroutines so the score at the moment of the pick is the one
	/// Finalizar reads.
	/// </summary>
	void PararJugada(){
			StopAllCoroutines();
			CancelInvoke();
	}
	
	
	/// <summary>
	/// On a correct pick the remaining countdown points are added to the middle counter, e.g. 2750
	/// left plus 1000 banked gives 3750, which is also copied to GlobalVarsTileSystem.Puntuacion; a
	/// wrong pick leaves the total unchanged.
	/// </summary>
	void Finalizar(){
		
		MarcadorArriba _markArriba = (MarcadorArriba)Camera.main.gameObject.GetComponent(typeof(MarcadorArriba));
		int _tempM = _markArriba.Puntuacion;
		MarcadorMedio _markerMedio = (MarcadorMedio)Camera.main.gameObject.GetComponent(typeof(MarcadorMedio));
		int _tempMM = _markerMedio.Puntuacion;
		
		
				
		if(_acierto){
			_tempMM += _tempM;
		}
		_markerMedio.Puntuacion = _tempMM;
		GlobalVarsTileSystem.Instance.Puntuacion = _tempMM;
		
		if(_acierto){
			GlobalVarsTileSystem.Instance.NumeroAciertos = GlobalVarsTileSystem.Instance.NumeroAciertos+1;
			PlayVictory();
		}else{
			PlayDefeat();
		}
	}
	
	
	
	
	
	/// <summary>
	/// Resets the round flags so the name buttons can return; when Game.tirada is 5 the session
	/// ends instead of loading another round.
	/// </summary>
	void NexButton(){
		_solved = false;
		_acierto = false;
		
		if(Game.tirada == 5){
			EngGame();
			return;
		}
		
		NextJugada ();
		
			
		
	}
	
	
	/// <summary>
	/// _hasLoaded is cleared so DrawBotones hides the names until LoadCharTexture finishes; the
	/// countdown restarts at 4000.
	/// </summary>
	void NextJugada(){
		MarcadorArriba _markArriba = (MarcadorArriba)Camera.main.gameObject.GetComponent(typeof(MarcadorArriba));
		
		int _puntos = 4000;
		_hasLoaded = false;
		
		_markArriba.Puntuacion = _puntos;
		
		//En este mapita fijo a mano para que solo cargue 1 luego será configurable a mano
		Tiles = new Tile[1];
		
		
		for (int x = 0; x < 1; x++)
		{
			Tiles[x] = new Tile();
		}
		
		StartThisShit();
		
		SuffleBotones();
		
		// Ads are disabled on even rounds and enabled on odd ones.
		if((Game.tirada%2)==0){
			AdvertisementHandler.DisableAds();
		}else{
			AdvertisementHandler.EnableAds();
		}
		
	}
	
	/// <summary>
	/// Stores the destination in Peticiones.ScenaObjetivo and goes through the Loading scene rather
	/// than opening Final directly.
	/// </summary>
	void EngGame(){
		
		Game.SalvarAchivements();
		
		Peticiones.ScenaObjetivo = "Final";
		
		Application.LoadLevel("Loading");
		
		
		
	}
	
	void BuildPergamino(){
		
		
		EstiloPergamino = new GUIStyle();
		EstiloPergamino.normal.background = tFondoPergamino;
		
		
		// The scroll is 64% of the screen wide and 30% high, starting at 58% of the height; on
		// 800x1280 that is 512x384 at y 742 after truncation to whole pixels.
		double _w = Screen.width * 0.64f; //400
		double _h = Screen.height * 0.30f; //187
		double _x = Centrador.CentrarElemento (Screen.width, (int)_w);
		double _y = Screen.height * 0.58f;//250
		
		int _Int_x = (int)_x;
		int _Int_y = (int)_y;
		int _Int_w = (int)_w;
		int _Int_h = (int)_h;
		
		_pergamino = new Rect (_Int_x, _Int_y,_Int_w, _Int_h);
	}
	
	void DrawPergamino(){
		GUI.Label(new Rect(_pergamino.x,_pergamino.y,_pergamino.width,_pergamino.height),string.Empty,EstiloPergamino);	
		
	}
	
	void BuildBotones(){
		
		botonesSinSuffle = new Rect[3];
		_botones = new Rect[3];
		
		estiloBoton = new GUIStyle();
		Texturizar.Do(estiloBoton, tBoton, tBotonho);
		
		//estaticos
		double w0 = Screen.width * 0.6f;
		// Three slots of 60% width and 6% height at 60, 70 and 80% of the height; on 480x800 they
		// are 288x48 at y 480, 560 and 640.
		double h0 = Screen.height * 0.06f;
		
		double x0 = Centrador.CentrarElemento(Screen.width, (int)w0);

		//dinamico		tendran que actualizarse
		double y0 = Screen.height * 0.6f;
		double y1 =	Screen.height * 0.7f;
		double y2 = Screen.height * 0.8f;
		
		//pasamos los valores a int
		int int_x0 = (int)x0;
		int int_y0 = (int)y0;
		int int_y1 = (int)y1;
		int int_y2 = (int)y2;
		int int_w0 = (int)w0;
		int int_h0 = (int)h0;
		
		//Rects
		botonesSinSuffle[0]= new Rect(int_x0, int_y0, int_w0, int_h0);
		botonesSinSuffle[1] = new Rect(int_x0, int_y1, int_w0, int_h0);
		botonesSinSuffle[2] = new Rect(int_x0, int_y2, int_w0, int_h0);
	}
	
	/// <summary>
	/// Builds a random permutation: each fixed slot, taken top to bottom, goes to a random answer
	/// index not used yet, redrawing until a free one comes up. With draws 2, 0, 1 the correct
	/// answer (index 0) gets the middle slot.
	/// </summary>
	void SuffleBotones(){
		int _elem = 3;	//el numero de botones a pintar
		int turno = _rnd.Next(_elem);
		int contador = 0;
		
	
		_botones = new Rect[_elem];
		
		List<int> randoms = new List<int>();
		
			for(contador=0; contador<_elem; contador++)
			{
					
				while(randoms.Contains(turno))
				{
					turno = _rnd.Next(_elem);
				}
				
				_botones[turno]= botonesSinSuffle[contador];
				
				
				randoms.Add(turno);
				
				
			
			}
		
	}
	
	void DrawBotones(){
		if(_hasLoaded){
			if(!_solved){
				// Screens wider than 480 pixels take the large font style, others the small one;
				// only font, text colours and alignment are copied, so the button textures stay.
				if(Screen.width>480){
					estiloBoton.font = LetraGrande.font;
					estiloBoton.normal.textColor = LetraGrande.normal.textColor;
					estiloBoton.hover.textColor = LetraGrande.hover.textColor;
					estiloBoton.alignment = LetraGrande.alignment;
				}else{
					estiloBoton.font = LetraPequena.font;
					estiloBoton.normal.textColor = LetraPequena.normal.textColor;
					estiloBoton.hover.textColor = LetraPequena.hover.textColor;
					estiloBoton.alignment = LetraPequena.alignment;
				}
				
				if(_championObjetivo != null){
				
					// Button 0 always shows the target champion, so only it sets _acierto; all
					// three buttons end the round the same way.
					if(GUI.Button(_botones[0],_championObjetivo.NombreChampion,estiloBoton)){
						PlayAdelante();

						_acierto = true;
						_solved = true;
						PararJugada();
						Finalizar();
					}
					
					if(GUI.Button(_botones[1],_otrosDos[0].NombreChampion,estiloBoton)){
						PlayAdelante();

						_acierto = false;
						_solved = true;
						PararJugada();
						Finalizar();
					}
					
					if(GUI.Button(_botones[2],_otrosDos[1].NombreChampion,estiloBoton)){
						PlayAdelante();

						_acierto = false;
						_solved = true;
						PararJugada();
						Finalizar();
					}
				}
			}
			
		}
		
	}
	
	void BuildSolventar(){
		Victory = new GUIStyle();
		Texturizar.Do(Victory, tVictory, null);
		
		Depis = new GUIStyle();
		Texturizar.Do(Depis, tDepis, null);
		
		Next = new GUIStyle();
		Texturizar.Do(Next, tNext, tNextho);
		
		EndGame = new GUIStyle();
		Texturizar.Do(EndGame, tEndGame, tEndGameho);
		
		
		// The result image is 60% of the width with height 0.2868 of that width, keeping its
		// proportions; on a 480-wide screen it is 288x82 at 60% height. The next/end button is 38%
		// wide and 4% high at 75% height.
		double w = Screen.width * 0.6f;
		
		double h = w*0.2868f;
		double x = Centrador.CentrarElemento(Screen.width, (int)w);
		double y = Screen.height * 0.6f;
		
		double y2 = Screen.height * 0.75f;
		
		int int_w = (int)w;
		int int_h = (int)h;
		int int_x = (int)x;
		int int_y = (int)y;
		int int_y2 = (int)y2;
		
		
		double w2 = Screen.width * 0.38f;
		double h3 = Screen.height * 0.04f;
		double x3 = Centrador.CentrarElemento(Screen.width, (int)w2);
		int int_w2 = (int)w2;
		int int_h3 = (int)h3;
		
		
		
		solventarRect1 = new Rect(int_x, int_y, int_w, int_h);
		solventarRect2 = new Rect(int_x, int_y, int_w, int_h);
		solventarRect3 = new Rect((int)x3, int_y2, int_w2, int_h3);
		
	}
	
	void DrawSolventar(){
		if(_solved){
			
			// On the last round the lower button shows the end-game texture; it and the result
			// image both call NexButton, which then ends the session.
			bool _eng = (Game.tirada == 5);
			
			if(_acierto){
				if(GUI.Button(solventarRect1,string.Empty,Victory)){
					PlayAdelante();

					NexButton();
				}
			}else{
				if(GUI.Button(solventarRect2,string.Empty,Depis)){
					PlayAdelante();

					NexButton();
				}
				
			}
			
			GUIStyle _estiloBotonSiguiente;
			
			if(_eng){
				_estiloBotonSiguiente = EndGame;
			}else{
				_estiloBotonSiguiente = Next;
			}
			
			
				
			if(GUI.Button(solventarRect3,string.Empty,_estiloBotonSiguiente)){
				PlayAdelante();
				NexButton();
			}
		}
	}
	
	
	void BuildBack(){
		
		Back = new GUIStyle();
		Texturizar.Do(Back, tBack, tBack);
		
		// The back bar spans 90% of the width with height 0.154285 of that, placed so a gap of 1%
		// of the screen height remains beneath it; on 480x800 it is 432x66 at y 725.
		double ancho = Screen.width * 0.9f;
		double factor = 0.154285f;
		double alto = ancho*factor;
		
		int _alto = (int)alto;
		int _ancho = (int)ancho;
		
		int _x = Centrador.CentrarElemento(Screen.width, _ancho);
		
		double _otroY = (Screen.height) - (alto + Screen.height*0.01f);
		int _y = (int)_otroY;
		
		
		_rectBack = new Rect(_x,_y,_ancho,_alto);
		
	}

	void DrawBack(){
		
		// The button appears only while Peticiones.SolicitudBack is set, and the flag is cleared
		// before leaving for the Inicio scene.
		if(Peticiones.SolicitudBack){
			if(GUI.Button(_rectBack,string.Empty,Back)){
				Peticiones.SolicitudBack = false;
				PlayAtras();
				Application.LoadLevel("Inicio");
			}
		}
	}
	
	void BuildAnnie(){
		Annie = new GUIStyle();
		Texturizar.Do(Annie, tAnnie, null);
		
		double ancho =  Screen.width * 0.1f;
		double factor = 1.48f;
		double alto = ancho*factor;
		int _alto = (int)alto;
		int _ancho = (int)ancho;
		
		int _x = (int)(Screen.width * 0.85f);
		int _y = (int)(Screen.height * 0.9f);
		_rectAnnie = new Rect(_x,_y,_ancho,_alto);
		
		_showAnnie = ShowAnnie();
	}
	
	/// <summary>
	/// Decided once per Awake from the wall clock: seconds ending in 0 to 4 show Annie, so at
	/// second 43 she appears and at second 37 she does not.
	/// </summary>
	private bool ShowAnnie(){
		
		bool _show = false;
		DateTime _time = DateTime.Now;
		
		int _sec = _time.Second%10;
		
		if(_sec < 5){
			_show = true;
		}
		
		return _show;
	}
	
	
	void DrawAnnie(){
			
		// Annie is offered only while the seven-point challenge is incomplete, she was chosen to
		// show, and point five has not been tapped yet.
		if(!Game.GameState.ChallengeSevenPoints){
			
			if(_showAnnie){
			
				//tap point Five
				if(!Game.GameState.TouchPointFive){
					
							if(GUI.Button(_rectAnnie,string.Empty,Annie)){
							
								PlayAdelante();
							
							//Actualizamos estado del challenge
							Game.GameState.TouchPointFive = true;
							
							CheckChallenge();
							
						}
							
					}
				}
			}	
		
	}
	
	/// <summary>
	/// The challenge completes only when all seven touch points are set; this tap may be the last
	/// one, so the check runs right after setting point five.
	/// </summary>
	private void CheckChallenge(){
		
		//vericamos estado actual
		bool _val = false;
		
		_val = Game.GameState.TouchPointOne && Game.GameState.TouchPointTwo;
		_val &= (Game.GameState.TouchPointThree && Game.GameState.TouchPointQuad);
		_val &= (Game.GameState.TouchPointFive && Game.GameState.TouchPointSix);
		_val &= (Game.GameState.TouchPointSeven);
		
		
		if(_val){
			Game.GameState.ChallengeSevenPoints = true;
			Game.UpdateStatusChallenge();
			Peticiones.ChallengeCompleted = true;
		}
		
		
	}
	


	
	
	/// <summary>
	/// Picks new champions, destroys every object tagged TileCuadrado from the previous round and
	/// resets the tile arrays and lists before starting the spawn coroutine; the loading flag then
	/// stays set until LoadCharTexture clears it.
	/// </summary>
	public void StartThisShit(){
		
		//Supuestamente le muevo la posicion de inicio desde este componente.
		Camera.main.transform.position = new Vector3(10.014f, 30.0f, 13.0214f);
		
				
		_championObjetivo = Game.GiveMeOnePortrait ();
		
		_otrosDos = new Champion[2];
		_otrosDos[0] = Game.GiveMeOther();
		_otrosDos[1] = Game.GiveMeOther();
		
		
		setLoadingTilesFalse();

        GameObject[] _objs = GameObject.FindGameObjectsWithTag("TileCuadrado");
        
        foreach (GameObject o in _objs)
        {
            GameObject.Destroy(o);
        }

        setLoadingTilesTrue();

        // The prefab is loaded from Resources only when none was assigned in the inspector.
        if (GO_Tile == null)
        {
            GO_Tile = (GameObject)Resources.Load("TilePrefabCuadrado");
        }

        TileList = CAM_COLL_CheckTileSystemInFOV.Instance.List_GO_COLL; //Llamamos al Vector que guarda los Tiles a mostrar en la pantalla
        TileList.Clear();
		Tiles = new Tile[1];
		TilesRefresh = new Tile[1];
		TilesShown.Clear ();
		
		for (int contador = 0; contador < 1; contador++)
		{
			Tiles[contador] = new Tile();
		}
		
		CreateTilesCover();
		
		StartCoroutine(CreateGameObjectsTilesFirstTime(Tiles));
		
    }
	
	
	void setLoadingTilesTrue(){
		
		isLoadingTiles = true;
		GlobalVarsTileSystem.Instance.LoadingTiles = true;
	}
	
	void setLoadingTilesFalse(){
		 
		 isLoadingTiles = false;
		GlobalVarsTileSystem.Instance.LoadingTiles = false;
	}
	
	
	

	
	/// <summary>
	/// Fills the single tile at grid position 0,0 with zoom 1; its name, Mosaico:0,0, becomes the
	/// spawned object's name, and the zoom picks its texture in LoadTexture.
	/// </summary>
	public void CreateTilesCover()
	{
		Posicion _posPrimerTile;
		_posPrimerTile = new Posicion();
		
		_posPrimerTile.X = 0;
		_posPrimerTile.Y = 0;
		
		Tiles[0].Posicion = _posPrimerTile;
		Tiles[0].ZoomLevel = 1;
		Tiles[0].name = "Mosaico:" + _posPrimerTile.X + "," + _posPrimerTile.Y;
		
		
	}

	/// <summary>
	/// Spawns the background tile 10 and 20 units off XYZCentralTileUnity on x and z, copies
	/// position and zoom into its VAR_TileSystem, waits for its texture, then records it in
	/// TilesShown and GOShown so TestTiempo animates it, and finally starts the portrait coroutine.
	/// </summary>
	public IEnumerator CreateGameObjectsTilesFirstTime(Tile[] Tls)
	{

		setLoadingTilesTrue();
		
		GOShown.Clear();
		
		GameObject GO_Tile_Instance = (GameObject)Instantiate(GO_Tile, new Vector3(XYZCentralTileUnity.x + 10, 0, XYZCentralTileUnity.z + 20), GO_Tile.transform.rotation);
        
		
		
		VAR_TileSystem VARTILE = (VAR_TileSystem)GO_Tile_Instance.GetComponent("VAR_TileSystem");
		
		GO_Tile_Instance.name = Tls[0].name;
        GO_Tile_Instance.transform.parent = thisMap.transform;
		VARTILE.PosicionTile = Tls[0].Posicion;
        VARTILE.Zoom = Tls[0].ZoomLevel;
        VARTILE.K = 1;
        
       	yield return StartCoroutine(LoadTexture(Tls[0],GO_Tile_Instance));

        TilesShown.Insert(0,Tiles[0]);
		
		GOShown.Add(GO_Tile_Instance);
		
		StartCoroutine("CargarTeemo");
        
    }
	
	
	/// <summary>
	/// The path uses the fixed quality folder 2 and the zoom level, e.g. zoom 1 reads
	/// PortraitMode/2/1; the coroutine finishes in the same frame it starts.
	/// </summary>
	IEnumerator LoadTexture(Tile Tl, GameObject GO)
    {           
        Texture2D textura = new Texture2D(4,4);
        
        int calidad = 2;
        
        string ruta = "PortraitMode/"+calidad+"/";

        ruta = ruta + Tl.ZoomLevel;

        textura = (Texture2D)Resources.Load(ruta);


        GO.renderer.material.mainTexture = textura;
        
		 yield break;
    }
	
	/// <summary>
	/// The portrait reuses the tile prefab at the same x and z but 5 units lower, and is stored in
	/// goTeemo only after its texture is set.
	/// </summary>
	public IEnumerator CargarTeemo(){
		GameObject GO_Tile_Instance = (GameObject)Instantiate(GO_Tile, new Vector3(XYZCentralTileUnity.x + 10, -5.0f, XYZCentralTileUnity.z + 20), GO_Tile.transform.rotation);
		
		GO_Tile_Instance.transform.parent = thisMap.transform;
		GO_Tile_Instance.name = "Teemo";
		
		yield return StartCoroutine(LoadCharTexture(GO_Tile_Instance));
		
		goTeemo = GO_Tile_Instance;
	
	}
	
	/// <summary>
	/// Reads Portraits/2/ followed by the target's IdChampion. Only after the portrait is applied
	/// do the countdown start and _hasLoaded turn on, so the names and the timer appear together
	/// with the picture.
	/// </summary>
	IEnumerator LoadCharTexture(GameObject GO)
    {           
        Texture2D textura = new Texture2D(4,4);
       
        int calidad = 2;
        
        string ruta = "Portraits/"+calidad+"/";
        
        ruta = ruta + _championObjetivo.IdChampion;

        textura = (Texture2D)Resources.Load(ruta);


        GO.renderer.material.mainTexture = textura;

         ModoJuego();
         
        setLoadingTilesFalse();
        _hasLoaded = true;
 
		 yield break;
	}
	
}
