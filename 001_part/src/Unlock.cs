using UnityEngine;

/// <summary>
/// End screen that shows the unlocked mode and a replay button that returns to "Inicio".
/// </summary>
public class Unlock : MonoBehaviour {

	public AudioSource PistaContinua;
	public AudioSource SonidoAdelante;
	private AudioClip _sonidoAdelante;
	private int _sonido;

	private bool loadedTextures;
	private Texture2D tfondoAPP,
				      tunlockRegalo, 
				      tunlockBarra1,
					  tunlockElemento1,
					  tunlockElemento2,
					  tCongratulations,
					  tChapaLogroBronce,
					  tChapaLogroSilver,
					  tChapaLogroGold,
					  tCercoLogroBronce,
					  tCercoLogroSilver,
					  tCercoLogroGold,
					  tunlockBarra2,
					  tnumUnlock0,
					  tnumUnlock1,
					  tnumUnlock5,
					  tFeature,
					  tBotonAgain,
					  tBotonAgainho,
					  tBotonUnlock,
					  tBotonUnlockho,
					  tAmumu,
					  tMarcadorFinalCompleto,
					  tTextoDisclaimer;

	private GUIStyle FondoAPP;
	private Rect[] _rectTextos;
	private GUIStyle unlockRegalo, 
				     unlockBarra1,
					 unlockElemento1,
					 unlockElemento2,
					 PlayAgain,
					 cosaUnlock;

	private void PlayAdelante () {
		// A "Sonidos" pref of 0 means sound is on; any other value mutes this effect.
		if (_sonido == 0) {
			// The clip is loaded on first play and reused afterwards.
			if(_sonidoAdelante == null) {
				_sonidoAdelante = (AudioClip)Resources.Load("Sonidos/Adelante");
				SonidoAdelante.clip = _sonidoAdelante;
				SonidoAdelante.loop = false;
			}
			// Stop before Play restarts the clip from the beginning when tapped in quick
			// succession.
			SonidoAdelante.Stop();
			SonidoAdelante.Play();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void LoadTexturesByQuality()
	{
		// Quality level picks the resource folder, for example 2 loads "MenuFinal/2/regalo". A
		// missing key reads 0.
		int calidad = PlayerPrefs.GetInt ("Calidad");

		tfondoAPP = (Texture2D) Resources.Load("MenuInicial/"+calidad+"/fondoAPP");
		tunlockRegalo=(Texture2D) Resources.Load("MenuFinal/"+calidad+"/regalo");
		tunlockBarra1=(Texture2D) Resources.Load("MenuFinal/"+calidad+"/youhave");
		tunlockElemento1=(Texture2D) Resources.Load("MenuInicial/"+calidad+"/clasic");
		tunlockElemento2=(Texture2D) Resources.Load("MenuInicial/"+calidad+"/time");
		tBotonAgain=(Texture2D) Resources.Load("MenuFinal/"+calidad+"/playAgain");
		tBotonAgainho=(Texture2D) Resources.Load("MenuFinal/"+calidad+"/playAgainho");

		// OnGUI draws nothing until this flag is set.
		loadedTextures = true;
	}

	void BuildFondo()
	{
		FondoAPP = new GUIStyle();
		FondoAPP.normal.background = tfondoAPP;
	}

	void DrawFondo()
	{
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, FondoAPP);
	}

	void BuildTextos()
	{
		unlockRegalo = new GUIStyle();
		Texturizar.Do(unlockRegalo, tunlockRegalo);
		
		unlockBarra1 = new GUIStyle();
		Texturizar.Do(unlockBarra1, tunlockBarra1);
		
		unlockElemento1 = new GUIStyle();
		Texturizar.Do(unlockElemento1, tunlockElemento1);
		
		unlockElemento2 = new GUIStyle();
		Texturizar.Do(unlockElemento2, tunlockElemento2);
		
		PlayAgain = new GUIStyle();
		Texturizar.Do(PlayAgain, tBotonAgain, tBotonAgainho);

		// Rects are worked out once from the screen size, so a later resolution or orientation
		// change does not resize them.
		_rectTextos = new Rect[4];
		
		// With an 800x1280 screen: top at 128, width 400, height 392, centred horizontally.
		double yi = Screen.height * 0.1f;
		double xx = Screen.width  * 0.50f;
		double ff = xx * 0.98f;
		int xi = Centrador.CentrarElemento(Screen.width,(int)xx);
		int y =  (int)yi;
		int x = (int)xx;
		int f = (int)ff;
		_rectTextos[0]=new Rect(xi, y, x, f);

		// The bar sits 10 pixels under the gift image, for example 128+392+10 = 530.
		double yi2=yi + ff + 10;
		double xx2=Screen.width  * 0.66f;
		double f2=Screen.height * 0.06f;
		int xi2=Centrador.CentrarElemento(Screen.width,(int)xx2);
		int y2 = (int)yi2;
		int x2 =(int)xx2;
		int f3 = (int)f2;
		_rectTextos[1]=new Rect(xi2, y2, x2, f3);



		double yi5=yi2 + (Screen.height * 0.1f);
		double xx5=Screen.width  * 0.66f;
		double f5=Screen.height * 0.06f;
		int xi5=Centrador.CentrarElemento(Screen.width,(int)xx5);
		int y5=(int)yi5;
		int x5=(int)xx5;
		int f6=(int)f5;
		_rectTextos[2]=new Rect(xi5, y5, x5, f6);

		// The replay button goes 30% of screen height below the mode image.
		double yi7=yi5 + (Screen.height * 0.3f);
		double xx7=Screen.width  * 0.66f;
		double f7=Screen.height * 0.06f;
		int xi7=Centrador.CentrarElemento(Screen.width,(int)xx7);
		int y7=(int)yi7;
		int x7=(int)xx7;
		int f8=(int)f7;
		_rectTextos[3]=new Rect(xi7, y7, x7, f8);

		// Time attack is checked first, so it is shown when both modes are unlocked. If neither
		// is, cosaUnlock stays null.
		if (Game.GameState.UnlockTimeAttack) {
			cosaUnlock = unlockElemento2;
		} else if (Game.GameState.UnlockClasicMode) {
			cosaUnlock = unlockElemento1;
		}
	}

	void DrawTextos()
	{
		GUI.Label(_rectTextos[0], string.Empty, unlockRegalo);
		GUI.Label(_rectTextos[1], string.Empty, unlockBarra1);
		GUI.Label(_rectTextos[2], string.Empty, cosaUnlock);
		
		if( GUI.Button(_rectTextos[3], string.Empty, PlayAgain) ) {
			PlayAdelante();
			Application.LoadLevel("Inicio");
		}
	}

	/// <summary>
	/// Textures load and layout is built in Awake, before the first OnGUI call, so the frame is
	/// ready at once.
	/// </summary>
	void Awake () {
		_sonido = PlayerPrefs.GetInt ("Sonidos");
		LoadTexturesByQuality ();
		BuildFondo ();
		BuildTextos ();

		Game.PistaContinua = PistaContinua;
		Game.PlayMusic ();
	}

	/// <summary>
	/// Background goes first so the labels and button are drawn over it.
	/// </summary>
	void OnGUI()
	{
		if (loadedTextures) {
			DrawFondo();

			DrawTextos();
		}
	}
}
