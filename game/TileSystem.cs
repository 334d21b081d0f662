/*
 * Runs one guessing round at a time: a 10 by 6 grid of cover tiles is built over a larger quad
 * showing a picture of the champion chosen by Game.GiveMeOne. Tiles are then taken away, either by
 * clicks while GlobalVarsTileSystem DestroyOnClick is set or by a countdown, and the player types
 * the name into a panel that slides up. Awake loads textures and builds GUI styles and rects, and
 * Start builds the board through StartThisShit. The coroutines CreateGameObjectsTilesFirstTime,
 * CargarTeemo and LoadCharTexture then finish loading and call ActuarSegunModo. OnGUI draws every
 * panel each frame, and its buttons start Invoke-driven slide animations that end in Finalizar
 * (scoring) or ActuarSegunModo (resuming), with state shared through flags such as _hasLoaded,
 * _resto and _solved and through the static Game, GlobalVarsTileSystem and Peticiones classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OMSTiles.Tiles;
using ObjectCache;
using UnityEngine;
using Syvevo;

/// <summary>
/// A single instance is expected: Instance finds or creates it, and OnDestroy clears the static
/// reference.
/// </summary>
public class TileSystem : MonoBehaviour
{
    /// <summary>
    /// Holds Tile data in board order; StartThisShit clears it and CreateGameObjectsTilesFirstTime
    /// fills it again, one entry per placed tile.
    /// </summary>
    public List<Tile> TilesShown = new List<Tile>();

    private InputDelegate inputDelegate;
    private Vector3 XYZCentralTileUnity;
    private Texture Spinner;
    private DiskCache _cacheImagenes;
    private string rutaCacheImagenes;
    private int ZoomLevel;
    private Vector2 GpsCoordStartPoint;
    /// <summary>
    /// Number of board cells; Awake and Start both set 60, which matches the 10 rows by 6 columns
    /// walked by CreateTilesCover and CreateGameObjectsTilesFirstTime.
    /// </summary>
    private int quadsArrayLenght;

    public Posicion PosicionTile;
    public Tile[] Tiles;
    public Tile[] TilesRefresh;
    public GameObject GO_Tile;
    public List<GameObject> TileList = new List<GameObject>();

    /// <summary>
    /// Tile objects that EjecutaPaso may still pick at random; the two edge columns are never
    /// added, and Finalizar destroys whatever is left after a correct answer.
    /// </summary>
    private List<GameObject> GOShown = new List<GameObject>();
    /// <summary>
    /// Tiles currently turning; GiroTile advances each entry and NextJugada empties the list for a
    /// new round.
    /// </summary>
    private List<GoGiro> girando = new List<GoGiro>();

    private int _numJuegos;
    private System.Random _rnd;

    public AudioSource sonidoBoton;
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
    /// Sound switch read from PlayerPrefs "Sonidos"; every Play method does nothing unless it is 0.
    /// </summary>
    private int _sonido;

    private int oneTime;
    /// <summary>
    /// Read from PlayerPrefs "Animacion"; 0 turns on the Invoke-driven panel slides and tile turns,
    /// any other value snaps panels to their end state and destroys tiles at once.
    /// </summary>
    private int animacion;
    private bool loadedTextures;

    private Texture2D tPrefondo;
    private Texture2D tBotonOk;
    private Texture2D tBotonOkho;
    private Texture2D tHelp;
    private Texture2D tHelpho;
    private Texture2D tBotonCancel;
    private Texture2D tBotonCancelho;
    private Texture2D tTextoType;
    private Texture2D tFondoPergamino;
    private Texture2D tFondoPergaminoBlanco;
    private Texture2D tYes;
    private Texture2D tYesho;
    private Texture2D tNo;
    private Texture2D tNoho;
    private Texture2D tTextoHelp;
    private Texture2D tUsed;
    private Texture2D tNoUsed;
    private Texture2D tClose;
    private Texture2D tCloseho;
    private Texture2D tVictory;
    private Texture2D tDepis;
    private Texture2D tNext;
    private Texture2D tNextho;
    private Texture2D tEndGame;
    private Texture2D tEndGameho;
    private Texture2D tSolve;
    private Texture2D tSolveho;
    private Texture2D tSolveOff;
    private Texture2D tSolveOffho;
    private Texture2D tBack;
    private Texture2D tAnnie;

    /// <summary>
    /// Guard inside EjecutaPaso so a removal already in progress is not entered a second time.
    /// </summary>
    private bool _working;
    private bool[] destruidas;

    private Rect _rectSolve;
    private Rect _rectEtiqueta;
    private Rect _rectEtiquetaPadding;
    private Rect _rectTexto;
    private Rect _rectOk;
    private Rect _rectCancel;
    private Rect _rectHelp;
    private Rect _rectBoxHelp;
    private Rect _textoNeed;
    private Rect _rectYes;
    private Rect _rectNo;
    private Rect _rectClose;
    private int sizeFinalMenu;
    private int margenYMenu;
    private int sizeFinalMenuHelp;
    private int margenYMenuHelp;

    private GUIStyle botonOk;
    private GUIStyle botonCancel;
    private GUIStyle textoType;
    private GUIStyle GHelp;
    private GUIStyle fondoPergamino;
    private GUIStyle fondoPergaminoBlanco;
    private GUIStyle TextoAyuda;
    private GUIStyle TextoHelp;
    private GUIStyle TextoUsado;
    private GUIStyle TextoNoUsado;
    private GUIStyle Yes;
    private GUIStyle No;
    private GUIStyle Close;
    public GUIStyle LetraPequena;
    public GUIStyle LetraGrande;

    /// <summary>
    /// _showPanelHelp decides whether MovidaHelp draws; closing writes false to _showPanelHelpNew,
    /// and the collapse copies it over only after the box has shrunk to zero, so the box stays
    /// drawn while it slides away.
    /// </summary>
    private bool _showPanelHelp;
    private bool _showPanelHelpNew;
    private bool _showYesNo;
    private bool _clickedYes;
    private bool _opcionClickada;
    private bool _labelResolved;
    /// <summary>
    /// Selects the help text: 0 for the offer, 1 once help has been used, 2 after Yes.
    /// </summary>
    private int _labelMostrar;

    private Rect solventarRect1;
    private Rect solventarRect2;
    private Rect solventarRect3;
    private GUIStyle Victory;
    private GUIStyle Depis;
    private GUIStyle Next;
    private GUIStyle EndGame;

    private Rect resolverRect1;
    /// <summary>
    /// _resto blocks EjecutaPaso while the answer panel is in use; _restoNew is the value each
    /// collapse copies into it, and since it is only ever assigned false, every finished collapse
    /// clears _resto.
    /// </summary>
    private bool _resto;
    private bool _restoNew;
    private bool _acierto;
    /// <summary>
    /// _solved makes DrawSolventar show the result and _acierto picks victory or defeat; Finalizar
    /// sets both and NexButton clears them.
    /// </summary>
    private bool _solved;
    /// <summary>
    /// Becomes true once the champion picture is on its quad; it enables the Solve button and
    /// EjecutaPaso.
    /// </summary>
    private bool _hasLoaded;
    private GUIStyle botonSolve;
    private GUIStyle botonSolveOn;
    private GUIStyle botonSolveOff;

    private GUIStyle FondoAPP;
    private GUIStyle Back;
    private Marcador _marcadorAcumulada;
    /// <summary>
    /// Scale of the score marker saved by BuildBack so DrawBack can restore it after hiding the
    /// marker.
    /// </summary>
    private float _fEscalaMarcador;
    private Rect _rectBack;

    private Rect _rectAnnie;
    /// <summary>
    /// Decided once in BuildAnnie from the clock, not every frame.
    /// </summary>
    private bool _showAnnie;
    private GUIStyle Annie;

    private Champion champion;
    /// <summary>
    /// Text bound to the answer field; MostrarHint overwrites it and NextJugada empties it.
    /// </summary>
    private string textoUsuario = string.Empty;

    #region Singleton
    private static TileSystem instance;
    TileSystem(){}
    public static GameObject thisMap = null;
    #endregion

    #region Properties
    public InputDelegate InputDelegate
    {
        get { return inputDelegate; }
        set { inputDelegate = value; }
    }
    /// <summary>
    /// Either flag being true makes OnGUI draw the rotating spinner.
    /// </summary>
    public bool isLoadingTiles { get; set; }
    public bool isDetectingDevice { get; set; }
    public Vector3 xYZCentralTileUnity
    {
        get { return XYZCentralTileUnity; }
        set { XYZCentralTileUnity = value; }
    }
    public int zoomLevel
    {
        get { return ZoomLevel; }
        set
        {
            // Values outside 1 to 18 are logged and ignored, keeping the old level; Start and
            // NextJugada write the field directly and so skip this check.
            if (value <= 0 || value > 18)
            {
                Debug.LogError("ERROR: ZoomLevel: value not in range");
                return;
            }
            ZoomLevel = value;
        }
    }
    public Vector2 gpsCoordStartPoint
    {
        get { return GpsCoordStartPoint; }
        set { GpsCoordStartPoint = value; }
    }
    public int QuadsArrayLenght
    {
        get { return quadsArrayLenght; }
        set { quadsArrayLenght = value; }
    }
    public GUIStyle BotonVerde { get; set; }
    public GUIStyle BotonVerdeLetraGrande { get; set; }
    public GUIStyle FondoBarra { get; set; }
    public GUIStyle BotonCorrecto { get; set; }
    public GUIStyle BotonFallo { get; set; }
    public GUIStyle MarcadorCompleto { get; set; }
    public GUIStyle BotonOpenMap { get; set; }

    public int Dificultad { get; set; }

    /// <summary>
    /// Each Play method loads its clip from Resources on first use and assigns it to its
    /// AudioSource, so later calls only stop and restart playback.
    /// </summary>
    private void PlayWelcome()
    {
        if (_sonido == 0)
        {
            if(_sonidoWelcome == null)
            {
                _sonidoWelcome = (AudioClip)Resources.Load("Sonidos/WellcomeSummmoners");
                SonidoWelcome.clip = _sonidoWelcome;
                SonidoWelcome.loop = false;
            }
            SonidoWelcome.Play();
        }
    }
    private void PlayAdelante()
    {
        if (_sonido == 0)
        {
            if (_sonidoAdelante == null)
            {
                _sonidoAdelante = (AudioClip)Resources.Load("Sonidos/Adelante");
                SonidoAdelante.clip = _sonidoAdelante;
                SonidoAdelante.loop = false;
            }
            // Stopping the back sound first keeps the forward and back clicks from overlapping;
            // PlayAtras does the same the other way round.
            SonidoAtras.Stop();
            SonidoAdelante.Stop();
            SonidoAdelante.Play();
        }
    }
    private void PlayAtras()
    {
        if (_sonido == 0)
        {
            if (_sonidoAtras == null)
            {
                _sonidoAtras = (AudioClip)Resources.Load("Sonidos/Atras");
                SonidoAtras.clip = _sonidoAtras;
                SonidoAtras.loop = false;
            }
            SonidoAdelante.Stop();
            SonidoAtras.Stop();
            SonidoAtras.Play();
        }
    }
    private void PlayVictory()
    {
        if (_sonido == 0)
        {
            if (_sonidoVictory == null)
            {
                _sonidoVictory = (AudioClip)Resources.Load("Sonidos/Victory");
                SonidoVictory.clip = _sonidoVictory;
                SonidoVictory.loop = false;
            }
            SonidoVictory.Stop();
            SonidoVictory.Play();
        }
    }
    private void PlayDefeat()
    {
        if (_sonido == 0)
        {
            if (_sonidoDefeat == null)
            {
                _sonidoDefeat = (AudioClip)Resources.Load("Sonidos/Defeat");
                SonidoDefeat.clip = _sonidoDefeat;
                SonidoDefeat.loop = false;
            }
            SonidoDefeat.Stop();
            SonidoDefeat.Play();
        }

    }

    /// <summary>
    /// Lazy lookup: it finds an existing component, or creates a "[Map]" object with one. Either
    /// object is kept in thisMap.
    /// </summary>
    public static TileSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TileSystem)) as TileSystem;
                if (instance == null)
                {
                    // The created object becomes thisMap, which CreateGameObjectsTilesFirstTime
                    // and CargarTeemo use as the parent of every tile they create.
                    thisMap = new GameObject("[Map]");
                    instance = thisMap.AddComponent<TileSystem>();
                    instance.EnsureMap();
                }
                else
                    thisMap = instance.gameObject;
            }
            return instance;
        }
    }
    #endregion

    public void EnsureMap()
    {
    }

    /// <summary>
    /// LoadTexturesByQuality must run first because every Build method wraps the textures it loads.
    /// BuildBotones must run before BuildAnnie, which sizes itself from _rectBoxHelp and
    /// sizeFinalMenuHelp. BuildBack needs a Marcador on the main camera at this point.
    /// </summary>
    void Awake()
    {
        LoadTexturesByQuality();
        BuildFondo();
        BuildBotones();
        BuildSolventar();
        BuildBack();
        BuildAnnie();
        BuildResolver();

        animacion = PlayerPrefs.GetInt("Animacion");
        _sonido = PlayerPrefs.GetInt("Sonidos");

        rutaCacheImagenes = Application.persistentDataPath + "//";
        Spinner = (Texture2D)Resources.Load("Spinner");
        // The image cache lives under the persistent data path and is loaded before any coroutine
        // asks it for a champion picture.
        _cacheImagenes = new DiskCache(rutaCacheImagenes, "Loading", 6, 25, false);
        _cacheImagenes.LoadCache();
        _rnd = new System.Random();
        QuadsArrayLenght = 60;
        Game.ReiniciarJugadasExtendidas();
        Game.ReiniciarJugadas();
    }

    void Start()
    {
        isDetectingDevice = false;
        ZoomLevel = 1;
        QuadsArrayLenght = 60;
        destruidas = new bool[QuadsArrayLenght];
        _rnd = new System.Random();
        Tiles = new Tile[QuadsArrayLenght];
        for (int k = 0; k < QuadsArrayLenght; k++){Tiles[k] = new Tile();}
        StartThisShit(GpsCoordStartPoint.x, GpsCoordStartPoint.y, ZoomLevel);
        Game.PistaContinua = PistaContinua;
        Game.PlayMusic();
        // oneTime belongs to this component, so the LastSolvedState reset and the welcome sound
        // happen on each new TileSystem's first Start, not on every round.
        if (oneTime == 0)
        {
            if(Game.GameState.LastSolvedState == null)
            {
                Game.GameState.LastSolvedState = new List<int>();
            }
            else
            {
                Game.GameState.LastSolvedState.Clear();
            }
            PlayWelcome();
            oneTime = 1;
        }
    }
    void OnDestroy()
    {
        // Clearing the static reference makes the next Instance access search or create again;
        // thisMap is left as it is.
        instance = null;
    }
    void Update ()
    {

    }
    void OnApplicationQuit()
    {

    }
    void OnApplicationPause()
    {

    }
    void OnApplicationFocus()
    {

    }
    void OnDisable()
    {

    }

    #region Pintar
    /// <summary>
    /// Paths use the "Calidad" setting as a folder, so each quality level has its own texture set;
    /// loadedTextures then lets OnGUI start drawing.
    /// </summary>
    private void LoadTexturesByQuality()
    {
        int quality = PlayerPrefs.GetInt("Calidad");

        tPrefondo = (Texture2D) Resources.Load("Juego/" + quality + "/pre");
        tBotonOk = (Texture2D) Resources.Load("Juego/" + quality + "/ok");
        tBotonOkho = (Texture2D)Resources.Load("Juego/" + quality + "/okho"); 
        tHelp = (Texture2D) Resources.Load("Juego/" + quality + "/help");
        tHelpho = (Texture2D) Resources.Load("Juego/" + quality + "/helpho");
        tBotonCancel = (Texture2D) Resources.Load("Juego/" + quality + "/cancel");
        tBotonCancelho = (Texture2D) Resources.Load("Juego/" + quality + "/cancelho");
        tTextoType = (Texture2D) Resources.Load("Juego/" + quality + "/texto");
        tFondoPergamino = (Texture2D)Resources.Load("Juego/" + quality + "/pergamino");
        tFondoPergaminoBlanco = (Texture2D)Resources.Load("Juego/" + quality + "/perBlanco");
        tYes = (Texture2D) Resources.Load("Juego/" + quality + "/yes");
        tYesho = (Texture2D)Resources.Load("Juego/" + quality + "/yesho");
        tNo = (Texture2D)Resources.Load("Juego/" + quality + "/no");
        tNoho = (Texture2D) Resources.Load("Juego/" + quality + "/noho");
        tTextoHelp = (Texture2D) Resources.Load("Juego/" + quality + "/helpTexto");
        tUsed = (Texture2D) Resources.Load("Juego/" + quality + "/nomorehelp");
        tNoUsed = (Texture2D) Resources.Load("Juego/" + quality + "/useit");
        tClose = (Texture2D)Resources.Load("MenuInicial/" + quality + "/close");
        tCloseho = (Texture2D)Resources.Load("MenuInicial/" + quality + "/closeho");
        tVictory = (Texture2D) Resources.Load("Juego/" + quality + "/Victory");
        tDepis = (Texture2D) Resources.Load("Juego/" + quality + "/depis");
        tNext = (Texture2D) Resources.Load("Juego/" + quality + "/next");
        tNextho = (Texture2D) Resources.Load("Juego/" + quality + "/nextho");
        tEndGame = (Texture2D)Resources.Load("Juego/" + quality + "/engGame");
        tEndGameho = (Texture2D)Resources.Load("Juego/" + quality + "/engGameho");
        tSolve = (Texture2D) Resources.Load("Juego/" + quality + "/solve");
        tSolveho = (Texture2D) Resources.Load("Juego/" + quality + "/solveho");
        tSolveOff = (Texture2D)Resources.Load("Juego/" + quality + "/solveoff");
        tSolveOffho = (Texture2D)Resources.Load("Juego/" + quality + "/solveoffho");
        tBack = (Texture2D)Resources.Load("Juego/" + quality + "/TapBack");
        tAnnie = (Texture2D)Resources.Load("Annie/Annie");
        loadedTextures = true;
    }

    /// <summary>
    /// With animation on, the tile is queued for GiroTile and another repeating GiroTile schedule
    /// is started on each call; with animation off, the tile object is destroyed at once.
    /// </summary>
    private void PreGiroTile(int puntero)
    {
        if (animacion == 0)
        {
            girando.Add(new GoGiro(GOShown[puntero], 0));
            if (girando.Count > 0)
            {
                InvokeRepeating("GiroTile", 0, 0.1f);
            }
        }
        else
        {
            DestroyObject(GOShown[puntero]);
        }

    }

    /// <summary>
    /// Each tick turns every queued tile 0.05 degrees about the direction (1, 0, 0) and counts the
    /// step; after 180 steps, 9 degrees in all, that tile stops turning but stays in the list.
    /// </summary>
    private void GiroTile()
    {
        foreach (GoGiro giro in girando)
        {
            if (giro.Giro < 180)
            {
                giro.GO.transform.RotateAround(new Vector3(1, 0, 0), 0.05f);
                giro.Giro++;
            }
        }
    }

    /// <summary>
    /// Removes one random tile only while the picture is loaded, the answer panel is not in use and
    /// no removal is running. The object leaves GOShown right after PreGiroTile, so a turning tile
    /// can't be picked twice.
    /// </summary>
    private void EjecutaPaso(int dificultad)
    {
        if (_hasLoaded && !_resto && !_working)
        {
            _working = true;
            // Next(Count) returns an index from 0 to Count - 1.
            int puntero = _rnd.Next(GOShown.Count);

            PreGiroTile(puntero);

            GOShown.RemoveAt(puntero);
            GOShown.TrimExcess();
            _working = false;
        }
        else if (_working)
        {
            print("No me estreses");
        }
    }

    /// <summary>
    /// Called when the picture finishes loading and again after a cancelled Solve panel has closed,
    /// so it also resumes a round. Modo 1 enables click removal, Modo 2 starts the countdown, and
    /// any other value does nothing.
    /// </summary>
    private void ActuarSegunModo()
    {
        switch (GlobalVarsTileSystem.Instance.Modo)
        {
            case 1:
                ModoNormal();
                break;
            case 2:
                ModoTimeAttack();
                break;
        }
    }

    private void ModoNormal()
    {
        GlobalVarsTileSystem.Instance.DestroyOnClick = true;
    }
    /// <summary>
    /// Difficulty only changes how often TestTiempo repeats, and values other than 0, 1 or 2 start
    /// no countdown. Click removal is turned off in this mode.
    /// </summary>
    private void ModoTimeAttack()
    {
        int dificultad = GlobalVarsTileSystem.Instance.Dificultad;
        GlobalVarsTileSystem.Instance.DestroyOnClick = false;
        switch(dificultad)
        {
            case 0:
                InvokeRepeating("TestTiempo", 0, 0.01f);
                break;
            case 1:
                InvokeRepeating("TestTiempo", 0, 0.0001f);
                break;
            case 2:
                InvokeRepeating("TestTiempo", 0, 0.00002f);
                break;
        }
    }

    /// <summary>
    /// Counts the top marker down by 1, 2 or 5 per tick (any difficulty other than 0 or 1 gives 5)
    /// and removes a tile on each multiple of 100 above 100. From 4000 that is 4000, 3900 and so on
    /// down to 200: 39 removals for 40 removable tiles.
    /// </summary>
    private void TestTiempo()
    {
        int dificultad = GlobalVarsTileSystem.Instance.Dificultad;
        int decremento = 0;
        if(dificultad == 0)
        {
            decremento = 1;
        }
        else if (dificultad == 1)
        {
            decremento = 2;
        }
        else
        {
            decremento = 5;
        }
        MarcadorArriba marcadorTimer = (Camera.main.gameObject.GetComponent(typeof(MarcadorArriba)) as MarcadorArriba);
        int timer = marcadorTimer.Puntuacion;
        if (timer > 100){
            // In steps of 2 or 5 from 4000, the timer still lands on every multiple of 100. This
            // includes 100, where the clock stops; the timer > 100 check keeps it there when a
            // cancelled Solve starts it again.
            if(timer%100 == 0)
            {
                DestroyFichaAleatoria(dificultad);
            }
            timer -= decremento;
            marcadorTimer.Puntuacion = timer;
        }
        // CancelInvoke with no argument stops every repeating call on this component, not only
        // TestTiempo.
        if(timer == 100)
        {
            this.CancelInvoke();
        }
    }

    private void DestroyFichaAleatoria(int dificultad)
    {
        EjecutaPaso(dificultad);
    } 

    /// <summary>
    /// Compares the typed text with the champion name after upper-casing with the invariant culture
    /// and deleting spaces only: "ab cd" and "ABCD" match, "A.B" and "AB" do not. A correct answer
    /// adds the remaining timer to the score, so a score of 1000 with 2350 left becomes 3350; a
    /// wrong answer leaves the score as it was.
    /// </summary>
    private void Finalizar()
    {
        _solved = true;
        string user = textoUsuario.ToUpperInvariant();
        string trimUser = user.Replace(" ", string.Empty);
        string nombre = champion.NombreChampion.ToUpperInvariant();
        string trimChampion = nombre.Replace(" ", string.Empty);
        if (trimUser.Equals(trimChampion))
        {
            _acierto = true;
        }
        else
        {
            _acierto = false;
        }
        MarcadorArriba tiempoRestante = (Camera.main.gameObject.GetComponent(typeof(MarcadorArriba)) as MarcadorArriba);
        int valorTiempo = tiempoRestante.Puntuacion;
        Marcador puntuar = (Camera.main.gameObject.GetComponent(typeof(Marcador)) as Marcador);
        int valor = puntuar.Puntuacion;
        if (_acierto)
        {
            valor += valorTiempo;
        }
        puntuar.Puntuacion = valor;
        GlobalVarsTileSystem.Instance.Puntuacion = valor;

        if (_acierto)
        {
            PlayVictory();
            GlobalVarsTileSystem.Instance.NumeroAciertos = GlobalVarsTileSystem.Instance.NumeroAciertos + 1;
            // A correct answer records the champion id in LastSolvedState and destroys the
            // remaining cover tiles so the whole picture shows.
            Game.GameState.LastSolvedState.Add(champion.IdChampion);
            foreach (GameObject GO_Tile_Instance in GOShown)
                DestroyObject(GO_Tile_Instance);
            GOShown.Clear();

        }
        else
        {
            PlayDefeat();
        }
    }

    /// <summary>
    /// Ok button path: stops click removal, timers and coroutines, then collapses the panel;
    /// Finalizar runs only when the collapse ends.
    /// </summary>
    private void ResolverJuego()
    {
        GlobalVarsTileSystem.Instance.DestroyOnClick = false;
        StopAllCoroutines();
        this.CancelInvoke();
        PreEjecutarReplegadoFinalizar();
    }

    /// <summary>
    /// When Game.tirada is 5, the game ends instead of a new board being built.
    /// </summary>
    private void NexButton()
    {
        _solved = false;
        _acierto = false;
        if (Game.tirada == 5)
        {
            EngGame();
        }
        else
        {
            NextJugada();
        }
    }

    /// <summary>
    /// Solve button path: freezes the round by disabling click removal and cancelling timers and
    /// coroutines, an unfinished picture load among them, then slides the answer panel up.
    /// </summary>
    private void PararJugada()
    {
        GlobalVarsTileSystem.Instance.DestroyOnClick = false;
        StopAllCoroutines();
        this.CancelInvoke();
        PreEjecutarDesplegado();
 
    }
    /// <summary>
    /// Cancel path: the collapse ends with SwapearBooleanos and ActuarSegunModo, so the round
    /// resumes in its mode, and the countdown continues from the value the marker held.
    /// </summary>
    private void ReiniciarJugada()
    {
        this.CancelInvoke();
        PreEjecutarReplegadoContinuacion();
    }

    /// <summary>
    /// Prepares the next round: sets the timer back to 4000, clears the answer and rebuilds the
    /// board, which starts CargarTeemo for a new picture. Ads are disabled on even Game.tirada
    /// values and enabled on odd ones.
    /// </summary>
    private void NextJugada()
    {
        MarcadorArriba marcadorArriba = (Camera.main.gameObject.GetComponent(typeof(MarcadorArriba)) as MarcadorArriba);
        int timerLimit = 4000;
        _hasLoaded = false;
        marcadorArriba.Puntuacion = timerLimit;
        textoUsuario = string.Empty;
        isDetectingDevice = false;
        ZoomLevel = 1;
        for (int x = 0; x < 0; x++)
        {
            destruidas[x] = false;
        }
        Tiles = new Tile[QuadsArrayLenght];
        for (int k = 0; k < QuadsArrayLenght; k++) { Tiles[k] = new Tile(); }
        StartThisShit(GpsCoordStartPoint.x, GpsCoordStartPoint.y, ZoomLevel);
        girando.Clear();
        if (Game.tirada % 2 == 0)
        {
            AdvertisementHandler.DisableAds();
        }
        else
        {
            AdvertisementHandler.EnableAds();
        }
    }

    /// <summary>
    /// Saves achievements, names Final as the target in Peticiones and goes through the Loading
    /// scene.
    /// </summary>
    private void EngGame()
    {
        Game.SalvarAchivements();
        Peticiones.ScenaObjetivo = "Final";
        Application.LoadLevel("Loading");
    }
    #endregion

    #region BotonPistas
    /// <summary>
    /// Builds the GUI styles and the layout for the answer panel and the help box. At 800 by 1280
    /// the panel is 640 by 256 at y 896, the input image is 512 by 51 and the help button is 96 by
    /// 46 at (522, 15). Rects drawn inside BeginGroup are relative to the group's origin.
    /// </summary>
    void BuildBotones()
    {
        botonOk = new GUIStyle();
        Texturizar.Do(botonOk, tBotonOk, tBotonOkho);
        botonCancel = new GUIStyle();
        Texturizar.Do(botonCancel, tBotonCancel, tBotonCancelho);
        GHelp = new GUIStyle();
        Texturizar.Do(GHelp, tHelp, tHelpho);
        textoType = new GUIStyle();
        Texturizar.Do(textoType, tTextoType, null);
        fondoPergamino = new GUIStyle();
        Texturizar.Do(fondoPergamino, tFondoPergamino, null);
        fondoPergaminoBlanco = new GUIStyle();
        Texturizar.Do(fondoPergaminoBlanco, tFondoPergaminoBlanco, null);
        TextoHelp = new GUIStyle();
        Texturizar.Do(TextoHelp, tTextoHelp, null);
        TextoUsado = new GUIStyle();
        Texturizar.Do(TextoUsado, tUsed, null);
        TextoNoUsado = new GUIStyle();
        Texturizar.Do(TextoNoUsado, tNoUsed, null);
        Yes = new GUIStyle();
        Texturizar.Do(Yes, tYes, tYesho);
        No = new GUIStyle();
        Texturizar.Do(No, tNo, tNoho);
        Close = new GUIStyle();
        Texturizar.Do(Close, tClose, tCloseho);
        _rnd = new System.Random();
        double width = Screen.width * 0.8f;
        double height = Screen.height * 0.2f;
        double marginTop = Screen.height * 0.7f;
        double widthImage = width * 0.8f;
        double heightImage = widthImage * 0.1f;
        double widthHelp = width * 0.4f;
        double widthHelpButton = width * 0.1f;
        double widthCenter = width * 0.55f;
        double heightPositionImage = height * 0.35f;
        double heightPositionText = height * 0.65f;
        double widthPadding = widthImage * 0.05f;
        double heightPadding = heightImage * 0.1f;

        int panelWidth = (int)width;
        int panelHeight = (int)height;
        int imageWidth = (int)widthImage;
        int imageHeight = (int)heightImage;
        int helpWidthX = (int)widthHelp;
        int buttonWidth = (int)widthHelpButton;
        int startXPos = (int)widthCenter;
        int startYPosImage = (int)heightPositionImage;
        int startYPosText = (int)heightPositionText;
        int paddingX = (int)widthPadding;
        int paddingY = (int)heightPadding;

        sizeFinalMenu = panelHeight;

        int leftsize = Centrador.CentrarElemento(Screen.width, panelWidth);
        int topSize = (int)marginTop;
        margenYMenu = topSize;
        int xRelativeCenter = Centrador.CentrarElemento(panelWidth, imageWidth);
        // The answer panel starts with height 0 at the bottom of its final area (y = marginTop +
        // panel height) and grows upward when opened.
        _rectSolve = new Rect(leftsize, topSize + panelHeight, panelWidth, 0);
        _rectHelp = new Rect(10 + imageWidth, 15, buttonWidth * 1.5f, (int)(buttonWidth * 1.5f * 0.4857f));
        _rectEtiqueta = new Rect(10, 15, imageWidth, imageHeight);
        _rectEtiquetaPadding = new Rect(paddingX, paddingY, imageWidth - paddingX, imageHeight - paddingY);
        _rectTexto = new Rect(xRelativeCenter, startYPosImage, imageWidth, imageHeight);
        _rectOk = new Rect(buttonWidth, startYPosText, helpWidthX, imageHeight);
        _rectCancel = new Rect(startXPos, startYPosText, helpWidthX, imageHeight);
        _showYesNo = true;
        _labelMostrar = 0;
        //Código del menú de ayuda
        int relativeCenterClose = Centrador.CentrarElemento(panelWidth, helpWidthX);
        // The help box starts with height 0 at the answer panel's top and opens above it: at 800
        // by 1280, margenYMenuHelp is 896 - 256 - 12 = 628 and sizeFinalMenuHelp is 204, so the
        // open box spans y 628 to 832.
        _rectBoxHelp = new Rect(leftsize, topSize, panelWidth, 0);
        _textoNeed = new Rect(10, 15, imageWidth, imageHeight);
        _rectYes = new Rect(buttonWidth, (int)(startYPosText * 0.8f), helpWidthX, imageHeight);
        _rectNo = new Rect(startXPos, (int)(startYPosText * 0.8f), helpWidthX, imageHeight);
        _rectClose = new Rect(relativeCenterClose, (int)(startYPosText * 0.8f), helpWidthX, imageHeight);

        sizeFinalMenuHelp = (int)(panelHeight * 0.8f);
        margenYMenuHelp = topSize - panelHeight - (int)(Screen.height * 0.01f);
        //Fin Código del menú de ayuda
    }
    /// <summary>
    /// Builds a hint as long as the name, where each character shows with a chance of 3 in 10
    /// (Next(10) below 3) and is otherwise '*'; the result replaces whatever the player had typed.
    /// </summary>
    void MostrarHint()
    {
        string nombre = champion.NombreChampion;
        string hint = string.Empty;
        for (int k = 0; k < nombre.Length; k++)
        {
            int azar = _rnd.Next(10);
            if (azar < 3)
            {
                hint += nombre[k];
            }
            else
            {
                hint += "*";
            }
        }
        textoUsuario = hint;
    }
    /// <summary>
    /// Draws the help box while it is open. Once HelpUsed is set, only Close is offered. Otherwise
    /// Yes and No are offered until Yes is chosen, after which _opcionClickada keeps them hidden
    /// and Close applies the hint. No closes the box without a hint.
    /// </summary>
    void MovidaHelp()
    {
        if (_showPanelHelp)
        {
            GUI.Box(_rectBoxHelp, string.Empty, fondoPergamino);
            GUI.BeginGroup(_rectBoxHelp);
            DrawAnnie();
            switch (_labelMostrar)
            {
                case 0:
                    TextoAyuda = TextoHelp;
                    break;
                case 1:
                    TextoAyuda = TextoUsado;
                    break;
                case 2:
                    TextoAyuda = TextoNoUsado;
                    break;
            }
            GUI.Label(_textoNeed, string.Empty, TextoAyuda);
            if (GlobalVarsTileSystem.Instance.HelpUsed)
            {
                _showYesNo = false;
                _labelMostrar = 1;
                if (GUI.Button(_rectClose, string.Empty, Close))
                {
                    PlayAtras();
                    _showPanelHelpNew = false;
                    PreEjecutarReplegadoHint();
                }
            }
            else
            {
                if (!_opcionClickada)
                {
                    _showYesNo = true;

                }
                if (_showYesNo)
                {
                    if (GUI.Button(_rectYes, string.Empty, Yes))
                    {
                        PlayAdelante();
                        _labelMostrar = 2;
                        _clickedYes = true;
                        _showYesNo = false;
                        _opcionClickada = true;
                    }
                    if (GUI.Button(_rectNo, string.Empty, No))
                    {
                        PlayAdelante();
                        _clickedYes = false;
                        _showPanelHelpNew = false;
                        PreEjecutarReplegadoHint();
                    }
                }
                else
                {
                    if (GUI.Button(_rectClose, string.Empty, Close))
                    {
                        PlayAtras();
                        if (_clickedYes)
                        {
                            // The hint is applied only when Close follows Yes, and HelpUsed is set
                            // at that moment, so later openings show only the used text and Close.
                            GlobalVarsTileSystem.Instance.HelpUsed = true;
                            MostrarHint();
                        }
                        _showPanelHelpNew = false;
                        PreEjecutarReplegadoHint();
                    }
                }
            }
            GUI.EndGroup();
        }
    }
    /// <summary>
    /// Draws the answer panel every frame; while its height is 0 nothing shows. Ok and Cancel do
    /// nothing while the help box is open, and Help does nothing if the box is already open.
    /// Screens narrower than 480 pixels get the small font.
    /// </summary>
    void DrawBotones()
    {
        GUIStyle etiquetaLetras = null;
        if (Screen.width < 480)
        {
            etiquetaLetras = LetraPequena;
        }
        else
        {
            etiquetaLetras = LetraGrande;
        }
        GUI.Box(_rectSolve, string.Empty, fondoPergamino);
        GUI.BeginGroup(_rectSolve);
        //Pintar la base del panel de input
        GUI.Label(_rectEtiqueta, string.Empty, textoType);
        //Acción botton DrawBotones de ayuda
        if (GUI.Button(_rectHelp, string.Empty, GHelp))
        {
            if (!_showPanelHelp)
            {
                PlayAdelante();
                _showPanelHelp = true;
                PreEjecutarDesplegadoHint();
            }
        }
        GUI.BeginGroup(_rectTexto, fondoPergaminoBlanco);
        textoUsuario = GUI.TextField(_rectEtiquetaPadding, textoUsuario, etiquetaLetras);
        GUI.EndGroup();
        if (GUI.Button(_rectOk, string.Empty, botonOk))
        {
            if (!_showPanelHelp)
            {
                PlayAdelante();
                ResolverJuego();
            }
        }
        if (GUI.Button(_rectCancel, string.Empty, botonCancel))
        {
            if (!_showPanelHelp)
            {
                PlayAtras();
                _restoNew = false;
                ReiniciarJugada();
            }
        }
        GUI.EndGroup();
        MovidaHelp();
    }
    /// <summary>
    /// Copies the pending flag only after a collapse has finished, so the panel keeps its state
    /// during the slide.
    /// </summary>
    void SwapearBooleanos()
    {
        _resto = _restoNew;
    }

    void SwapearBooleanoshint()
    {
        _showPanelHelp = _showPanelHelpNew;
    }

    /// <summary>
    /// Every animation pair works the same way: the Pre method either starts a step repeating every
    /// 0.01 s or, with animation off, jumps straight to the end state.
    /// </summary>
    void PreEjecutarDesplegadoHint()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarDesplegadoHint", 0, 0.01f);
        }
        else
        {
            _rectBoxHelp.height = sizeFinalMenuHelp;
            _rectBoxHelp.y = margenYMenuHelp;
        }
    }
    /// <summary>
    /// Grows the help box 10 pixels per tick, moving its top up until it passes margenYMenuHelp,
    /// then snaps height and position; at 800 by 1280 the first opening takes 27 ticks from y 896.
    /// </summary>
    void EjecutarDesplegadoHint()
    {
        _rectBoxHelp.height = _rectBoxHelp.height + 10;
        _rectBoxHelp.y = _rectBoxHelp.y - 10;
        if (_rectBoxHelp.y < margenYMenuHelp)
        {
            _rectBoxHelp.height = sizeFinalMenuHelp;
            _rectBoxHelp.y = margenYMenuHelp;
            this.CancelInvoke("EjecutarDesplegadoHint");
        }
    }
    void PreEjecutarReplegadoHint()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarReplegadoHint", 0, 0.01f);
        }
        else
        {
            _rectBoxHelp.height = 0;
            SwapearBooleanoshint();
        }
    }
    /// <summary>
    /// Shrinks 5 pixels per tick while moving down by the same amount, so the bottom edge stays
    /// put. The CancelInvoke with no argument at the end stops every repeating call on this
    /// component, TestTiempo and GiroTile included.
    /// </summary>
    void EjecutarReplegadoHint()
    {
        _rectBoxHelp.height = _rectBoxHelp.height - 5;
        _rectBoxHelp.y = _rectBoxHelp.y + 5;
        if (_rectBoxHelp.height < 0)
        {
            _rectBoxHelp.height = 0;
            SwapearBooleanoshint();
            this.CancelInvoke();
        }
    }
    void PreEjecutarDesplegado()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarDesplegado", 0, 0.01f);
        }
        else
        {
            _rectSolve.height = sizeFinalMenu;
            _rectSolve.y = margenYMenu;
        }
    }
    /// <summary>
    /// Grows until the height passes sizeFinalMenu; at 800 by 1280 that takes 26 ticks (260 &gt;
    /// 256), after which height and y snap to 256 and 896.
    /// </summary>
    void EjecutarDesplegado()
    {
        _rectSolve.height = _rectSolve.height + 10;
        _rectSolve.y = _rectSolve.y - 10;
        if (_rectSolve.height > sizeFinalMenu)
        {
            _rectSolve.height = sizeFinalMenu;
            _rectSolve.y = margenYMenu;
            this.CancelInvoke("EjecutarDesplegado");
        }
    }
    void PreEjecutarReplegado()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarReplegado", 0, 0.01f);
        }
        else
        {
            _rectSolve.height = 0;
            SwapearBooleanos();
        }
    }
    void EjecutarReplegado()
    {
        _rectSolve.height = _rectSolve.height - 5;
        _rectSolve.y = _rectSolve.y + 5;
        if (_rectSolve.height < 0)
        {
            _rectSolve.height = 0;
            SwapearBooleanos();
            this.CancelInvoke();
        }
    }
    /// <summary>
    /// The three answer-panel collapses share the same step and differ only in what runs at the
    /// end: nothing, ActuarSegunModo, or Finalizar.
    /// </summary>
    void PreEjecutarReplegadoContinuacion()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarReplegadoContinuacion", 0, 0.01f);
        }
        else
        {
            _rectSolve.height = 0;
            SwapearBooleanos();
            ActuarSegunModo();
        }
    }
    void EjecutarReplegadoContinuacion()
    {
        _rectSolve.height = _rectSolve.height - 5;
        _rectSolve.y = _rectSolve.y + 5;
        if (_rectSolve.height < 0)
        {
            _rectSolve.height = 0;
            SwapearBooleanos();
            this.CancelInvoke();
            ActuarSegunModo();
        }
    }
    void PreEjecutarReplegadoFinalizar()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarReplegadoFinalizar", 0, 0.01f);
        }
        else
        {
            _rectSolve.height = 0;
            SwapearBooleanos();
            Finalizar();
        }
    }
    void EjecutarReplegadoFinalizar()
    {
        _rectSolve.height = _rectSolve.height - 5;
        _rectSolve.y = _rectSolve.y + 5;
        if (_rectSolve.height < 0)
        {
            _rectSolve.height = 0;
            SwapearBooleanos();
            this.CancelInvoke();
            Finalizar();
        }
    }
    #endregion

    #region SolventarCaminata
    /// <summary>
    /// Result layout: the result image is 60% of the screen width, with a height of 0.2868 times
    /// that width, at 40% of the screen height. The Next/End button is 38% by 4% of the screen at
    /// 55% of its height. Victory and defeat share one rect.
    /// </summary>
    void BuildSolventar()
    {
        Victory = new GUIStyle();
        Texturizar.Do(Victory, tVictory, null);
        Depis = new GUIStyle();
        Texturizar.Do(Depis, tDepis, null);
        Next = new GUIStyle();
        Texturizar.Do(Next, tNext, tNextho);
        EndGame = new GUIStyle();
        Texturizar.Do(EndGame, tEndGame, tEndGameho);
        //Parámetros solventar window
        double width = Screen.width*0.6f;
        double height = width * 0.2868f;
        double sideMargin = Centrador.CentrarElemento(Screen.width, (int)width);
        double verticalMargin = Screen.height * 0.4f;
        double heightTextMargen = Screen.height * 0.55f;
        int panelWidth = (int)width;
        int panelHeight = (int)height;
        double btNexwidth = Screen.width * 0.38f;
        double btNexheight = Screen.height * 0.04f;
        double widthMargen = Centrador.CentrarElemento(Screen.width, (int)btNexwidth);
        int widthbtNext = (int)btNexwidth;
        int heightbtNext = (int)btNexheight;
        //Windows info solventar caminata
        solventarRect1 = new Rect((int)sideMargin, (int)verticalMargin, panelWidth, panelHeight);
        solventarRect2 = new Rect((int)sideMargin, (int)verticalMargin, panelWidth, panelHeight);
        solventarRect3 = new Rect((int)widthMargen, (int)heightTextMargen, widthbtNext, heightbtNext);
        
    }

    /// <summary>
    /// Shown only after Finalizar; both the result image and the Next/End button call NexButton,
    /// and the button uses the End style when Game.tirada is 5.
    /// </summary>
    void DrawSolventar()
    {
        if (_solved)
        {
            bool final = Game.tirada == 5;
            if (_acierto)
            {
                if (GUI.Button(solventarRect1, string.Empty, Victory))
                {
                    PlayAdelante();
                    NexButton();
                }
            }
            else
            {
                if (GUI.Button(solventarRect2, string.Empty, Depis))
                {
                    PlayAdelante();
                    NexButton();
                }
            }
            GUIStyle styleButtonNext;
            if (final)
            {
                styleButtonNext = EndGame;
            }
            else
            {
                styleButtonNext = Next;
            }
            if (GUI.Button(solventarRect3, string.Empty, styleButtonNext))
            {
                PlayAdelante();
                NexButton();
            }
        }
    }
    #endregion

    #region BotonResolver
    /// <summary>
    /// Places the Solve button 12% from the left and 94% down, sized 38% by 4% of the screen;
    /// screens narrower than 480 pixels use 5%, 93.75%, 42% and 5% instead.
    /// </summary>
    public void BuildResolver()
    {
        botonSolveOn = new GUIStyle();
        Texturizar.Do(botonSolveOn, tSolve, tSolveho);
        botonSolveOff = new GUIStyle();
        Texturizar.Do(botonSolveOff, tSolveOff, tSolveOffho);
        //Parámetros del botón resolver
        double widthLeftMargen = Screen.width * 0.12f;
        double heightTopMargen = Screen.height * 0.94f;
        double widthSize = Screen.width * 0.38f;
        double heightSize = Screen.height * 0.04f;
        //Mods ajuste pantallas
        if (Screen.width < 480)
        {
            heightSize = Screen.height * 0.05f;
            widthSize = Screen.width * 0.42f;
            widthLeftMargen = Screen.width * 0.05f;
            heightTopMargen = Screen.height * 0.9375f;
        }

        int leftMargen = (int)widthLeftMargen;
        int topMargen = (int)heightTopMargen;
        int width = (int)widthSize;
        int height = (int)heightSize;
        //Informaciones Buton Resolver
        resolverRect1 = new Rect(leftMargen, topMargen, width, height);
    }

    /// <summary>
    /// A click sets _resto even before the picture has loaded, which blocks EjecutaPaso; the panel
    /// opens only once _hasLoaded is true.
    /// </summary>
    public void DrawResolver()
    {
        if (_hasLoaded)
        {
            botonSolve = botonSolveOn;
        }
        else
        {
            botonSolve = botonSolveOff;
        }

        if (GUI.Button(resolverRect1, string.Empty, botonSolve))
        {
            _resto = true;
            if (_hasLoaded)
            {
                PlayAdelante();
                PararJugada();
            }

        }
    }
    #endregion

    #region Fondo
    private void BuildFondo()
    {
        FondoAPP = new GUIStyle();
        Texturizar.Do(FondoAPP, tPrefondo, tPrefondo);
    }

    private void DrawFondo()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, FondoAPP);
    }
    #endregion

    #region kickback
    /// <summary>
    /// The back bar is 90% of the screen width, with a height of 0.154285 times that width, and
    /// sits at the bottom with a 1% gap. It reads the Marcador from the main camera, so that
    /// component must exist when Awake runs.
    /// </summary>
    private void BuildBack()
    {
        Back = new GUIStyle();
        Texturizar.Do(Back, tBack, tBack);
        double width = Screen.width*0.9f;
        double height = width * 0.154285f;
        int w = (int)width;
        int h = (int)height;
        int leftMargen = Centrador.CentrarElemento(Screen.width, w);
        double topMargen = Screen.height - (height + Screen.height * 0.01f);
        int top = (int)topMargen;
        _rectBack = new Rect(leftMargen, top, w, h);
        _marcadorAcumulada = (Camera.main.gameObject.GetComponent(typeof(Marcador)) as Marcador);
        _fEscalaMarcador = _marcadorAcumulada.Escala;
    }

    /// <summary>
    /// While a back request is pending, the score marker is hidden through a zero scale and the
    /// back bar is offered; a click clears the request and loads the Inicio scene.
    /// </summary>
    private void DrawBack()
    {
        if (Peticiones.SolicitudBack)
        {
            _marcadorAcumulada.Escala = 0;
            if (GUI.Button(_rectBack, string.Empty, Back))
            {
                Peticiones.SolicitudBack = false;
                PlayAtras();
                Application.LoadLevel("Inicio");
            }
        }
        else
        {
            _marcadorAcumulada.Escala = _fEscalaMarcador;
        }
    }
    #endregion

    #region Annie
    /// <summary>
    /// Annie is drawn inside the help box group at 90% of its width and 5% of its final height, so
    /// BuildBotones must run first; at 800 wide she is 80 by 118.
    /// </summary>
    private void BuildAnnie()
    {
        Annie = new GUIStyle();
        Texturizar.Do(Annie, tAnnie, null);
        double width = Screen.width*0.1f;
        double height = width * 1.48f;
        int w = (int)width;
        int h = (int)height;
        int leftAnnie = (int)(_rectBoxHelp.width * 0.9f);
        int topAnnie = (int)(sizeFinalMenuHelp * 0.05f);
        _rectAnnie = new Rect(leftAnnie, topAnnie, w, h);
        _showAnnie = ShowAnnie();
    }

    /// <summary>
    /// True when the current second ends in 0 to 4: at second 23 she shows, at second 47 she does
    /// not.
    /// </summary>
    private bool ShowAnnie()
    {
        bool res = false;
        DateTime fechita = DateTime.Now;
        int segundoActual = fechita.Second % 10;
        if (segundoActual < 5)
        {
            res = true;
        }
        return res;
    }

    /// <summary>
    /// Clickable only until the seven-point challenge is complete and only until this touch point
    /// has been set.
    /// </summary>
    private void DrawAnnie()
    {
        if (!Game.GameState.ChallengeSevenPoints)
        {
            if (_showAnnie)
            {
                if (!Game.GameState.TouchPointSix)
                {
                    if (GUI.Button(_rectAnnie, string.Empty, Annie))
                    {
                        PlayAdelante();
                        Game.GameState.TouchPointSix = true;
                        CheckChallenge();
                    }
                }
            }
        }
    }

    /// <summary>
    /// All seven touch points must be set; only then are the challenge flag, its status update and
    /// Peticiones.ChallengeCompleted set.
    /// </summary>
    private void CheckChallenge()
    {
        bool isComplete = Game.GameState.TouchPointOne && Game.GameState.TouchPointTwo;
        isComplete &= Game.GameState.TouchPointThree && Game.GameState.TouchPointQuad;
        isComplete &= Game.GameState.TouchPointFive && Game.GameState.TouchPointSix;
        isComplete &= Game.GameState.TouchPointSeven;
        if (isComplete)
        {
            Game.GameState.ChallengeSevenPoints = true;
            Game.UpdateStatusChallenge();
            Peticiones.ChallengeCompleted = true;
        }
    }
    #endregion

    /// <summary>
    /// Draws the spinner first, then calls inputDelegate, then draws the panels from back to front.
    /// inputDelegate must be assigned before the first OnGUI, because invoking a null delegate
    /// throws.
    /// </summary>
    void OnGUI()
    {
        // only show the 'busy' animation if we're actually working on something
        if (isLoadingTiles || isDetectingDevice)
        {
            Matrix4x4 svMat = GUI.matrix;                                    // save current matrix
            // Turns 8 degrees per frame around the spinner's center; the saved matrix is put back
            // so the rotation does not affect later drawing.
            float rot = Time.frameCount * 8;
            Rect rec = new Rect(Screen.width / 2f - Spinner.width / 2f, Screen.height / 2f - Spinner.height / 2f,
                Spinner.width, Spinner.height);
            GUIUtility.RotateAroundPivot(rot, rec.center);
            GUI.DrawTexture(rec, Spinner);
            GUI.matrix = svMat;                                              // restore matrix
        }
        inputDelegate(this, false);
        if (loadedTextures)
        {
            DrawFondo();
            DrawResolver();
            DrawBotones();
            DrawSolventar();
            DrawBack();
        }
    }

    #region secretos

    /// <summary>
    /// Returns 34, 4, 34 or 5 by screen size: 320 wide or less gives 34, up to 480 wide and 854
    /// tall gives 4, 480 wide but taller than 854 gives 34, and anything wider than 480 gives 5.
    /// </summary>
    private int tamOrtografica()
    {
        int medida = 0;
        if (Screen.width <= 320)
        {
            medida = 34; 
        }
        else if (Screen.width <= 480 && Screen.height <= 854)
        {
            medida = 4;
        }
        else if (Screen.width <= 480)
        {
            medida = 34;
        }
        else
        {
            medida = 5;  
        }
        return medida;
    }

    /// <summary>
    /// Resets the board: moves the camera, destroys every object tagged Tile, marks loading, loads
    /// the tile prefab from Resources if none is set, rebuilds the Tile arrays and starts
    /// CreateGameObjectsTilesFirstTime.
    /// </summary>
    public void StartThisShit(double longitude, double latitude, int zoom)
    {
        Camera.main.transform.position = new Vector3(25f, 30f, 25f);
        setLoadingTilesFalse();
        GameObject[] todos = GameObject.FindGameObjectsWithTag("Tile");
        foreach (GameObject todo in todos)
        {
            Destroy(todo);
        }
        setLoadingTilesTrue();

        if (GO_Tile == null)
        {
            GO_Tile = (GameObject)Resources.Load("TilePrefab");
        }

        XYZCentralTileUnity = Vector3.zero;
        
        // TileList becomes the same list object held by CAM_COLL_CheckTileSystemInFOV, so Clear
        // also empties that shared list.
        TileList = CAM_COLL_CheckTileSystemInFOV.Instance.List_GO_COLL;
        TileList.Clear();
        
        Tiles = new Tile[QuadsArrayLenght];
        TilesRefresh = new Tile[QuadsArrayLenght];
        TilesShown.Clear();
        for (int k = 0; k < QuadsArrayLenght; k++) { Tiles[k] = new Tile(); }
        CreateTilesCover();
        
        StartCoroutine(CreateGameObjectsTilesFirstTime(Tiles));

                
    }

   

    public void GpsToMerc(double longitud, double latitud, int zoom)
    {
        
    }

    public void MercToGps()
    {
    }

    /// <summary>
    /// Keeps the local flag, which shows the spinner, in step with
    /// GlobalVarsTileSystem.LoadingTiles.
    /// </summary>
    private void setLoadingTilesTrue()
    {
        this.isLoadingTiles = true;
        GlobalVarsTileSystem.Instance.LoadingTiles = true;
    }

    private void setLoadingTilesFalse()
    {
        this.isLoadingTiles = false;
        GlobalVarsTileSystem.Instance.LoadingTiles = false;
    }

    /// <summary>
    /// Loads the piece texture from Resources at Mosaico/&lt;quality&gt;/&lt;ZoomLevel&gt;;
    /// CreateTilesCover stores a distinct piece number from 0 to 59 there, so each cell gets its
    /// own image. It finishes without waiting even though it is a coroutine.
    /// </summary>
    private IEnumerator LoadTexture(Tile Tl, GameObject GO)
    {
        Texture2D textura = new Texture2D(4, 4);
        int calidad = PlayerPrefs.GetInt("Calidad");

        string ruta = "Mosaico/" + calidad + "/";
        ruta += Tl.ZoomLevel;
            textura = (Texture2D) Resources.Load(ruta);
            GO.renderer.material.mainTexture = textura;        
        yield break;
    }

    /// <summary>
    /// Picks the round's champion and puts its picture on the large quad. With PlayerPrefs "Disco"
    /// at 0 the disk cache is used: a miss downloads and applies the picture, while a hit shows the
    /// cached bytes, downloads again and, on success, replaces the cache entry. Other Disco values
    /// always download and never cache. Each path that applies a picture also calls
    /// ActuarSegunModo, clears loading and sets _hasLoaded.
    /// </summary>
    private IEnumerator LoadCharTexture(GameObject GO)
    {
        champion = Game.GiveMeOne();
        ImagenGame ig = new ImagenGame(champion.IdChampion);
        Texture2D textura = new Texture2D(100, 100);
        int usoDisco = PlayerPrefs.GetInt("Disco");
        if (usoDisco == 0)
        {
            if (!_cacheImagenes.Exist(ig))
            {
                WWW wdowload = new WWW(champion.UrlLoadScreen);
                yield return wdowload;
                // The quad may have been destroyed by a new round during the download; in that
                // case nothing is applied and _hasLoaded stays false.
                if (GO != null)
                {
                    textura = wdowload.texture;
                    ig.SetInfo(textura.EncodeToPNG());
                    // Only inserts into the disk cache when the download worked and the encode
                    // produced data.
                    if (ig.GetInfo() != null && wdowload.error == null)
                    {
                        _cacheImagenes.InsertElement(ig);
                    }
                    GO.renderer.material.mainTexture = wdowload.texture;
                    ActuarSegunModo();
                    setLoadingTilesFalse();
                    _hasLoaded = true;
                    wdowload.Dispose();
                    wdowload = null;
                }
                yield break;
            }
            ig = _cacheImagenes.GetInfo(ig) as ImagenGame;
            // If the cache holds an entry but gives back no bytes, neither branch applies a
            // picture, so _hasLoaded stays false and loading stays set.
            if (ig != null && ig.GetInfo() != null)
            {
                textura.LoadImage((byte[])ig.GetInfo());
                WWW www = new WWW(champion.UrlLoadScreen);
                yield return www;
                if (GO != null && www.error == null)
                {
                    GO.renderer.material.mainTexture = www.texture;
                    ig.SetInfo(www.texture.EncodeToPNG());
                    _cacheImagenes.ReplaceElement(ig);
                }
                // The texture shown is always rebuilt from ig's bytes: the fresh PNG if the second
                // download worked, otherwise the cached bytes.
                textura.LoadImage((byte[])ig.GetInfo());
                GO.renderer.material.mainTexture = textura;
                ActuarSegunModo();
                setLoadingTilesFalse();
                _hasLoaded = true;
                yield break;
            }
        }
        else
        {
            WWW wdowload = new WWW(champion.UrlLoadScreen);
            yield return wdowload;
            if (GO != null)
            {
                textura = wdowload.texture;
                ig.SetInfo(textura.EncodeToPNG());
                GO.renderer.material.mainTexture = wdowload.texture;
                ActuarSegunModo();
                setLoadingTilesFalse();
                _hasLoaded = true;
                wdowload.Dispose();
                wdowload =null;
            }
            yield break;
        }
    }

    /// <summary>
    /// Adds a Tile to the disk cache unless one is already there; the argument must be a Tile, or
    /// the cast throws.
    /// </summary>
    private void CacheTile(System.Object argument)
    {
        Tile t = (Tile)argument;
        if (!_cacheImagenes.Exist(t))
        {
            _cacheImagenes.InsertElement(t);
        }
    }
    public void RefreshTilesXY(Posicion CTRLTILEPOS)
    {

    }

    public void RefreshTilesXY()
    {   
    }
    public IEnumerator RefreshGameObjectsTiles(Tile[] TilesOld, Tile[] Tls)
    {
        return null;
        
    }

    /// <summary>
    /// Builds the 60 cover tiles row by row, spaced 10 units in x and 5.4811716 in z, each taking
    /// the name, position and piece number of Tls[k]. Because CreateTilesCover fills the array
    /// backwards, Tls[k] in column x has Posicion.Y = x + 1, so the Y test keeps columns 0 and 5
    /// out of GOShown and leaves 40 removable tiles. CargarTeemo starts once all the tiles are
    /// placed.
    /// </summary>
    public IEnumerator CreateGameObjectsTilesFirstTime(Tile[] Tls)
    {
        setLoadingTilesTrue();
        GOShown.Clear();
        int k = 0;

        for (int y = 0; y < 10; y++)
        {
            for (int x = 0; x < 6; x++)
            {
                //Creación del tile
                GameObject GO_Tile_Instance = (GameObject)
                        Instantiate(GO_Tile, new Vector3(x * 10, 0, 1 + y * 5.4811716f), GO_Tile.transform.rotation);

                VAR_TileSystem VARTILE = (VAR_TileSystem)GO_Tile_Instance.GetComponent("VAR_TileSystem");
                GO_Tile_Instance.name = Tls[k].name;
                GO_Tile_Instance.transform.parent = thisMap.transform;
                VARTILE.PosicionTile = Tls[k].Posicion;
                VARTILE.Zoom = Tls[k].ZoomLevel;
                VARTILE.K = k;
                yield return StartCoroutine(LoadTexture(Tls[k], GO_Tile_Instance));
                TilesShown.Insert(k, Tiles[k]);
                if (Tls[k].Posicion.Y != 1 && Tls[k].Posicion.Y != 6)
                {
                    GOShown.Add(GO_Tile_Instance);
                }
                k++;
            }
        }
        StartCoroutine("CargarTeemo");
        
    }

    /// <summary>
    /// Places the picture quad below the tiles (y -5) and scales it: a unit prefab becomes 6.05 in
    /// x and 11 in z, then it moves back by half of each along its own axes.
    /// </summary>
    public IEnumerator CargarTeemo()
    {
        GameObject GO_Tile_Instance = (GameObject)
        Instantiate(GO_Tile, new Vector3(8f, -5f, -5f), GO_Tile.transform.rotation);
        GO_Tile_Instance.transform.parent = thisMap.transform;
        GO_Tile_Instance.name = "Teemo";        
        Vector3 escalado  = GO_Tile_Instance.transform.localScale;
        escalado.z = escalado.z * 11;
        escalado.x = escalado.z * 0.55f;
        GO_Tile_Instance.transform.localScale = escalado;
        GO_Tile_Instance.transform.Translate(-escalado.x / 2, 0, -escalado.z / 2);
        yield return StartCoroutine(LoadCharTexture(GO_Tile_Instance));
    }

    /// <summary>
    /// Fills Tiles from the last index backwards, with row X from 0 to 9 and column Y from 6 down
    /// to 1. Index 59 gets (0, 6) with piece 5, index 54 gets (0, 1) with piece 0 and index 0 gets
    /// (9, 1) with piece 54, so every index holds a different piece from 0 to 59.
    /// </summary>
    public void CreateTilesCover()
    {
        int k = 0;
        for (int y = 0; y < 10; y++)
        {
            for (int X = 6; X > 0; X--)
            {
                Posicion POS = new Posicion();
                POS.X = y;
                POS.Y = X;
                Tiles[QuadsArrayLenght - 1 - k].Posicion = POS;
                Tiles[QuadsArrayLenght - 1 - k].ZoomLevel = (y * 6) + (X - 1);
                Tiles[QuadsArrayLenght - 1 - k].name = "Mosaico:" + POS.X + "," + POS.Y;
                k++;
            }
        }
    }
    #endregion
}
