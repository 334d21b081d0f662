/*
 * Shows a games menu built with Unity's immediate-mode GUI. It has a full-screen background, five
 * buttons that each play a forward sound and open a store page, and a close button that plays a
 * back sound and loads the "Inicio" scene. Awake reads the sound and quality settings from
 * PlayerPrefs, loads the textures, builds the styles and rectangles, and hands the music source to
 * Game. OnGUI then draws everything each GUI pass. A character button may also appear, and
 * touching it sets one of the seven touch-point flags in Game.GameState. When all seven flags are
 * set, the challenge is marked complete.
 */
using UnityEngine;

public class ListaJuegos : MonoBehaviour {
	public AudioSource PistaContinua;
	public AudioSource SonidoAdelante;
	public AudioSource SonidoAtras;
	/// <summary>
	/// Clips are loaded from Resources on the first press and cached here, so later presses skip
	/// the load and the source setup.
	/// </summary>
	private AudioClip _sonidoAdelante;
	private AudioClip _sonidoAtras;
	/// <summary>
	/// Holds the PlayerPrefs "Sonidos" value read in Awake. Sounds play only when it is 0, and
	/// GetInt returns 0 for a missing key, so sound is on until the preference says otherwise.
	/// </summary>
	private int _sonido;

	/// <summary>
	/// Set at the end of LoadTexturesByQuality. OnGUI draws nothing until it is true.
	/// </summary>
	private bool loadedTextures = false;
	private Texture2D tfondoAPP;
	private Texture2D tShuppaShotta;
	private Texture2D tShuppaShottaho; 
	private Texture2D tSQSpain;
	private Texture2D tSQSpainho; 
	private Texture2D tSQMovies;
	private Texture2D tSQMoviesho;
	private Texture2D tSQKorea;
	private Texture2D tSQKoreaho;
	private Texture2D tSQEurope;
	private Texture2D tSQEuropeho; 
	private Texture2D tClose;
	private Texture2D tCloseho;
	private Texture2D tAnnie;


	private GUIStyle FondoAPP;
	/// <summary>
	/// Six button rectangles. Indexes 0 to 4 are the store buttons from top to bottom, and index 5
	/// is the close button. DrawTextos depends on this order.
	/// </summary>
	private Rect[] _elementos;
	private GUIStyle ShuppaShotta;
	private GUIStyle SQSpain;
	private GUIStyle SQMovies;
	private GUIStyle SQKorea;
	private GUIStyle SQEurope;
	private GUIStyle Close;
	private Rect _rectAnnie;
	private bool _showAnnie;
	private GUIStyle Annie;

	/// <summary>
	/// Plays the forward sound unless sound is off. The first call loads the clip and sets it not
	/// to loop on the SonidoAdelante source.
	/// </summary>
	void  PlayAdelante() {
		if(_sonido==0){
			if (_sonidoAdelante==null) {
				_sonidoAdelante = (AudioClip) Resources.Load("Sonidos/Adelante");
				SonidoAdelante.clip = _sonidoAdelante;
				SonidoAdelante.loop = false;
			}
			// Both sources are stopped first so a forward sound never overlaps a back sound, and a
			// quick second press restarts the clip instead of being ignored.
			SonidoAtras.Stop ();
			SonidoAdelante.Stop ();
			SonidoAdelante.Play ();
		}
	}

	/// <summary>
	/// Mirror of PlayAdelante for the back sound on the SonidoAtras source. It likewise silences
	/// both sources before playing.
	/// </summary>
	void  PlayAtras() {
		if(_sonido==0){
			if (_sonidoAtras==null) {	
				_sonidoAtras = (AudioClip) Resources.Load("Sonidos/Atras");
				SonidoAtras.clip = _sonidoAtras;
				SonidoAtras.loop = false;
			}
			SonidoAdelante.Stop ();
			SonidoAtras.Stop ();
			SonidoAtras.Play ();
		}
	}

	void Start () {	
	}
	void Update () {	
	}
	/// <summary>
	/// The "Calidad" preference picks a numbered subfolder, with 0 when the key is missing. For
	/// example, quality 1 loads "MenuJuegos/1/sss". The character texture comes from a fixed path
	/// that does not depend on quality.
	/// </summary>
	private void LoadTexturesByQuality(){
		int quality = PlayerPrefs.GetInt ("Calidad");
		this.tfondoAPP = (Texture2D)Resources.Load ("MenuInicial/"+quality+"/fondoAPP");
		this.tShuppaShotta = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sss");
		this.tShuppaShottaho = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sssho");
		this.tSQSpain = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqsc");
		this.tSQSpainho = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqscho");
		this.tSQMovies = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqm");
		this.tSQMoviesho = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqmho"); 
		this.tSQKoreaho = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqkho");
		this.tSQKorea = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqk"); 
		this.tSQEurope = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqe");
		this.tSQEuropeho = (Texture2D)Resources.Load ("MenuJuegos/"+quality+"/sqeho");
		this.tClose = (Texture2D)Resources.Load ("MenuInicial/"+quality+"/close");
		this.tCloseho = (Texture2D)Resources.Load ("MenuInicial/"+quality+"/closeho");
		this.tAnnie = (Texture2D)Resources.Load ("Annie/Annie");
		loadedTextures = true;
	}

	private void BuildFondo(){
		FondoAPP = new GUIStyle ();
		FondoAPP.normal.background = tfondoAPP;
	}

	/// <summary>
	/// The rectangle is taken from Screen on every call, so the background follows a resize. The
	/// button rectangles, by contrast, are fixed in Awake.
	/// </summary>
	private void DrawFondo(){		
		GUI.Label (new Rect (0, 0, Screen.width, Screen.height), string.Empty, FondoAPP);

	}

	/// <summary>
	/// Gives each button style a normal texture and a second texture through Texturizar.Do, then
	/// lays out six rows. Each row is 66% of the screen width and 6% of its height. The x position
	/// comes from Centrador.CentrarElemento, given the screen width and the row width.
	/// </summary>
	public void BuildTextos() {
		ShuppaShotta = new GUIStyle ();
		Texturizar.Do (ShuppaShotta, tShuppaShotta, tShuppaShottaho);
		SQSpain=new GUIStyle();
		Texturizar.Do (SQSpain, tSQSpain, tSQSpainho);
		SQMovies = new GUIStyle ();
		Texturizar.Do (SQMovies, tSQMovies, tSQMoviesho);
		SQKorea =new GUIStyle();
		Texturizar.Do (SQKorea , tSQKorea , tSQKoreaho );
		SQEurope = new GUIStyle ();
		Texturizar.Do (SQEurope, tSQEurope, tSQEuropeho);
		Close = new GUIStyle ();
		Texturizar.Do (Close, tClose, tCloseho);
		_elementos = new Rect[6];
		
		//-----  posiciones
		double escalaY = Screen.height * 0.15f;
		double escalaX = Screen.width* 0.66f;
		double escalaAltura = Screen.height * 0.06f;
		
		int posx = Centrador.CentrarElemento(Screen.width, (int)escalaX);
		int posy = (int)escalaY;
		int tamx = (int)escalaX;
		int tamy = (int)escalaAltura; 
		_elementos [0] = new Rect (posx, posy, tamx, tamy);
		
		double escalaY2 = escalaY + Screen.height * 0.1f;
		double escalaX2 = Screen.width* 0.66f;
		double escalaAltura2 = Screen.height * 0.06f;
		
		int posx2 = Centrador.CentrarElemento(Screen.width, (int)escalaX2);
		int posy2 = (int)escalaY2;
		int tamx2 = (int)escalaX2;
		int tamy2 = (int)escalaAltura2; 
		_elementos [1] = new Rect (posx2, posy2, tamx2, tamy2);
		
		double escalaY3 = escalaY2 + Screen.height * 0.1f;
		double escalaX3 = Screen.width* 0.66f;
		double escalaAltura3 = Screen.height * 0.06f;
		
		int posx3 = Centrador.CentrarElemento(Screen.width, (int)escalaX3);
		int posy3 = (int)escalaY3;
		int tamx3 = (int)escalaX3;
		int tamy3 = (int)escalaAltura3; 
		_elementos [2] = new Rect (posx3, posy3, tamx3, tamy3);
		
		
		double escalaY4 = escalaY3 + Screen.height * 0.1f;
		double escalaX4 = Screen.width* 0.66f;
		double escalaAltura4 = Screen.height * 0.06f;
		
		int posx4 = Centrador.CentrarElemento(Screen.width, (int)escalaX4);
		int posy4 = (int)escalaY4;
		int tamx4 = (int)escalaX4;
		int tamy4 = (int)escalaAltura4; 
		_elementos [3] = new Rect (posx4, posy4, tamx4, tamy4);
		
		double escalaY5 = escalaY4 + Screen.height * 0.1f;
		double escalaX5 = Screen.width* 0.66f;
		double escalaAltura5 = Screen.height * 0.06f;
		
		int posx5 = Centrador.CentrarElemento(Screen.width, (int)escalaX5);
		int posy5 = (int)escalaY5;
		int tamx5 = (int)escalaX5;
		int tamy5 = (int)escalaAltura5; 
		_elementos [4] = new Rect (posx5, posy5, tamx5, tamy5);
		
		
		// The close row adds escalaY on top of the usual 10% step, which sets it apart from the
		// list. At a height of 1000 it lands at 550+150+100=800.
		double escalaY6 = escalaY5 + escalaY + Screen.height * 0.1f;
		double escalaX6 = Screen.width* 0.66f;
		double escalaAltura6 = Screen.height * 0.06f;
		
		int posx6 = Centrador.CentrarElemento(Screen.width, (int)escalaX6);
		int posy6 = (int)escalaY6;
		int tamx6 = (int)escalaX6;
		int tamy6 = (int)escalaAltura6; 
		_elementos [5] = new Rect (posx6, posy6, tamx6, tamy6);
		
	}
	
	
	/// <summary>
	/// GUI.Button returns true only in the GUI pass where the click happens, so each branch runs
	/// once per press. The sound is started before the page opens.
	/// </summary>
	public void DrawTextos() {
		if (GUI.Button (_elementos [0], string.Empty, ShuppaShotta)) {
			this.PlayAdelante();
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.GalveNor.SuppaShotta");
		} 
		if (GUI.Button (_elementos [1], string.Empty, SQSpain)) {
			this.PlayAdelante();
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.GalveNor.SpizzQuizzSpainCities");
		}
		if (GUI.Button (_elementos [2], string.Empty, SQMovies)) {
			this.PlayAdelante();
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.GalveNor.sqmovies");
		}
		if (GUI.Button (_elementos [3], string.Empty, SQKorea)) {	
			this.PlayAdelante();
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.GalveNor.SQKorea");
		} 
		if (GUI.Button (_elementos [4], string.Empty, SQEurope)) {	
			this.PlayAdelante();
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.GalveNor.sqEurope");
		} 
		// Uses the back sound, unlike the store buttons, and then replaces the current scene by
		// name.
		if (GUI.Button (_elementos [5], string.Empty, Close))
		{
            this.PlayAtras();
			Application.LoadLevel("Inicio");
		}
	}

	/// <summary>
	/// Sizes the character button at 10% of the screen width, with a height 1.48 times that width.
	/// It is placed at 45% across and 65% down. On an 800x1000 screen this gives an 80x118 button
	/// at (360,650). The button style has no second texture.
	/// </summary>
	private void BuildAnnie(){
		Annie = new GUIStyle ();
		Texturizar.Do (Annie, tAnnie,null);

		double tamx = Screen.width * 0.1f;
		double tamy = tamx * 1.48f;

		int width=(int)tamx;
		int height=(int)tamy;
		int posx=(int)(Screen.width*0.45f);
		int posy=(int)(Screen.height*0.65f);
		_rectAnnie = new Rect (posx, posy, width, height);
		// Visibility is decided once here in Awake, so the character either stays for the whole
		// visit to this screen or never appears.
		_showAnnie = ShowAnnie ();

	}

	/// <summary>
	/// Uses the seconds of the current clock time modulo 10, and returns true for 0 to 4. At second
	/// 23 the result is 3, so it is shown. At second 47 the result is 7, so it is hidden.
	/// </summary>
	private bool ShowAnnie(){
		bool result = false;
		System.DateTime l_MyDateTime = System.DateTime.Now;
		int iNumber = l_MyDateTime.Second % 10;
		if (iNumber < 5) {
			result = true;		
		}
		return result;
	}

	/// <summary>
	/// The button appears only while the seven-point challenge is incomplete, this load rolled
	/// visible and touch point three is still unset. After a press the flag is set, so the button
	/// disappears from the next GUI pass on.
	/// </summary>
	private void DrawAnnie(){
		if(!Game.GameState.ChallengeSevenPoints){
			if(_showAnnie){				
				if(!Game.GameState.TouchPointThree){					
					if(GUI.Button(_rectAnnie,string.Empty,Annie))	
					{
						this.PlayAdelante();
						Game.GameState.TouchPointThree = true;
						CheckChallenge ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Completion requires all seven touch-point flags on Game.GameState. The other six are set
	/// elsewhere, so this only succeeds when this touch is the last one missing.
	/// </summary>
	private void CheckChallenge (){
		bool todosLosPuntos = Game.GameState.TouchPointOne && Game.GameState.TouchPointTwo;
		todosLosPuntos &= (Game.GameState.TouchPointThree && Game.GameState.TouchPointQuad);
		todosLosPuntos &= (Game.GameState.TouchPointFive && Game.GameState.TouchPointSix);
		todosLosPuntos &= Game.GameState.TouchPointSeven;
		

		// On completion it sets the challenge flag, which also stops DrawAnnie from showing the
		// button again. It then calls Game.UpdateStatusChallenge and raises
		// Peticiones.ChallengeCompleted.
		if (todosLosPuntos) {
			Game.GameState.ChallengeSevenPoints = true;
			Game.UpdateStatusChallenge ();
			Peticiones.ChallengeCompleted = true;
		}

	}


	/// <summary>
	/// The order matters. The sound setting is read before any button can play, textures are loaded
	/// before the Build methods put them into styles, and the music source is assigned to Game
	/// before Game.PlayMusic is called.
	/// </summary>
	void  Awake () {
		this._sonido = PlayerPrefs.GetInt ("Sonidos");
		this.LoadTexturesByQuality ();
		this.BuildFondo ();
		this.BuildTextos ();
		this.BuildAnnie ();
		Game.PistaContinua = this.PistaContinua;
		Game.PlayMusic ();
	}
	/// <summary>
	/// Immediate-mode controls are layered in call order. Drawing the background first keeps the
	/// buttons and the character on top of it.
	/// </summary>
	void OnGUI() {	
		if (loadedTextures) {
			this.DrawFondo ();
			this.DrawTextos ();
			this.DrawAnnie ();
		}
	}
}
