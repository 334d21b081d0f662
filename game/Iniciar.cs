/*
 * Runs the start menu with Unity's immediate-mode GUI. Awake reads the sound, animation and
 * quality settings from PlayerPrefs, loads the textures for that quality, and computes styles and
 * screen-relative rectangles; OnGUI draws them each frame once loadedTextures is set. The left
 * menu is a clipped group whose visible button set is chosen by pairs of flags: a click writes the
 * pending flags and collapses the group, and the flags are swapped in only when its height reaches
 * zero, just before it grows again. InvokeRepeating callbacks move that group, a help panel that
 * slides up from below the screen, and a challenge banner that crosses from right to left. While
 * the panel is open or the banner moves, the menu group and config buttons ignore clicks; scene
 * changes store the target in Peticiones.ScenaObjetivo and load the Loading scene.
 */
using UnityEngine;
using System;
using Syvevo;

/// <summary>
/// The four public AudioSource fields must be set before Awake runs, because Awake hands
/// PistaContinua to Game and PlayWelcome uses SonidoWelcome when sound is on.
/// </summary>
public class Iniciar : MonoBehaviour {

	public AudioSource PistaContinua;
	public AudioSource SonidoWelcome;
	public AudioSource SonidoAdelante;
	public AudioSource SonidoAtras;

	private AudioClip _sonidoWelcome;
	private AudioClip _sonidoAdelante;
	private AudioClip _sonidoAtras;

	/// <summary>
	/// _sonido and animacion come from the PlayerPrefs keys "Sonidos" and "Animacion". A value of
	/// 0, which is also what a missing key returns, means sounds play and moves animate; any other
	/// value silences every Play method and makes the menu and help moves jump straight to their
	/// end.
	/// </summary>
	private int _sonido;
	private int animacion;

	/// <summary>
	/// True while the help panel is down. The menu group and config buttons act only while it is
	/// true, and the help button uses it to choose between opening and closing.
	/// </summary>
	private bool plegada = true;

	#region propiedades tfondo
	/// <summary>
	/// Set at the end of LoadTexturesByQuality; OnGUI draws nothing until it is true.
	/// </summary>
	private bool loadedTextures;
	private Texture2D tfondoAPP;

	//----------------Berretones splash
	private Texture2D tbotonPlay;
	private Texture2D tbotonPlayho;
	private Texture2D tbotonGames;
	private Texture2D tbotonGamesho;
	//----------------Berretones jugar
	private Texture2D tbotonStart;
	private Texture2D tbotonStartho;
	private Texture2D tbotonChampions;
	private Texture2D tbotonChampionsho;
	private Texture2D tbotonChampionsUnlocked;
	private Texture2D tbotonChampionsUnlockedho;
	private Texture2D tbotonAchivements;
	private Texture2D tbotonAchivementsho;
	private Texture2D tbotonBack;
	private Texture2D tbotonBackho;
	//--------------Berretones modo de juego
	private Texture2D tbotonPortrait;
	private Texture2D tbotonPortraitho;
	private Texture2D tbotonClasic;
	private Texture2D tbotonClasicho;
	private Texture2D tbotonClasicUnlock;
	private Texture2D tbotonClasicUnlockho;
	private Texture2D tbotonTime;
	private Texture2D tbotonTimeho;
	private Texture2D tbotonTimeUnlock;
	private Texture2D tbotonTimeUnlockho;
	//----------------Bornitor Dificultad
	private Texture2D tbotonEasy;
	private Texture2D tbotonEasyho;
	private Texture2D tbotonNormal;
	private Texture2D tbotonNormalho;
	private Texture2D tbotonHard;
	private Texture2D tbotonHardho;
	//------------------ Botonera de desconexion	
	private Texture2D tNoInternet;
	private Texture2D tNoInternetBoton;
	private Texture2D tNoInternetBotonho;
	//,,Grupo Derecha
	private Texture2D tLogo;
	private Texture2D tTextoDisclaimer;
	private Texture2D tHelpButton;
	private Texture2D tHelpButtonho;
	private Texture2D tConfigButton;
	private Texture2D tConfigButtonho;
	//----------------Beta tester support
	private Texture2D tBetaSupport;
	//------------Grupo de Ayudita
	private Texture2D tAyuda1;
	private Texture2D tAyuda2;
	private Texture2D tAyuda3;
	private Texture2D tBotonAyuda;
	//--------------Salir de la app
	private Texture2D tClose;
	//--------Unlock algo
	private Texture2D tUnlockChallenge;
		
	//--------Annie dice cosillas
	private Texture2D tAnnie;


	#endregion

	#region Propiedades Tipo
	private Rect rectGrupoBotones;
	/// <summary>
	/// Full height the menu group opens to; the group starts at height 0 and animates between 0 and
	/// this value.
	/// </summary>
	private int sizeFinalMenu;
	//-----------Boton Play splash
	private GUIStyle botonPlay;
	private GUIStyle botonGames;
	private Rect[] _botonesSplash;
	/// <summary>
	/// Each visible-set flag has a ...New twin. Click handlers write only the New flags, and
	/// SwapearBooleanos copies them over once the group has collapsed, so the old buttons stay
	/// drawn while the group closes.
	/// </summary>
	private bool _dibujarBotonesSplash;
	private bool _dibujarBotonesSplashNew;
	//---- Grupo de botones de opciones

	private Rect[] _botonesComenzar;
	private bool _dibujarBotonesComenzar;
	private bool _dibujarBotonesComenzarNew;
	//------------Botones modo de juego
	private GUIStyle botonStart;
	private GUIStyle botonChampions;
	private GUIStyle botonChampionsUnlocked;
	private GUIStyle botonAchivements;
	private GUIStyle botonBack;

	private Rect[] _botonesModo;
	private bool _dibujarBotonesModo;
	private bool _dibujarBotonesModoNew;

	//---- Grupo de botones de opciones
	private GUIStyle botonPortrait;
	private GUIStyle botonClasic;
	private GUIStyle botonClasicUnlock;
	private GUIStyle botonTime;
	private GUIStyle botonTimeUnlock;

	private Rect[] _botonesOpciones;

	//---- Grupo de botones dificultad
	private GUIStyle botonEasy;
	private GUIStyle botonNormal;
	private GUIStyle botonHard;

	private bool _dibujarBotonesDificultad;	
	private bool _dibujarBotonesDificultadNew;

	//----------- Pantalla No Internet
	private Rect[] _botonInternet;
	private GUIStyle NoInternet;
	private GUIStyle NoInternetBoton;

	private bool _dibujarNoInternet;
	private bool _dibujarNoInternetNew;

	//--------------Pantalla Derecha
	private Rect _logoRect;
	/// <summary>
	/// Y where the menu group begins. BuildLogo sets it and BuildGrupoMenu and BuildAnnie read it,
	/// which is why Awake calls BuildLogo before both.
	/// </summary>
	private double _gapY;

	private GUIStyle Logo;

	//---------------Annie dice cosillas
	private Rect _rectAnnie;
	/// <summary>
	/// Decided once in BuildAnnie from the clock and not checked again while the scene runs.
	/// </summary>
	private bool _showAnnie;
	private GUIStyle Annie;


	//----------------Fondo GIF derecha
	private GUIStyle FondoAPP;

	//--------------Pantalla central
	private Rect _diclaimerRect;

	private GUIStyle TextoDisclaimer;
	//---------Botonera	
	private GUIStyle HelpButton;
	private GUIStyle ConfigButton;

	private Rect[] _botonera;

	//---------BetaSupport
	public GUIStyle BetaSupport;
	private Rect[] _botonSupport;
	/// <summary>
	/// Id of the reward whose texture is loaded in tBetaSupport; -1 matches no reward, so the first
	/// active reward triggers a load.
	/// </summary>
	private int _lastIdLogroDibujado;

	//-------Botonera Ayuda
	private GUIStyle Ayuda1;
	private GUIStyle Ayuda2;
	private GUIStyle Ayuda3;

	private GUIStyle BotonAyuda;

	/// <summary>
	/// posicionGrupoAyuda is the moving rect of the help panel. Its y goes between posicionGrupoy
	/// when open and Screen.height + 1 when closed and off-screen.
	/// </summary>
	private Rect posicionGrupoAyuda;
	private Rect posicionAyuda;

	private Rect grupoAyuda;
	private Rect contenedorAyuda;
	/// <summary>
	/// Kept between frames so the help pages keep their horizontal scroll offset.
	/// </summary>
	private Vector2 scrollPosition;

	private Rect[] posicionesListaAyuda;
	private Rect botonCloseAyuda;

	private int posicionGrupoy;
	private int sizeGrupoAyuday;

	//--------Close
	private GUIStyle Close;
	private Rect _rectClose;

	//---------------Algo unlocked
	private GUIStyle AlgoUnlocked;
	private Rect _algoUnlocked;
	/// <summary>
	/// Final x of the unlock banner, one screen width left of the origin, so the whole 80%-wide
	/// banner is off-screen when it stops.
	/// </summary>
	private int _sizeFinalUnlock;

	#endregion

	#region Sonidos

	/// <summary>
	/// Plays only when sound is on. The clip is loaded from Resources on the first call and kept
	/// for later calls.
	/// </summary>
	void PlayWelcome (){
		if(_sonido == 0){
			if(_sonidoWelcome == null){
				_sonidoWelcome = (AudioClip)Resources.Load("Sonidos/WellcomeLOL");
				SonidoWelcome.clip = _sonidoWelcome;
				SonidoWelcome.loop = false;
			}
			SonidoWelcome.Play();
		}
	}

	/// <summary>
	/// Stops both click sources before playing, so a back sound and a forward sound never overlap
	/// and a repeated click restarts the clip.
	/// </summary>
	void PlayAdelante (){
		if(_sonido == 0){
			if(_sonidoAdelante == null){
				_sonidoAdelante = (AudioClip)Resources.Load ("Sonidos/Adelante");
				SonidoAdelante.clip = _sonidoAdelante;
				SonidoAdelante.loop = false;
			}
			SonidoAtras.Stop ();
			SonidoAdelante.Stop ();
			SonidoAdelante.Play ();
		}
	}

	/// <summary>
	/// Counterpart of PlayAdelante for back actions, with the same lazy clip load and the same
	/// stop-then-play order.
	/// </summary>
	void PlayAtras (){
		if( _sonido == 0){
			if(_sonidoAtras == null){
				_sonidoAtras =  (AudioClip)Resources.Load ("Sonidos/Atras");
				SonidoAtras.clip = _sonidoAtras;
				SonidoAtras.loop = false;
			}
			SonidoAdelante.Stop ();
			SonidoAtras.Stop ();
			SonidoAtras.Play ();
		}
	}

	#endregion

	/// <summary>
	/// Returns false only when Unity reports no reachability at all; any carrier or local network
	/// counts as connected.
	/// </summary>
	private bool CheckInternet(){
		if(Application.internetReachability == NetworkReachability.NotReachable){
			return false;
		}
		return true;
	}

			
	#region Core App

	/// <summary>
	/// Order matters here. Textures must be loaded before any Build method reads them, and
	/// BuildLogo must come before BuildGrupoMenu and BuildAnnie because both use _gapY. Only the
	/// splash set is made visible; every other flag starts false.
	/// </summary>
	void Awake(){
		animacion = PlayerPrefs.GetInt ("Animacion");
		_sonido = PlayerPrefs.GetInt ("Sonidos");
		Game.CargarApp ();
		LoadTexturesByQuality ();

		BuildFondo ();
		BuildLogo();
		BuildGrupoMenu();
		BuildBotonesSplash();
		BuildBotonesComenzar ();
		BuildBotonesModo();
		BuildBotonesDificultad();
		BuildDisclaimer();
		BuildBotonera ();
		BuildAyuda ();
		BuildBetaSupport ();
		BuildBotonesInternet ();
		CheckInternet ();
		_dibujarBotonesSplash = true;
		
	
		BuildClose ();
		BuildAnnie ();
		BuildAlgoUnlocked ();

		// The music source is handed to Game before Game is asked to play.
		Game.PistaContinua = PistaContinua;
		Game.PlayMusic();
		PlayWelcome ();
	
	}

	void Start () {
		
		// Starts the first opening of the menu after half a second; EjecutarDesplegado cancels
		// this repeat once the group is fully open.
		InvokeRepeating ("PreEjecutarDesplegado",0.5f,0.01f);
	}

	void Update () {
		
	}

	/// <summary>
	/// Each texture is loaded from a Resources folder named after the "Calidad" PlayerPrefs
	/// integer, which is 0 when unset; for quality 1 the back button comes from MenuInicial/1/back.
	/// Resources.Load returns null for a missing asset, so a missing file leaves its field null
	/// rather than failing here. The Annie texture is the only path without a quality folder.
	/// </summary>
	void LoadTexturesByQuality(){
		int _calidad = PlayerPrefs.GetInt ("Calidad");

		tfondoAPP 				 = (Texture2D)Resources.Load ("MenuInicial/"+ _calidad +"/fondoAPP");
		tbotonPlay 				 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/BotonPlay");
		tbotonPlayho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/BotonPlayho");
		tbotonGames 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/BotonGames");
		tbotonGamesho			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/BotonGamesho");
		tbotonStart 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/botonstart");
		tbotonStartho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/botonstartho");
		tbotonChampions 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/champions");
		tbotonChampionsho		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/championsho");
		tbotonChampionsUnlocked  = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/botonChampionsUnlock");
		tbotonChampionsUnlockedho= (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/botonChampionsUnlockho");
		tbotonAchivements 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/achievements");
		tbotonAchivementsho 	 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/achievementsho");
		tbotonBack 				 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/back");
		tbotonBackho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/backho");
		tbotonPortrait 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/portraitMode");
		tbotonPortraitho 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/portraitModeho");
		tbotonClasic 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/clasic");
		tbotonClasicho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/clasicho");
		tbotonClasicUnlock 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/clasicunlock");
		tbotonClasicUnlockho 	 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/clasicunlockho");
		tbotonTime 				 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/time");
		tbotonTimeho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/timeho");
		tbotonTimeUnlock 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/timeUnlock");
		tbotonTimeUnlockho 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/timeUnlockho");
		tbotonEasy 				 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/easy");
		tbotonEasyho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/easyho");
		tbotonNormal 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/normal");
		tbotonNormalho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/normalho");
		tbotonHard 				 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/hard");
		tbotonHardho 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/hardho");
		tNoInternet 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/internet");
		tNoInternetBoton 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/internetneed");
		tNoInternetBotonho 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/internetneedho");
		tLogo 					 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/logoPeque");
		tTextoDisclaimer 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/textoRiot");
		tHelpButton 		 	 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/help");
		tHelpButtonho 		 	 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/helpHo");
		tConfigButton 		 	 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/configuracion");
		tConfigButtonho 		 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/configuracionHo");
		tBetaSupport 			 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/betaSupport");
		tAyuda1 				 = (Texture2D)Resources.Load ("Ayuda/"+_calidad+"/ayuda0");
		tAyuda2 				 = (Texture2D)Resources.Load ("Ayuda/"+_calidad+"/ayuda1");
		tAyuda3 				 = (Texture2D)Resources.Load ("Ayuda/"+_calidad+"/ayuda2");
		tBotonAyuda 			 = (Texture2D)Resources.Load ("Ayuda/"+_calidad+"/BotonCloseHelp");
		tClose 					 = (Texture2D)Resources.Load ("MenuInicial/"+_calidad+"/TapExit");
		tAnnie 					 = (Texture2D)Resources.Load ("Annie/Annie");
		tUnlockChallenge 		 = (Texture2D)Resources.Load ("MenuAchievements/"+_calidad+"/ChaComp");

		loadedTextures = true;
	}

	#endregion

	#region Build GUI
	//---------------Core Constructors--------------------------
	//----------------Grupo Menú izquierda
	void BuildGrupoMenu(){
		
		// The group's x is 17% of the width and its width is 66%, the same width as the buttons.
		// sizeFinalMenu uses rows of 10% of the height, while the buttons use 6% plus 3 px. On an
		// 800 px tall screen the group opens to 80*4+12 = 332 px, and the fourth button ends at
		// 153+48 = 201 px.
		double posMenuX = Screen.width * 0.17f;
		double sizeMenuAX = Screen.width * 0.66f;
		double sizeMenuYAlto = Screen.height * 0.1f;

		int posX = (int) posMenuX;
		int posY = (int) _gapY;

		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;


		sizeFinalMenu = (MenuAlto*4)+12;

		// Height starts at 0. GUI.BeginGroup clips its contents, so the buttons show only as the
		// opening animation grows this height.
		rectGrupoBotones = new Rect (posX,posY, MenuAncho, 0);
	}

	/// <summary>
	/// Applies the pending flags chosen by the last click. It is called only when the group height
	/// has reached 0, so the switch is never seen. A flag the click did not write keeps its old
	/// pending value.
	/// </summary>
	void SwapearBooleanos(){
		_dibujarBotonesDificultad = _dibujarBotonesDificultadNew;
		_dibujarBotonesSplash = _dibujarBotonesSplashNew;
		_dibujarBotonesComenzar = _dibujarBotonesComenzarNew;
		_dibujarBotonesModo = _dibujarBotonesModoNew;
		_dibujarNoInternet = _dibujarNoInternetNew;
	}
	//---------------Botones de la pantalla principal-----------

	void BuildBotonesSplash(){

		botonPlay = new GUIStyle();
		Texturizar.Do (botonPlay,tbotonPlay,tbotonPlayho);

		botonGames = new GUIStyle();
		Texturizar.Do (botonGames,tbotonGames,tbotonGamesho);

		_botonesSplash = new Rect[2];

		// Rows are 6% of the screen height with a 3 px gap. On an 800 px tall screen they are 48
		// px tall and the second starts at y 51, measured from the top of the menu group.
		double sizeMenuAX = Screen.width * 0.66f;
		double sizeMenuYAlto = Screen.height * 0.06f;
		double gap = sizeMenuYAlto + 3;

		int _gap = (int) gap;
		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;

		_botonesSplash[0] = new Rect (0,0, MenuAncho, MenuAlto);
		_botonesSplash[1] = new Rect (0,_gap, MenuAncho, MenuAlto);

	}

	/// <summary>
	/// Each GUI.Button call comes first in its condition, so the button is always drawn; plegada
	/// and moviendoChallenge only decide whether a click is acted on.
	/// </summary>
	void DrawBotonesSplash(){
		if(_dibujarBotonesSplash){
			if(GUI.Button (_botonesSplash[0], string.Empty,botonPlay) && plegada && !moviendoChallenge){
				PlayAdelante ();
				// Play leads to the start options when a network is reachable and to the
				// no-internet panel otherwise. In both cases the menu collapses and reopens with
				// the new set.
				if(CheckInternet ()){
					_dibujarBotonesSplashNew = false;
					_dibujarBotonesComenzarNew = true;
					_dibujarBotonesDificultadNew = false;
				}else{
					_dibujarBotonesSplashNew = false;
					_dibujarBotonesComenzarNew = false;
					_dibujarBotonesDificultadNew = false;
					_dibujarNoInternetNew = true;
				}


				PreEjecutarReplegado();
			}

			if(GUI.Button (_botonesSplash[1], string.Empty,botonGames)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				// Every scene change goes through the Loading scene, which gets the target name
				// through Peticiones.ScenaObjetivo.
				Peticiones.ScenaObjetivo = "ListaJuegos";
				Application.LoadLevel ("Loading");
			}
		}

	}

	void BuildBotonesComenzar(){
		botonStart = new GUIStyle();
		Texturizar.Do (botonStart,tbotonStart,tbotonStartho);

		botonChampions = new GUIStyle();
		Texturizar.Do (botonChampions,tbotonChampions,tbotonChampionsho);

		botonChampionsUnlocked = new GUIStyle();
		Texturizar.Do (botonChampionsUnlocked,tbotonChampionsUnlocked,tbotonChampionsUnlockedho);

		botonAchivements = new GUIStyle();
		Texturizar.Do (botonAchivements,tbotonAchivements,tbotonAchivementsho);

		botonBack = new GUIStyle();
		Texturizar.Do (botonBack,tbotonBack,tbotonBackho);

		double sizeMenuAX = Screen.width * 0.66f;
		double sizeMenuYAlto = Screen.height * 0.06f;
		double gap = sizeMenuYAlto + 3;
		// The four rows sit at multiples of the row height plus 3 px, and each offset is cut to an
		// int after multiplying. On an 810 px tall screen the row height is 48.6, so the fourth
		// offset is 51.6*3 = 154.8, giving 154.
		double gap2o3 = (sizeMenuYAlto + 3) * 2;
		double gap3o4 = (sizeMenuYAlto + 3) * 3;
		
		int _gap = (int) gap;
		int _gap2o3 = (int) gap2o3;
		int _gap3o4 = (int) gap3o4;

		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;

		_botonesComenzar = new Rect[4];
		
		_botonesComenzar[0] = new Rect (0,0, MenuAncho, MenuAlto);
		_botonesComenzar[1] = new Rect (0,_gap, MenuAncho, MenuAlto);
		_botonesComenzar[2] = new Rect (0,_gap2o3, MenuAncho, MenuAlto);
		_botonesComenzar[3] = new Rect (0,_gap3o4, MenuAncho, MenuAlto);
	}

	void DrawBotonesComenzar(){
		if(_dibujarBotonesComenzar){
			if(GUI.Button (_botonesComenzar[0], string.Empty,botonStart)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				_dibujarBotonesSplashNew = false;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesModoNew = true;
				PreEjecutarReplegado();
			}

			// The champions entry uses its normal style only after classic mode is unlocked and at
			// least one normal game is won. While it is locked, a click still plays the forward
			// sound but stays on this menu.
			if(GUI.Button (_botonesComenzar[1], string.Empty, (Game.GameState.UnlockClasicMode && Game.GameState.GamesNormalWon >= 1)? botonChampions: botonChampionsUnlocked)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				if(Game.GameState.UnlockClasicMode && Game.GameState.GamesNormalWon >= 1){
					Peticiones.ScenaObjetivo = "Champions";
					Application.LoadLevel ("Loading");
				}
			}

			if(GUI.Button (_botonesComenzar[2], string.Empty,botonAchivements)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				Peticiones.ScenaObjetivo = "Achievements";
				Application.LoadLevel ("Loading");
			}

			if(GUI.Button (_botonesComenzar[3], string.Empty,botonBack)  && plegada && !moviendoChallenge){
				PlayAtras ();
				_dibujarBotonesSplashNew = true;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesModoNew = false;
				PreEjecutarReplegado();
			}
		}
	}

	//------------Botones de la pantalla de modo de juego-----------

	void BuildBotonesModo(){

		botonPortrait = new GUIStyle();
		Texturizar.Do (botonPortrait,tbotonPortrait, tbotonPortraitho);

		botonClasic = new GUIStyle();
		Texturizar.Do (botonClasic,tbotonClasic,tbotonClasicho);

		botonClasicUnlock = new GUIStyle();
		Texturizar.Do (botonClasicUnlock,tbotonClasicUnlock,tbotonClasicUnlockho);

		botonTime = new GUIStyle();
		Texturizar.Do (botonTime,tbotonTime,tbotonTimeho);

		botonTimeUnlock = new GUIStyle();
		Texturizar.Do (botonTimeUnlock,tbotonTimeUnlock,tbotonTimeUnlockho);

		double sizeMenuAX = Screen.width * 0.66f;
		double sizeMenuYAlto = Screen.height * 0.06f;
		double gap = sizeMenuYAlto + 3;
		double gap2o3 = (sizeMenuYAlto + 3) * 2;
		double gap3o4 = (sizeMenuYAlto + 3) * 3;
		
		int _gap = (int) gap;
		int _gap2o3 = (int) gap2o3;
		int _gap3o4 = (int) gap3o4;

		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;

		_botonesModo = new Rect[4];
		
		_botonesModo[0] = new Rect (0,0, MenuAncho, MenuAlto);
		_botonesModo[1] = new Rect (0,_gap, MenuAncho, MenuAlto);
		_botonesModo[2] = new Rect (0,_gap2o3, MenuAncho, MenuAlto);
		_botonesModo[3] = new Rect (0,_gap3o4, MenuAncho, MenuAlto);
	}

	/// <summary>
	/// Each mode button stores its mode number (0, 1 or 2) in GlobalVarsTileSystem.Instance.Modo
	/// and moves on to the difficulty set.
	/// </summary>
	void DrawBotonesModo(){
		if(_dibujarBotonesModo){
			if(GUI.Button (_botonesModo[0], string.Empty,botonPortrait)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				_dibujarBotonesSplashNew = false;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesDificultadNew = true;
				_dibujarBotonesModoNew = false;
				GlobalVarsTileSystem.Instance.Modo = 0;
				PreEjecutarReplegado();
			}

			// The classic and time buttons show a locked style until GameState unlocks them. The
			// unlock flag is part of the condition, so a locked button ignores clicks and plays no
			// sound.
			if(GUI.Button (_botonesModo[1], string.Empty, Game.GameState.UnlockClasicMode?botonClasic:botonClasicUnlock)  
			   && Game.GameState.UnlockClasicMode && plegada && !moviendoChallenge){
				PlayAdelante ();
				_dibujarBotonesSplashNew = false;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesDificultadNew = true;
				_dibujarBotonesModoNew = false;
				GlobalVarsTileSystem.Instance.Modo = 1;
				PreEjecutarReplegado();
			}

			if(GUI.Button (_botonesModo[2], string.Empty,Game.GameState.UnlockTimeAttack?botonTime:botonTimeUnlock) 
			   && Game.GameState.UnlockTimeAttack && plegada && !moviendoChallenge){
				PlayAdelante ();
				_dibujarBotonesSplashNew = false;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesDificultadNew = true;
				_dibujarBotonesModoNew = false;
				GlobalVarsTileSystem.Instance.Modo = 2;
				PreEjecutarReplegado();
			}

			// Back returns to the start options and clears the difficulty flag as well.
			if(GUI.Button (_botonesModo[3], string.Empty,botonBack) 
			   && plegada && !moviendoChallenge){
				PlayAtras ();
				_dibujarBotonesSplashNew = false;
				_dibujarBotonesComenzarNew = true;
				_dibujarBotonesModoNew = false;
				_dibujarBotonesDificultadNew = false;
				PreEjecutarReplegado();
			}
		}
	}
	//--------------Botones boton dificultades------------------

	void BuildBotonesDificultad(){

		botonEasy = new GUIStyle();
		Texturizar.Do (botonEasy,tbotonEasy,tbotonEasyho);

		botonNormal = new GUIStyle();
		Texturizar.Do (botonNormal,tbotonNormal,tbotonNormalho);

		botonHard = new GUIStyle();
		Texturizar.Do (botonHard,tbotonHard,tbotonHardho);

		_botonesOpciones = new Rect[4];

		double sizeMenuAX = Screen.width * 0.66f;
		double sizeMenuYAlto = Screen.height * 0.06f;
		double gap = sizeMenuYAlto + 3;
		double gap2o3 = (sizeMenuYAlto + 3) * 2;
		double gap3o4 = (sizeMenuYAlto + 3) * 3;
		
		int _gap = (int) gap;
		int _gap2o3 = (int) gap2o3;
		int _gap3o4 = (int) gap3o4;

		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;

		_botonesOpciones = new Rect[4];

		_botonesOpciones[0] = new Rect (0,0, MenuAncho, MenuAlto);
		_botonesOpciones[1] = new Rect (0,_gap, MenuAncho, MenuAlto);
		_botonesOpciones[2] = new Rect (0,_gap2o3, MenuAncho, MenuAlto);
		_botonesOpciones[3] = new Rect (0,_gap3o4, MenuAncho, MenuAlto);
	}

	/// <summary>
	/// Every difficulty button resets play counters through Game.ReiniciarJugadas, stores its
	/// difficulty (0, 1 or 2), and clears the hit count and help use. It then loads PortraitMode
	/// for mode 0 and LolMe for modes 1 and 2.
	/// </summary>
	void DrawBotonesDificultad(){
		if(_dibujarBotonesDificultad){
			if(GUI.Button (_botonesOpciones[0], string.Empty,botonEasy)  && plegada && !moviendoChallenge){

				PlayAdelante ();
				Game.ReiniciarJugadas ();
				GlobalVarsTileSystem.Instance.Dificultad = 0;
				GlobalVarsTileSystem.Instance.NumeroAciertos = 0;
				GlobalVarsTileSystem.Instance.HelpUsed = false;
				if(GlobalVarsTileSystem.Instance.Modo == 0){
					Peticiones.ScenaObjetivo = "PortraitMode";
					Application.LoadLevel ("Loading");
				}else{
					Peticiones.ScenaObjetivo = "LolMe";
					Application.LoadLevel ("Loading");
				}
			}

			if(GUI.Button (_botonesOpciones[1], string.Empty,botonNormal)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				Game.ReiniciarJugadas ();
				GlobalVarsTileSystem.Instance.Dificultad = 1;
				GlobalVarsTileSystem.Instance.NumeroAciertos = 0;
				GlobalVarsTileSystem.Instance.HelpUsed = false;
				if(GlobalVarsTileSystem.Instance.Modo == 0){
					Peticiones.ScenaObjetivo = "PortraitMode";
					Application.LoadLevel ("Loading");
				}else{
					Peticiones.ScenaObjetivo = "LolMe";
					Application.LoadLevel ("Loading");
				}
			}

			if(GUI.Button (_botonesOpciones[2], string.Empty,botonHard)  && plegada && !moviendoChallenge){
				PlayAdelante ();
				Game.ReiniciarJugadas ();
				GlobalVarsTileSystem.Instance.Dificultad = 2;
				GlobalVarsTileSystem.Instance.NumeroAciertos = 0;
				GlobalVarsTileSystem.Instance.HelpUsed = false;
				if(GlobalVarsTileSystem.Instance.Modo == 0){
					Peticiones.ScenaObjetivo = "PortraitMode";
					Application.LoadLevel ("Loading");
				}else{
					Peticiones.ScenaObjetivo = "LolMe";
					Application.LoadLevel ("Loading");
				}
			}

			// Back returns to the mode set; the splash and start flags are written false so they
			// cannot reappear.
			if(GUI.Button (_botonesOpciones[3], string.Empty,botonBack)  && plegada && !moviendoChallenge){
				PlayAtras ();
				_dibujarBotonesSplashNew = false;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesModoNew = true;
				_dibujarBotonesDificultadNew = false;
				PreEjecutarReplegado();
			}
		}
	}
	//---------------Botones del grupo de desconexion----------

	void BuildBotonesInternet(){
		// The message style has no hover texture and is drawn as a label, so it only shows an
		// image.
		NoInternet = new GUIStyle();
		Texturizar.Do (NoInternet, tNoInternet,null);

		NoInternetBoton = new GUIStyle();
		Texturizar.Do (NoInternetBoton, tNoInternetBoton,tNoInternetBotonho);

		_botonInternet = new Rect[2];

		double sizeMenuAX = Screen.width * 0.66f;
		double sizeMenuYAlto = Screen.height * 0.18f;

		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;

		// The message image is centred by hand, with x at a quarter of the menu width and a width
		// of half of it: 79 and 158 for a 316 px menu on a 480 px wide screen. The button sits
		// below it at one third of its height.
		_botonInternet[0] = new Rect (MenuAncho * 0.25f,0, (int)(MenuAncho * 0.5f), MenuAlto);
		_botonInternet[1] = new Rect (0,MenuAlto, MenuAncho, MenuAlto/3);
	}

	void DrawBotonesIntenet(){
		if(_dibujarNoInternet){
			GUI.Label (_botonInternet[0], string.Empty,NoInternet);

			// Back from the no-internet panel returns to the splash set and hides the panel.
			if(GUI.Button (_botonInternet[1], string.Empty,NoInternetBoton)  && plegada && !moviendoChallenge){
				PlayAtras ();
				_dibujarBotonesSplashNew = true;
				_dibujarBotonesComenzarNew = false;
				_dibujarBotonesDificultadNew = false;
				_dibujarNoInternetNew = false;
				PreEjecutarReplegado();
			}
		}
	}

	//---------------Core Pantalla derecha derecha-----------

	void BuildLogo(){
		Logo = new GUIStyle();
		Texturizar.Do (Logo,tLogo,null);

		double posYFija = 100;
		double anchoLogo = 0;
		double sizeY = 0;

		// On screens taller than 480 px the logo is 76% of the screen width, otherwise 56%.
		if(Screen.height > 480){
			anchoLogo =  Screen.width * 0.76f;
		}else{
			anchoLogo =  Screen.width * 0.56f;
		}

		// Logo height comes from its width by a fixed factor. On a 480x800 screen the width is
		// 364.8 px and the height about 218 px.
		sizeY = anchoLogo * 0.5988f;

		int logoX = Centrador.CentrarElemento(Screen.width,(int)anchoLogo);

		// The expression (anchoLogo / Screen.height) * Screen.height reduces to anchoLogo, so the
		// menu starts 35 px below a y equal to the logo width. The logo's top is at a fixed 100 px.
		_gapY = 35 + ((anchoLogo / Screen.height) * Screen.height);

		int logoAncho = (int)anchoLogo;
		int logoAlto = (int)sizeY;

		// In the 480x800 example the logo spans y 100 to 318 and _gapY is 399.8, so the menu group
		// starts at y 399.
		_logoRect = new Rect (logoX,(int)posYFija,logoAncho,logoAlto);
	}

	public void DrawLogo(){
		GUI.Label (_logoRect,string.Empty,Logo);
	}

	void BuildAnnie(){
		Annie = new GUIStyle();
		Texturizar.Do (Annie,tAnnie,null);

		// Annie is 10% of the width wide and 1.48 times that tall, sits at 85% of the width, and
		// its y is 10% of the screen height above the menu's top.
		double sizeX = Screen.width * 0.10f;
		double sizeY = sizeX * 1.48f;
	
		int annieAncho = (int) sizeX;
		int annieAlto = (int) sizeY;

		int annieX = (int)(Screen.width *0.85f);
		int annieY = (int)(_gapY - (Screen.height*0.1f));

	
		_rectAnnie = new Rect (annieX, annieY , annieAncho, annieAlto);
		_showAnnie = ShowAnnie ();
	}

	/// <summary>
	/// Uses the current second of the clock: a second whose last digit is 0 to 4 shows the button.
	/// Second 23 gives 3 and shows it; second 47 gives 7 and hides it.
	/// </summary>
	bool ShowAnnie(){
		bool _result = false;
		int _seg = DateTime.Now.Second % 10;
		if(_seg < 5){
			_result = true;
		}
		return _result; 
	}

	/// <summary>
	/// Drawn only while the seven-point challenge is open, the clock allowed it at load, and touch
	/// point one is not yet set. A tap records point one, which also hides the button from then on.
	/// </summary>
	private void DrawAnnie(){
		if(!Game.GameState.ChallengeSevenPoints && _showAnnie){
			if(!Game.GameState.TouchPointOne){
				if(GUI.Button (_rectAnnie, string.Empty,Annie)){
					PlayAdelante ();
					Game.GameState.TouchPointOne = true;
					CheckChallenge();
				}
			}
		}
	}

	/// <summary>
	/// The challenge is complete only when all seven TouchPoint flags in GameState are set, and
	/// this screen sets point one only. Setting Peticiones.ChallengeCompleted makes
	/// DrawAlgoUnlocked start the banner later in the same OnGUI pass.
	/// </summary>
	private void CheckChallenge(){
		bool _done = Game.GameState.TouchPointOne && Game.GameState.TouchPointTwo;
		_done = _done && Game.GameState.TouchPointThree && Game.GameState.TouchPointQuad;
		_done = _done && Game.GameState.TouchPointFive && Game.GameState.TouchPointSix;
		_done = _done && Game.GameState.TouchPointSeven;
		if(_done){
			Game.GameState.ChallengeSevenPoints =true;
			Game.UpdateStatusChallenge();
			Peticiones.ChallengeCompleted = true;
		}
	}

	/// <summary>
	/// Unlike the other styles, this one sets only the normal background, so there is no hover
	/// image.
	/// </summary>
	void BuildFondo(){
		FondoAPP = new GUIStyle();
		FondoAPP.normal.background = tfondoAPP;
	}

	private void DrawFondo(){

		// Full-screen label drawn first in OnGUI, so everything else draws over it.
		GUI.Label (new Rect (0,0,Screen.width,Screen.height),string.Empty,FondoAPP);
	}
		
	//---------------Core Pantalla central-----------

	void BuildDisclaimer(){

		TextoDisclaimer = new GUIStyle();
		Texturizar.Do (TextoDisclaimer,tTextoDisclaimer,null);

		// Placed at 15% of the width and 92% of the height; its height is a tenth of its 80%
		// width.
		double posX = Screen.width * 0.15f;
		double posY = Screen.height * 0.92f;
		double sizeX = Screen.width * 0.8f;
		double sizeY = sizeX* 0.1f;

		int _posX = (int)posX;
		int _posY = (int)posY;

		int diclaimerX = (int) sizeX;
		int diclaimerY = (int) sizeY;

		_diclaimerRect = new Rect (_posX, _posY, diclaimerX, diclaimerY);
	}

	/// <summary>
	/// Hidden while a close request is pending, which is when DrawClose shows the exit bar. A click
	/// opens an external web page.
	/// </summary>
	public void DrawDisclaimer(){
		if(!Peticiones.SolicitudCierre){
			if(GUI.Button (_diclaimerRect, string.Empty,TextoDisclaimer)){
				PlayAdelante ();
				Application.OpenURL("http://www.leagueoflegends.com");
			}
		}
	}

	//---------------Core Botonera de la derecha-----------

	void BuildBotonera(){
		HelpButton = new GUIStyle();
		Texturizar.Do (HelpButton, tHelpButton,tHelpButtonho);

		ConfigButton = new GUIStyle();
		Texturizar.Do (ConfigButton, tConfigButton,tConfigButtonho);

		_botonera = new Rect[2];

		// Two buttons 10% of the width wide and 1.05 times that tall, at 30% and 60% of the width
		// and 80% down the screen. On a 480 px wide screen they are 48x50 px at x 144 and 288.
		double sizeMenuAX = Screen.width * 0.1f;
		double sizeMenuYAlto = sizeMenuAX * 1.05f;
		double primercuadro = Screen.width * 0.3f;
		double segundocuadro = Screen.width * 0.6f; 
		double yPos = Screen.height*0.8f;

		int MenuAncho = (int) sizeMenuAX;
		int MenuAlto = (int) sizeMenuYAlto;
		int poscuadro1 = (int)primercuadro;
		int poscuadro2 = (int)segundocuadro;
		int posY = (int)yPos;

		_botonera[0] = new Rect (poscuadro1 , posY, MenuAncho, MenuAlto);
		_botonera[1] = new Rect (poscuadro2, posY, MenuAncho, MenuAlto);
	}

	void DrawBotonera(){
		// Slot 0 holds the config button and slot 1 the help button.
		if(GUI.Button (_botonera[0], string.Empty,ConfigButton) && plegada && !moviendoChallenge){
			PlayAdelante ();
			Peticiones.ScenaObjetivo = "Config";
			Application.LoadLevel ("Loading");
		}

		// The help button toggles the panel: it opens when the panel is down and no banner moves,
		// and closes otherwise. The close branch also runs while the banner moves with the panel
		// down; that close ends at once because the panel is already below the screen. Neither
		// branch acts while moviendoAyuda shows a slide in progress.
		if(GUI.Button (_botonera[1], string.Empty,HelpButton)){
			if(plegada && !moviendoChallenge){
				if(!moviendoAyuda){
					PlayAdelante ();
					PreEjecutarDesplegadoAyuda ();
					plegada = false;
				}
			}else{
				if(!moviendoAyuda){
					PlayAtras ();
					PreEjecutarReplegadoAyuda ();
					plegada = true;
				}
			}
		}
	}

	//---------------Core BetaSupport------------------



	void BuildBetaSupport(){
		BetaSupport = new GUIStyle();
		Texturizar.Do (BetaSupport, tBetaSupport,null);

		_botonSupport = new Rect[1];

		// The reward image is half the width wide, with height from a fixed factor, placed at 22%
		// of the width and 58% of the height.
		double sizeCuadradoAnchoX = Screen.width * 0.5f;
		double sizeCuadradoAltoY = sizeCuadradoAnchoX * 0.776758f;
		double posCuadradoX = Screen.width * 0.22f;
		double CuadradoY = Screen.height * 0.58f;

		int sizeX = (int)sizeCuadradoAnchoX;
		int sizeY = (int)sizeCuadradoAltoY;
		int posX = (int)posCuadradoX;
		int posY = (int)CuadradoY;

	    _lastIdLogroDibujado = -1;
		_botonSupport[0] = new Rect (posX, posY, sizeX, sizeY);
	}

	/// <summary>
	/// Shows the image of Game.Logros.RecompensaActiva while that reward is active. The texture is
	/// reloaded from Recompensas/&lt;quality&gt;/&lt;UriImgRecompensa&gt; only when the reward id
	/// differs from the last one drawn, so Resources.Load does not run every frame.
	/// </summary>
	void DrawBetaSupport(){
		if(Game.Logros.RecompensaActiva != null){
			if(Game.Logros.RecompensaActiva.RecompensaActiva){
				int _calidad = PlayerPrefs.GetInt ("Calidad");
				string _imagenReward = Game.Logros.RecompensaActiva.UriImgRecompensa;
				if(_lastIdLogroDibujado != Game.Logros.RecompensaActiva.IDLogro && Game.Logros.RecompensaActiva.RecompensaActiva){
					_lastIdLogroDibujado = Game.Logros.RecompensaActiva.IDLogro;
					tBetaSupport = (Texture2D)Resources.Load ("Recompensas/"+_calidad+"/"+_imagenReward);
					Texturizar.Do (BetaSupport, tBetaSupport,null);
				}
				GUI.Label (_botonSupport[0],string.Empty,BetaSupport);
			}
		}
		
	}

	//----------------Core Botonera de Ayuda---------------

	void BuildAyuda(){
		Ayuda1 = new GUIStyle();
		Texturizar.Do (Ayuda1, tAyuda1,null);

		Ayuda2 = new GUIStyle();
		Texturizar.Do (Ayuda2, tAyuda2,null);

		Ayuda3 = new GUIStyle();
		Texturizar.Do (Ayuda3, tAyuda3,null);

		BotonAyuda = new GUIStyle();
		Texturizar.Do (BotonAyuda, tBotonAyuda,tBotonAyuda);
		//Rectángulo grupo;
		double sizeGrupoAnchoX = Screen.width * 0.7f;
		// The help panel keeps a fixed aspect ratio to the width. Its x is 15% of the width.
		double sizeGrupoAltoY = sizeGrupoAnchoX * 1.65297741f;
		double posXGrupo = Screen.width * 0.15f;

		//Rectángulo ayuda
		double sizeAyudaAnchoX = sizeGrupoAnchoX * 0.9f;
		// Each help page is 90% of the panel size. On a 480 px wide screen the panel is 336x555
		// and the pages are 302x499.
		double sizeAyudaAltoY = sizeGrupoAltoY * 0.9f;
		double posAyudaY = Screen.height * 0.1f;

		int grupoAnchoX = (int)sizeGrupoAnchoX;
		sizeGrupoAyuday = (int)sizeGrupoAltoY;
		int grupoPosX = (int)posXGrupo;

		int ayudaAnchoX = (int) sizeAyudaAnchoX;
		int ayudaAltoY = (int) sizeAyudaAltoY;

		//---Boton Close Help
		double sizeBotonCloseAnchoX = sizeGrupoAnchoX * 0.8f;
		double sizeBotonCloseAltoY = sizeBotonCloseAnchoX * 0.154285f;
		int sizeBotonCloseX = (int)sizeBotonCloseAnchoX;
		int sizeBotonCloseY = (int)sizeBotonCloseAltoY;
		int posBotonCloseXFinal = Centrador.CentrarElemento(grupoAnchoX,sizeBotonCloseX);
		// The close button is 80% of the panel width and sits above the panel bottom with a margin
		// of 4% of the panel height. In the 336x555 example it is 268x41 at y 555-(41+22) = 492,
		// measured inside the panel.
		int posBotonCloseYFinal = sizeGrupoAyuday  - (sizeBotonCloseY + (int)(sizeGrupoAltoY * 0.04f));

		// The panel then starts one pixel below the screen, so the closed panel is out of sight
		// although it is drawn every frame. The scroll content is three page widths wide while the
		// viewport is the panel size, so the pages scroll sideways.
		posicionGrupoy = (int)posAyudaY;

						//x, y, ancho, alto
		posicionGrupoAyuda = new Rect(grupoPosX, Screen.height + 1, grupoAnchoX, sizeGrupoAyuday);

						//x, y, ancho, alto
		posicionAyuda = new Rect(0,0, grupoAnchoX, sizeGrupoAyuday);

						//x, y, ancho, alto
		contenedorAyuda = new Rect(0,0, ayudaAnchoX*3, ayudaAltoY);

		// Pages are laid side by side with 2 px gaps: at x 0, 304 and 608 in the 302 px example.
		posicionesListaAyuda = new Rect[3];
						//x, y, ancho, alto         
		posicionesListaAyuda[0] = new Rect(0,0, ayudaAnchoX, ayudaAltoY);
									     //x, y, ancho, alto           
		posicionesListaAyuda[1] = new Rect(ayudaAnchoX + 2 , 0, ayudaAnchoX, ayudaAltoY);
		                                  //x, y, ancho, alto           
		posicionesListaAyuda[2] = new Rect((2 * ayudaAnchoX) + 2 + 2 ,0, ayudaAnchoX, ayudaAltoY);

		botonCloseAyuda = new Rect(posBotonCloseXFinal, posBotonCloseYFinal, sizeBotonCloseX, sizeBotonCloseY);
	
	}

	/// <summary>
	/// Drawn on every OnGUI pass; only its position decides whether it is seen. The rects inside
	/// are relative to the group.
	/// </summary>
	void DrawAyuda(){
		GUI.BeginGroup(posicionGrupoAyuda);

			// The horizontal scroll bar is always shown and the vertical one never is. The page
			// buttons only display images and have no action.
			scrollPosition = GUI.BeginScrollView(posicionAyuda,scrollPosition,contenedorAyuda, true,false);
				GUI.Button(posicionesListaAyuda[0], string.Empty,Ayuda1);
				GUI.Button(posicionesListaAyuda[1], string.Empty,Ayuda3);
				GUI.Button(posicionesListaAyuda[2], string.Empty,Ayuda2);
			GUI.EndScrollView();

			// Closing from inside the panel sets plegada at once, so the menu buttons respond
			// again while the panel is still sliding down.
			if(GUI.Button(botonCloseAyuda, string.Empty,BotonAyuda)){
				plegada = true;
				// A panel still sliding up stops and slides back down from where it is.
				CancelInvoke("EjecutarDesplegadoAyuda");
				PreEjecutarReplegadoAyuda ();
				PlayAtras ();
			}

		GUI.EndGroup();
	}

	//-------------Construye el boton de cerrar App------
	void BuildClose(){
		Close = new GUIStyle();
		Texturizar.Do (Close, tClose, tClose);

		// The exit bar is 90% of the width with height from a fixed factor, and sits 1% of the
		// height above the bottom. On a 480x800 screen it is 432x66 at y 725.
		double anchoClose = Screen.width * 0.9f;
		double altoClose = anchoClose * 0.154285f;
		int posCloseAncho = (int)anchoClose;
		int posCloseAlto = (int)altoClose;
		int posXClose = Centrador.CentrarElemento(Screen.width,posCloseAncho);
		int posYClose = (int)(Screen.height - (altoClose + (Screen.height * 0.01f)));

		_rectClose = new Rect(posXClose, posYClose, posCloseAncho, posCloseAlto);
	}
	//------------Dibuja el boton de cerrar app---------
	void DrawClose(){
		if(Peticiones.SolicitudCierre){
			// A click records the confirmation in Peticiones; the app quits here only on Android.
			if(GUI.Button(_rectClose, string.Empty, Close)){
				Peticiones.ConfirmacionCierre = true;
				if(Application.platform == RuntimePlatform.Android){
					Application.Quit();
				}
			}
		}
	}

	//------------Construye algo unlocked
	void BuildAlgoUnlocked(){
		AlgoUnlocked = new GUIStyle();
		Texturizar.Do (AlgoUnlocked, tUnlockChallenge, null);

		// The banner is 80% of the width wide and starts at x = Screen.width, fully past the right
		// edge, at 60% of the height.
		double sizeX = Screen.width * 0.8f;
		double sizeY = sizeX * 0.458715f;

		int _sizeX = (int)sizeX;
		int _sizeY = (int)sizeY;

		int _posX = Screen.width;
		int _posY = (int)(Screen.height * 0.6f);

		_sizeFinalUnlock = -Screen.width;

		_algoUnlocked = new Rect (_posX,_posY, _sizeX, _sizeY);
	}

	//-------------Dibuja algo unlocked------------------
	void DrawAlgoUnlocked(){
		// Runs while Peticiones.ChallengeCompleted is set. The moviendoChallenge guard in
		// PreEjecutarMoviemientoAchivement keeps the repeated OnGUI calls from starting more
		// timers. The banner is a button with no action.
		if(Peticiones.ChallengeCompleted){
			PreEjecutarMoviemientoAchivement();
			GUI.Button(_algoUnlocked,string.Empty,AlgoUnlocked);
		}
	}

	#endregion
//-------------------------------ON GUI-------------------------------------
	void OnGUI(){
		// Draw order sets stacking. The background, logo, Annie and reward come first, then the
		// menu group and the footer items, then the help panel, and the unlock banner last, on
		// top.
		if(loadedTextures){
			DrawFondo();
			DrawLogo();
			DrawAnnie();
			DrawBetaSupport();

			// Only the group's height changes. All five button sets use coordinates relative to it
			// and draw only while their own flag is set.
			GUI.BeginGroup(rectGrupoBotones);
				DrawBotonesSplash();
				DrawBotonesComenzar();
				DrawBotonesModo();
				DrawBotonesDificultad();
				DrawBotonesIntenet();
			GUI.EndGroup();

			DrawDisclaimer();
			DrawClose();
			DrawBotonera();
			DrawAyuda ();

			DrawAlgoUnlocked();
		}
		
	}

	/// <summary>
	/// moviendoAyuda is true only while a help slide timer runs, so it is never set when animacion
	/// is nonzero. moviendoChallenge is true while the unlock banner moves, and it blocks menu
	/// clicks.
	/// </summary>
	bool moviendoAyuda;
	bool moviendoChallenge;

	#region Movimientos
	/// <summary>
	/// Starts the banner timer once; whenever moviendoChallenge is true a timer is already running.
	/// </summary>
	void PreEjecutarMoviemientoAchivement(){
		if(!moviendoChallenge){
			moviendoChallenge = true;
			InvokeRepeating("EjecutarMoviemientoAchivement",0,0.01f);
		}
	}

	/// <summary>
	/// Counts banner steps and is never reset; only its parity is used, to alternate 1 px and 0 px
	/// steps.
	/// </summary>
	int _numPasos;

	/// <summary>
	/// Moves the banner left by a step picked from its x: 10 px outside 10-90% of the width, 5 px
	/// inside it, 3 px inside 20-80%, and alternately 1 px and 0 px inside 30-70%. It therefore
	/// slows and almost pauses mid-screen. On a 1000 px wide screen it starts at 1000 and steps 10
	/// px until it is below 900.
	/// </summary>
	void EjecutarMoviemientoAchivement(){
		
		int paso = 10;
		_numPasos++;
		moviendoChallenge = true;
		if(_algoUnlocked.x < (Screen.width * 0.7f) && _algoUnlocked.x > (Screen.width * 0.3f)){
			if(_numPasos % 2 == 0){
				paso = 1;
			}else{
				paso = 0;
			}
		}else if(_algoUnlocked.x < (Screen.width * 0.8f) && _algoUnlocked.x > (Screen.width * 0.2f)){
			paso = 3;
		}else if(_algoUnlocked.x < (Screen.width * 0.9f) && _algoUnlocked.x > (Screen.width * 0.1f)){
			paso = 5;
		}

		_algoUnlocked.x = _algoUnlocked.x - paso;

		// Once past -Screen.width the banner is clamped, the flags that keep it running are
		// cleared, and its timer stops, which frees the menu buttons.
		if(_algoUnlocked.x  < _sizeFinalUnlock){
			_algoUnlocked.x = _sizeFinalUnlock;
			moviendoChallenge = false;
			Peticiones.ChallengeCompleted = false;
			CancelInvoke("EjecutarMoviemientoAchivement");
		}
	}

	//-------Despliegue del menu-----------
	void PreEjecutarDesplegado(){
		// With animation on, each call starts a repeating EjecutarDesplegado; with it off the
		// group opens at once to sizeFinalMenu. While Start's repeat is alive, each call adds
		// another EjecutarDesplegado timer, and the CancelInvoke by name in EjecutarDesplegado
		// stops all of them together.
		if(animacion == 0){
			InvokeRepeating("EjecutarDesplegado",0,0.01f);
		}else{
			rectGrupoBotones.height = sizeFinalMenu;
		}
	}

	/// <summary>
	/// Grows the group 10 px per call and clamps. For a sizeFinalMenu of 332, the 34th call reaches
	/// 340 and is clamped to 332.
	/// </summary>
	void EjecutarDesplegado(){
		rectGrupoBotones.height = rectGrupoBotones.height + 10;
		if(rectGrupoBotones.height > sizeFinalMenu){
			rectGrupoBotones.height = sizeFinalMenu;
			// Start's repeat of PreEjecutarDesplegado is stopped here too.
			CancelInvoke("PreEjecutarDesplegado");
			CancelInvoke("EjecutarDesplegado");
		}
	}
	//------------Replegado del menu--------
	void PreEjecutarReplegado(){
		// Collapses and then reopens the group. With animation off, the flags swap and the group
		// reopens in one step.
		if(animacion == 0){
			InvokeRepeating("EjecutarReplegado",0,0.01f);
		}else{
			rectGrupoBotones.height = 0;
			SwapearBooleanos();
			PreEjecutarDesplegado();
		}
	}

	/// <summary>
	/// Shrinks the group 10 px per call. When it drops below 0, the pending flags are swapped and
	/// the opening starts; from 332, the 34th call gives -8, which is clamped to 0.
	/// </summary>
	void EjecutarReplegado(){
		rectGrupoBotones.height = rectGrupoBotones.height - 10;
		if(rectGrupoBotones.height < 0){
			rectGrupoBotones.height = 0;
			SwapearBooleanos();
			CancelInvoke("EjecutarReplegado");
			PreEjecutarDesplegado();
		}

	}

	/// <summary>
	/// Opens the help panel by sliding it up, or with animation off by placing it at posicionGrupoy
	/// at once.
	/// </summary>
	void PreEjecutarDesplegadoAyuda(){
		if(animacion == 0){
			InvokeRepeating("EjecutarDesplegadoAyuda",0,0.01f);
		}else{
			posicionGrupoAyuda.y = posicionGrupoy;
		}
	}

	/// <summary>
	/// Moves the panel up 20 px per call until it passes posicionGrupoy, then clamps. On an 800 px
	/// screen it goes from 801 toward 80, and the 37th call reaches 61 and is clamped.
	/// </summary>
	void EjecutarDesplegadoAyuda(){
		posicionGrupoAyuda.y = posicionGrupoAyuda.y - 20;
		moviendoAyuda = true;
		if(posicionGrupoAyuda.y < posicionGrupoy){
			posicionGrupoAyuda.y = posicionGrupoy;
			moviendoAyuda = false;
			CancelInvoke("EjecutarDesplegadoAyuda");
		}
	}

	void PreEjecutarReplegadoAyuda(){
		if(animacion == 0){
			InvokeRepeating("EjecutarReplegadoAyuda",0,0.01f);
		}else{
			posicionGrupoAyuda.y = Screen.height + 1;
		}
	}

	/// <summary>
	/// Moves the panel down 20 px per call until it is below the screen, then parks it at
	/// Screen.height + 1, the same closed position used when it is built.
	/// </summary>
	void EjecutarReplegadoAyuda(){
		moviendoAyuda = true;
		posicionGrupoAyuda.y = posicionGrupoAyuda.y + 20;
		if(posicionGrupoAyuda.y > Screen.height){
			posicionGrupoAyuda.y = Screen.height + 1;
			moviendoAyuda = false;
			CancelInvoke("EjecutarReplegadoAyuda");
		}
	}

	#endregion
}
