/*
 * Draws an achievements menu with Unity's immediate-mode GUI: a screen of five category buttons,
 * and for the chosen category a paged list of achievement plates with buttons to move between
 * pages. Awake reads the quality, animation and sound preferences, loads the textures and builds
 * every GUIStyle and Rect once. OnGUI then draws the background, an optional Annie button and the
 * menu region each frame. Screen and page changes are staged in the *New fields and made current
 * by SwapearBooleanos and SwapPlates. That happens either at once or at the end of animations run
 * by InvokeRepeating, which step a Rect by 5 pixels every 0.01 seconds.
 */
using UnityEngine;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// PistaContinua is passed to Game.PistaContinua in Awake; SonidoAdelante and SonidoAtras play
    /// the forward and back effect clips that PlayAdelante and PlayAtras load.
    /// </summary>
    public AudioSource PistaContinua, SonidoAdelante, SonidoAtras;

    /// <summary>
    /// Filled on first use from Resources; a null value is what tells PlayAdelante and PlayAtras to
    /// load the clip and set up its source.
    /// </summary>
    private AudioClip _sonidoAdelante, _sonidoAtras;
    /// <summary>
    /// Copy of the Sonidos preference read in Awake; effects play only when it is 0, so any other
    /// value mutes them.
    /// </summary>
    private int _sonido;

    //Algoritmos de sonidos
    private void PlayAdelante()
    {
        // Any nonzero _sonido skips both the loading and the playback.
        if (_sonido == 0)
        {
            // First call only: load the clip, attach it to its source and turn looping off so it
            // plays once per click.
            if (_sonidoAdelante == null)
            {
                _sonidoAdelante = (AudioClip)Resources.Load("Sonidos/Adelante");
                SonidoAdelante.clip = _sonidoAdelante;
                SonidoAdelante.loop = false;
            }

            // Stopping both sources first cuts off a back sound that is still playing, and
            // restarts a forward sound from its start instead of letting it overlap.
            SonidoAtras.Stop();
            SonidoAdelante.Stop();

            SonidoAdelante.Play();
        }
    }

    /// <summary>
    /// Same pattern as PlayAdelante, with the roles of the two sources swapped.
    /// </summary>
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

    //============ PROPIEDADES PARA TEXTO =========
    //Fuentes
    public GUIStyle LetraPequena, LetraGrande;


    //========= ELEMENTOS ======
    private bool loadedTextures = false;

    //Texturas
    private Texture2D tfondoAPP, tAchievements, ttGeneral, ttGames, ttScore, ttLore, ttChallenge,
    tbotonGames, tbotonGamesho, tGeneral, tGeneralho, tGames, tGamesho, tScore, tScoreho, tLore, tLoreho,
    tChallenge, tChallengeho, tClose, tCloseho, tBack, tBackho, tBMas, tBMasho, tBMenos, tBMenosho, tAnnie;

    //1 = sin animacion
    //0 = con animacion
    private int animacion;

    /// <summary>
    /// The integer Calidad preference picks the subfolder for each texture, so with Calidad 2 the
    /// background loads from MenuInicial/2/fondoAPP; GetInt gives 0 when the key is unset. Annie is
    /// loaded without a quality folder. Setting loadedTextures last is what lets OnGUI start
    /// drawing.
    /// </summary>
    private void LoadTexturesByQuality()
    {
        int Calidad = PlayerPrefs.GetInt("Calidad");

        tfondoAPP = (Texture2D)Resources.Load("MenuInicial/" + Calidad + "/fondoAPP");
        tAchievements = (Texture2D)Resources.Load("Logros/" + Calidad + "/achievements");
        ttGeneral = (Texture2D)Resources.Load("Logros/" + Calidad + "/general");
        ttGames = (Texture2D)Resources.Load("Logros/" + Calidad + "/games");
        ttScore = (Texture2D)Resources.Load("Logros/" + Calidad + "/score");
        ttLore = (Texture2D)Resources.Load("Logros/" + Calidad + "/lore");
        ttChallenge = (Texture2D)Resources.Load("Logros/" + Calidad + "/challenge");
        tBMas = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/++");
        tBMasho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/++ho");
        tBMenos = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/--");
        tBMenosho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/--ho");

        //Texturas del menu de Seleccion
        tGeneral = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/general");
        tGeneralho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/generalho");
        tGames = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/games");
        tGamesho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/gamesho");
        tScore = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/score");
        tScoreho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/scoreho");
        tLore = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/lore");
        tLoreho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/loreho");
        tChallenge = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/challenge");
        tChallengeho = (Texture2D)Resources.Load("MenuAchievements/" + Calidad + "/challengeho");

        //--------- region y Close
        tBack = (Texture2D)Resources.Load("MenuInicial/" + Calidad + "/back");
        tBackho = (Texture2D)Resources.Load("MenuInicial/" + Calidad + "/backho");
        tClose = (Texture2D)Resources.Load("MenuInicial/" + Calidad + "/close");
        tCloseho = (Texture2D)Resources.Load("MenuInicial/" + Calidad + "/closeho");

        //Annie
        tAnnie = (Texture2D)Resources.Load("Annie/Annie");

        //Ya cargué las texturas
        loadedTextures = true;
    }

    // ============ ALGORITMO PRINCIPAL ============
    private void Start() { }

    private void Update() { }

    /// <summary>
    /// Order matters: textures must be loaded before the Build methods copy them into styles.
    /// BuildRegionYClose must run before BuildFirstScreen, which reads _rectContenedorInterior,
    /// _rectContenedor and _tituloElemento. _drawFirstScreen starts true so the category buttons
    /// and the Close button are shown first.
    /// </summary>
    private void Awake()
    {
        // Both preferences are read once here; this class does not read them again later.
        animacion = PlayerPrefs.GetInt("Animacion");
        _sonido = PlayerPrefs.GetInt("Sonidos");

        _drawFirstScreen = true;

        LoadTexturesByQuality();

        BuildFondo();

        BuildRegionYClose();

        BuildFirstScreen();

        BuildSecondScreen();

        BuildAnnie();

        Game.PistaContinua = PistaContinua;
        Game.PlayMusic();
    }

    /// <summary>
    /// Draw order sets the stacking: the background first, then Annie, then the menu region, which
    /// is drawn over Annie where they overlap.
    /// </summary>
    void OnGUI()
    {
        // loadedTextures is set at the end of LoadTexturesByQuality, so nothing is drawn until
        // that method has finished.
        if (loadedTextures)
        {
            DrawFondo();
            DrawAnnie();
            DrawRegionYClose();
        }

    }

    // ================= PROPIEDADES =============
    private GUIStyle FondoAPP;

    // ================== FONDO ============
    private void BuildFondo()
    {
        FondoAPP = new GUIStyle();
        FondoAPP.normal.background = tfondoAPP;
    }

    private void DrawFondo()
    {
        // Stretches the background style over the whole screen; the label has no text, only the
        // style's background.
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, FondoAPP);
    }

    // ================ ANNIE =============
    private Rect _rectAnnie;

    /// <summary>
    /// Decided once in BuildAnnie from the clock, so for the life of this component Annie is either
    /// always offered or never.
    /// </summary>
    private bool _showAnnie;

    private GUIStyle Annie;

    /// <summary>
    /// The size follows the screen width. At 1000 pixels wide the button is 100 by 148 (1.48 times
    /// the width) and sits at x 50. Its y is 15 percent of the screen height, so 120 on an 800
    /// pixel tall screen.
    /// </summary>
    private void BuildAnnie()
    {
        Annie = new GUIStyle();
        Texturizar.Do(Annie, tAnnie);

        float _objetivoAncho = Screen.width * 0.1f, _objetivoLargo = _objetivoAncho * 1.48f;
        int _anchoFinal = (int)_objetivoAncho, _largoFinal = (int)_objetivoLargo;
        int _anchoInicio = (int)(Screen.width * 0.05f), _largoInicio = (int)(Screen.height * 0.15f);

        //Posición por ancho del boton
        _rectAnnie = new Rect(_anchoInicio, _largoInicio, _anchoFinal, _largoFinal);

        _showAnnie = ShowAnnie();
    }

    /// <summary>
    /// True when the current second ends in 0 to 4 (second 23 gives 3, shown; 47 gives 7, hidden),
    /// which covers 30 of the 60 possible second values.
    /// </summary>
    private bool ShowAnnie()
    {
        bool _show = false;

        int _seg = System.DateTime.Now.Second % 10;
        if (_seg < 5)
        {
            _show = true;
        }

        return _show;
    }

    private void DrawAnnie()
    {
        // The button appears only while the seven point challenge is unfinished, Annie was chosen
        // to show and this point has not been touched; the click sets TouchPointQuad, which hides
        // it.
        if (!Game.GameState.ChallengeSevenPoints)
            if (_showAnnie)
                if (!Game.GameState.TouchPointQuad)
                    if (GUI.Button(_rectAnnie, string.Empty, Annie))
                    {
                        PlayAdelante();

                        // Marked before CheckChallenge so that this touch counts toward the
                        // all-points test.
                        Game.GameState.TouchPointQuad = true;
                        CheckChallenge();
                    }
    }

    private void CheckChallenge()
    {
        // All seven TouchPoint flags must be true; a single false flag leaves the challenge open.
        bool todosLosPuntos = Game.GameState.TouchPointOne && Game.GameState.TouchPointTwo;
        todosLosPuntos &= Game.GameState.TouchPointThree && Game.GameState.TouchPointQuad;
        todosLosPuntos &= Game.GameState.TouchPointFive && Game.GameState.TouchPointSix;
        todosLosPuntos &= Game.GameState.TouchPointSeven;

        if (todosLosPuntos)
        {
            // Setting this flag also stops DrawAnnie from showing the button again.
            Game.GameState.ChallengeSevenPoints = true;
            Game.UpdateStatusChallenge();
            Peticiones.ChallengeCompleted = true;
        }
    }

    // ============== REGION DE SELECCION Y CLOSE ============
    private Rect _rectBotonClose, _rectBotonMenos, _rectBotonMas;
    /// <summary>
    /// Each rect has a Full twin holding its resting value: the container shown on screen, the
    /// interior group holding both screens, and the left and right panels used for page slides.
    /// </summary>
    private Rect _rectContenedor, _rectContenedorFull, _rectContenedorInterior, _rectContenedorInteriorFull,
                _rectContenedorIzquierda, _rectContenedorIzquierdaFull, _rectContenedorDerecha, _rectContenedorDerechaFull;

    //Es el valor en Y para replegar la pantalla
    private int _yAColapsar;

    private GUIStyle Close, Back, BMenos, BMas, General, Games, Score, Lore, Challenge, TituloSeccion;

    /// <summary>
    /// All layout is proportional to the screen. At 1000 by 800 the title is 800 wide and 92 tall,
    /// and the container is 900 by 560 at y 96. The interior group sits at y 4 and is 652 tall, so
    /// it reaches up behind the title, and the side panels sit at x -900 and 900. The Close button
    /// is 540 by 48 at y 696; Menos and Mas are 200 by 68 at y 704.
    /// </summary>
    private void BuildRegionYClose()
    {
        Close = new GUIStyle();
        Texturizar.Do(Close, tClose, tCloseho);

        Back = new GUIStyle();
        Texturizar.Do(Back, tBack, tBackho);

        BMenos = new GUIStyle();
        Texturizar.Do(BMenos, tBMenos, tBMenosho);

        BMas = new GUIStyle();
        Texturizar.Do(BMas, tBMas, tBMasho);

        General = new GUIStyle();
        Texturizar.Do(General, tGeneral, tGeneralho);

        Games = new GUIStyle();
        Texturizar.Do(Games, tGames, tGamesho);

        Score = new GUIStyle();
        Texturizar.Do(Score, tScore, tScoreho);

        Lore = new GUIStyle();
        Texturizar.Do(Lore, tLore, tLoreho);

        Challenge = new GUIStyle();
        Texturizar.Do(Challenge, tChallenge, tChallengeho);

        // titulo1 is the title drawn by DrawRegionYClose; SwapearBooleanos replaces it with
        // newtitulo1 when a screen change takes effect.
        titulo1 = new GUIStyle();
        Texturizar.Do(titulo1, tAchievements, tAchievements);

        // Whichever screen is drawn also resets TituloSeccion to titulo1 every frame.
        TituloSeccion = titulo1;

        //Titulo de Achievements
        float _yTitulo = 0, _anchoTitulo = Screen.width * 0.8f, _largoTitulo = _anchoTitulo * 0.1162f;
        float _anchoInicioContenedor = Screen.width * 0.9f;
        int _anchoTituloFinal = (int)_anchoInicioContenedor;
        // The title's x is worked out against the container width rather than the screen width,
        // because the title is drawn inside the container group.
        int _xTitulo = Centrador.CentrarElemento(_anchoTituloFinal, (int)_anchoTitulo);
        _tituloElemento = new Rect(_xTitulo, (int)_yTitulo, (int)_anchoTitulo, (int)_largoTitulo);


        //Contenedor
        float _yInicioContenedor, _largoInicioContenedor = Screen.height * 0.7f;
        _yInicioContenedor = Screen.height * 0.12f;
        int _xContenedorFinal = Centrador.CentrarElemento(Screen.width, (int)_anchoInicioContenedor);

        _rectContenedor = new Rect(_xContenedorFinal, (int)_yInicioContenedor, (int)_anchoInicioContenedor, (int)_largoInicioContenedor);
        // The Full rect keeps the resting geometry; animations change the plain copy and restore
        // it from the Full one when they finish.
        _rectContenedorFull = new Rect(_xContenedorFinal, (int)_yInicioContenedor, (int)_anchoInicioContenedor, (int)_largoInicioContenedor);

        //Contenedor Interior
        _rectContenedorInterior = new Rect(0, (int)_yInicioContenedor - (int)_largoTitulo, (int)_anchoInicioContenedor, (int)_largoInicioContenedor + (int)_largoTitulo);
        _rectContenedorInteriorFull = new Rect(0, (int)_yInicioContenedor - (int)_largoTitulo, (int)_anchoInicioContenedor, (int)_largoInicioContenedor + (int)_largoTitulo);


        //Pantallas
        _rectContenedorIzquierda = new Rect(0 - (int)_anchoInicioContenedor, (int)_yInicioContenedor - (int)_largoTitulo, (int)_anchoInicioContenedor, (int)_largoInicioContenedor);
        // The left and right panels sit one container width to each side of the interior, outside
        // the container group's area until a page slide moves them in.
        _rectContenedorIzquierdaFull = new Rect(0 - (int)_anchoInicioContenedor, (int)_yInicioContenedor - (int)_largoTitulo, (int)_anchoInicioContenedor, (int)_largoInicioContenedor);

        _rectContenedorDerecha = new Rect(0 + (int)_anchoInicioContenedor, (int)_yInicioContenedor - (int)_largoTitulo, (int)_anchoInicioContenedor, (int)_largoInicioContenedor);
        _rectContenedorDerechaFull = new Rect(0 + (int)_anchoInicioContenedor, (int)_yInicioContenedor - (int)_largoTitulo, (int)_anchoInicioContenedor, (int)_largoInicioContenedor);

        //BOTON CLOSE
        float _yInicioBoton = _largoInicioContenedor + (int)_yInicioContenedor + Screen.height * 0.05f, _anchoBoton = Screen.width * 0.54f, _largoBoton = Screen.height * 0.06f;

        int _xBoton = Centrador.CentrarElemento(Screen.width, (int)_anchoBoton);

        _rectBotonClose = new Rect(_xBoton, (int)_yInicioBoton, (int)_anchoBoton, (int)_largoBoton);

        //Boton Menos y Mas
        float _Ancho2 = Screen.width * 0.2f, _largo2 = _Ancho2 * 0.3417f;

        // Menos sits 2 percent of the screen width from the left edge; Mas starts 1 percent of the
        // screen width past the right edge of the Close button.
        float _inicioY2 = (int)_yInicioBoton + (int)(Screen.height * 0.01f),
            _anchoInicio2 = Screen.width * 0.02f, _anchoInicio3 = _anchoBoton + _xBoton + (int)(Screen.width * 0.01f);

        _rectBotonMenos = new Rect((int)_anchoInicio2, (int)_inicioY2, (int)_Ancho2, (int)_largo2);
        _rectBotonMas = new Rect((int)_anchoInicio3, (int)_inicioY2, (int)_Ancho2, (int)_largo2);

        // Any category that is opened starts on its first page.
        _paginaLogro = 0;
    }

    /// <summary>
    /// Two nested groups: the title's coordinates are relative to _rectContenedor, and those of the
    /// first and second screens are relative to _rectContenedorInterior. Moving or shrinking these
    /// rects during an animation therefore moves and clips everything inside them. The side panels
    /// are drawn after the inner group closes, in container coordinates.
    /// </summary>
    private void DrawRegionYClose()
    {
        GUI.BeginGroup(_rectContenedor);
        GUI.Label(_tituloElemento, string.Empty, TituloSeccion);

        GUI.BeginGroup(_rectContenedorInterior);

        //BLOQUE PARA DIBUJAR LAS COSAS CON EL FONDO Y LOS OBJETOS HIJOS
        DrawFirstScreen();
        DrawSecondScreen();

        GUI.EndGroup();

        if (_solicitudDerecha)
            DrawThirdScreen();

        if (_solicitudIzquierda)
            DrawFourScreen();

        GUI.EndGroup();

        // On the category screen this button leaves the menu; on the list screen the same rect
        // shows Back and returns to the categories.
        if (_drawFirstScreen)
        {
            if (GUI.Button(_rectBotonClose, string.Empty, Close))
            {
                PlayAtras();

                Peticiones.ScenaObjetivo = "Inicio";
                Application.LoadLevel("Loading");
            }
        }
        else if (GUI.Button(_rectBotonClose, string.Empty, Back))
        {
            PlayAtras();

            //Volver a dibujar la primera pantalla
            newtitulo1 = TituloAchievements;
            _drawFirstScreenNew = true;
            _drawSecondScreenNew = false;

            _cargarListadoPlates = true;

            PreEjecutarReplegado(_yAColapsar);
        }

        // The page buttons are drawn only on the list screen.
        if (_drawSecondScreen)
        {
            if (GUI.Button(_rectBotonMenos, string.Empty, BMenos))
            {
                PlayAdelante();
                BotonIzquierdo();
            }

            if (GUI.Button(_rectBotonMas, string.Empty, BMas))
            {
                PlayAdelante();
                BotonDerecho();
            }
        }
    }

    // =========== PRIMERA PANTALLA ==========
    private void BuildFirstScreen()
    {
        // Rows are 66 percent of the screen width wide and 6 percent of the height tall, with a
        // gap of 1.5 percent of the height. On an 800 pixel tall screen the rows are 48 tall,
        // repeat every 60 pixels, and sit at y 16, 76, 136, 196 and 256 inside the interior group.
        float _anchoElemento1 = Screen.width * 0.66f, _largoElemento1 = Screen.height * 0.06f;

        int _xElemento1 = Centrador.CentrarElemento((int)_rectContenedorInterior.width, (int)_anchoElemento1),
            _espacioElementos = (int)_largoElemento1 + (int)(Screen.height * 0.015f),
            _yInicialElemento1 = (int)(Screen.height * 0.02f),
            _middle = (int)(_rectContenedor.y + _tituloElemento.height);

        // For each row _elementosMiddle stores a y target for the fold animation: with the
        // container at 96 and a 92 pixel title, row 0 gives 188 and row 2 gives 308.
        _elementos = new Rect[5];
        _elementosMiddle = new int[5];

        for (int x = 0; x < 5; x++)
        {
            _elementos[x] = new Rect(_xElemento1, _yInicialElemento1 + (_espacioElementos * x), (int)_anchoElemento1, (int)_largoElemento1);
            _elementosMiddle[x] = _middle + (_espacioElementos * x);
        }
    }

    private void DrawFirstScreen()
    {
        // Only on the category screen; otherwise the buttons are neither drawn nor clickable.
        if (_drawFirstScreen)
        {
            TituloSeccion = titulo1;

            // Each of the five buttons takes the same steps: reset to page 0, select the category
            // list, build its plates, stage the list screen and its title, remember its row for
            // Back, and fold toward that row. The flags and the title only take effect in
            // SwapearBooleanos, so the category screen stays drawn while the panel folds.
            if (GUI.Button(_elementos[0], string.Empty, General))
            {
                PlayAdelante();

                _paginaLogro = 0;
                _listadoADibujar = Game.Logros.General;
                // BuildListadoPlates returns without building unless this flag is true.
                _cargarListadoPlates = true;
                BuildListadoPlates();

                _drawFirstScreenNew = false;
                _drawSecondScreenNew = true;

                _yAColapsar = _elementosMiddle[0];
                newtitulo1 = TituloGeneral;
                PreEjecutarReplegado(_elementosMiddle[0]);
            }


            if (GUI.Button(_elementos[1], string.Empty, Games))
            {
                PlayAdelante();

                _paginaLogro = 0;
                _listadoADibujar = Game.Logros.Games;
                _cargarListadoPlates = true;
                BuildListadoPlates();

                _drawFirstScreenNew = false;
                _drawSecondScreenNew = true;

                _yAColapsar = _elementosMiddle[1];
                newtitulo1 = TituloGames;
                PreEjecutarReplegado(_elementosMiddle[1]);
            }


            if (GUI.Button(_elementos[2], string.Empty, Score))
            {
                PlayAdelante();

                _paginaLogro = 0;
                _listadoADibujar = Game.Logros.Score;
                _cargarListadoPlates = true;
                BuildListadoPlates();

                _drawFirstScreenNew = false;
                _drawSecondScreenNew = true;

                _yAColapsar = _elementosMiddle[2];
                newtitulo1 = TituloScore;
                PreEjecutarReplegado(_elementosMiddle[2]);
            }


            if (GUI.Button(_elementos[3], string.Empty, Lore))
            {
                PlayAdelante();

                _paginaLogro = 0;
                _listadoADibujar = Game.Logros.Lore;
                _cargarListadoPlates = true;
                BuildListadoPlates();

                _drawFirstScreenNew = false;
                _drawSecondScreenNew = true;

                _yAColapsar = _elementosMiddle[3];
                newtitulo1 = TituloLore;
                PreEjecutarReplegado(_elementosMiddle[3]);
            }


            if (GUI.Button(_elementos[4], string.Empty, Challenge))
            {
                PlayAdelante();

                _paginaLogro = 0;
                _listadoADibujar = Game.Logros.Challenge;
                _cargarListadoPlates = true;
                BuildListadoPlates();

                _drawFirstScreenNew = false;
                _drawSecondScreenNew = true;

                _yAColapsar = _elementosMiddle[4];
                newtitulo1 = TituloChallenge;
                PreEjecutarReplegado(_elementosMiddle[4]);
            }
        }
    }

    /// <summary>
    /// Groups the category's achievements three to a page. Every page but the last is a TresPlates,
    /// and the last holds 3, 1 or 2 achievements according to RemPaginasListado. With
    /// NumPaginasListado 2 and RemPaginasListado 1, _totalPaginas is 3: pages 0 and 1 take
    /// Logros[0] to Logros[5], and page 2 takes Logros[6].
    /// </summary>
    private void BuildListadoPlates()
    {
        // Runs once per request; the flag is cleared first so that repeated calls do not rebuild
        // the array.
        if (_cargarListadoPlates)
        {
            _cargarListadoPlates = false;

            //Creando las plates.
            float _anchoPlate, _largoPlate;
            // The plate height comes from 80 percent of the screen width times 0.1262, which is
            // 100 pixels at width 1000; the width passed to the plates is the container's full
            // width.
            _anchoPlate = Screen.width * 0.8f;
            _largoPlate = _anchoPlate * 0.1262f;

            int _ancho = (int)_rectContenedorFull.width, _alto = (int)_largoPlate;

            // _restoPaginas is the count past the last full page; a nonzero value adds one more
            // page after the full ones.
            int _restoPaginas = _listadoADibujar.RemPaginasListado;

            //Dependiendo de si tiene residuo el listado lo arma de una u otra forma
            if (_restoPaginas == 0)
                _totalPaginas = _listadoADibujar.NumPaginasListado;
            else
                _totalPaginas = _listadoADibujar.NumPaginasListado + 1;

            _logros = new APlate[_totalPaginas];

            //Esto es en caso de que no haya logros ganados o no se sepa cuantos hay ganados
            if (_totalPaginas == 0)
            {
                // A category with no achievements shows one empty page.
                _totalPaginas = 1;
                _logros = new APlate[_totalPaginas];
                // The remainder picks the plate type for this single page: none, or one or two
                // achievements from the start of the list.
                switch (_restoPaginas)
                {
                    case 0:
                        _logros[0] = new UnPlate();
                        break;

                    case 1:
                        _logros[0] = new UnPlate(_alto, _ancho,
                                        _listadoADibujar.Logros[0], LetraGrande, LetraPequena);
                        break;

                    case 2:
                        _logros[0] = new DosPlates(_alto, _ancho,
                                        _listadoADibujar.Logros[0], _listadoADibujar.Logros[1], LetraGrande, LetraPequena);
                        break;
                }
            }
            //Aqui se supone que hay mas de una página para mostrar
            else
            {
                int _indiceTop = 0, _indiceMid = 0, _indiceBot = 0;

                // The loop stops before the last page so that page can be built from the remainder
                // below; page i takes indices 3i, 3i+1 and 3i+2.
                for (int i = 0; i < _totalPaginas - 1; i++)
                {
                    _indiceTop = 3 * i;
                    _indiceMid = _indiceTop + 1;
                    _indiceBot = _indiceMid + 1;

                    _logros[i] = new TresPlates(_alto, _ancho,
                                                _listadoADibujar.Logros[_indiceTop], _listadoADibujar.Logros[_indiceMid], _listadoADibujar.Logros[_indiceBot],
                                                LetraGrande, LetraPequena);
                }

                // The last page starts at three times its index; for _totalPaginas 3 that is
                // Logros[6].
                _indiceTop = 3 * (_totalPaginas - 1);
                _indiceMid = _indiceTop + 1;
                _indiceBot = _indiceMid + 1;

                switch (_restoPaginas)
                {
                    // A remainder of 0 means the last page is full as well.
                    case 0:
                        _logros[_totalPaginas - 1] = new TresPlates(_alto, _ancho,
                                        _listadoADibujar.Logros[_indiceTop], _listadoADibujar.Logros[_indiceMid], _listadoADibujar.Logros[_indiceBot],
                                        LetraGrande, LetraPequena);
                        break;

                    case 1:
                        _logros[_totalPaginas - 1] = new UnPlate(_alto, _ancho,
                                        _listadoADibujar.Logros[_indiceTop], LetraGrande, LetraPequena);
                        break;

                    case 2:
                        _logros[_totalPaginas - 1] = new DosPlates(_alto, _ancho,
                _listadoADibujar.Logros[_indiceTop], _listadoADibujar.Logros[_indiceMid], LetraGrande, LetraPequena);
                        break;
                }
            }

            // The page shown is whatever _paginaLogro holds; the category buttons set it to 0
            // before calling.
            plates = _logros[_paginaLogro];
        }
    }

    // ========= SEGUNDA PANTALLA ==============
    private void BuildSecondScreen()
    {
        // Builds the title styles for the category screen and for each list; DrawFirstScreen and
        // the Back button hand them to newtitulo1.
        TituloAchievements = new GUIStyle();
        Texturizar.Do(TituloAchievements, tAchievements);

        TituloGeneral = new GUIStyle();
        Texturizar.Do(TituloGeneral, ttGeneral);

        TituloGames = new GUIStyle();
        Texturizar.Do(TituloGames, ttGames);

        TituloScore = new GUIStyle();
        Texturizar.Do(TituloScore, ttScore);

        TituloLore = new GUIStyle();
        Texturizar.Do(TituloLore, ttLore);

        TituloChallenge = new GUIStyle();
        Texturizar.Do(TituloChallenge, ttChallenge);

    }

    private void DrawSecondScreen()
    {
        // plates is set by BuildListadoPlates, and _drawSecondScreen becomes true only through
        // SwapearBooleanos after a category click, so this draws a list that has already been
        // built.
        if (_drawSecondScreen)
        {
            TituloSeccion = titulo1;
            plates.DrawPlates();
        }
    }

    private void SwapPlates()
    {
        // Makes current the page staged by BotonIzquierdo or BotonDerecho; it runs at the end of a
        // slide, or at once when animation is off.
        plates = platesNew;
        _paginaLogro = _paginaLogroNew;
    }

    private void DrawThirdScreen()
    {
        // Drawn in _rectContenedorDerecha, which starts one container width to the right and is
        // slid in by EjecutarEntradaIzquierda.
        if (_drawThirdScreen)
        {
            GUI.BeginGroup(_rectContenedorDerecha);

            platesDerecha.DrawPlates();

            GUI.EndGroup();
        }
    }

    private void DrawFourScreen()
    {
        if (_drawFourScreen)
        {
            GUI.BeginGroup(_rectContenedorIzquierda);

            platesIzquierda.DrawPlates();

            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Moves to the next page, wrapping from the last page to page 0: with 3 pages, page 1 goes to
    /// 2 and page 2 goes to 0. The incoming page is drawn in the right panel while both panels
    /// slide left, and becomes plates in SwapPlates.
    /// </summary>
    private void BotonIzquierdo()
    {
        if (_paginaLogro != _totalPaginas - 1)
        {
            _paginaLogroNew = _paginaLogro + 1;
            platesNew = _logros[_paginaLogroNew];

            //Proceso para el plate derecho
            platesDerecha = _logros[_paginaLogroNew];

            _solicitudDerecha = true;
            _drawThirdScreen = true;

            //Acá llama la animación
            PreEjecutarEntradaIzquierda();
        }
        else
        {
            _paginaLogroNew = 0;
            platesNew = _logros[_paginaLogroNew];

            //Proceso para el plate derecho
            platesDerecha = _logros[_paginaLogroNew];

            _solicitudDerecha = true;
            _drawThirdScreen = true;

            //Acá llama la animación
            PreEjecutarEntradaIzquierda();
        }
    }

    private void BotonDerecho()
    {
        // Goes back one page, wrapping from page 0 to the last: with 3 pages, page 0 goes to 2.
        // The incoming page comes from the left panel as it slides right.
        if (_paginaLogro != 0)
        {
            _paginaLogroNew = _paginaLogro - 1;
            platesIzquierda = _logros[_paginaLogroNew];

            platesNew = _logros[_paginaLogroNew];

            _solicitudIzquierda = true;
            _drawFourScreen = true;

            //Acá llama la animación
            PreEjecutarEntradaDerecha();
        }
        else
        {
            _paginaLogroNew = _totalPaginas - 1;
            platesNew = _logros[_paginaLogroNew];

            platesIzquierda = _logros[_paginaLogroNew];

            _solicitudIzquierda = true;
            _drawFourScreen = true;

            //Acá llama la animación
            PreEjecutarEntradaDerecha();
        }
    }

    // ===== PROCEDIMIENTOS PARA ANIMACION =========
    private void SwapearBooleanos()
    {
        // Applies the staged screen flags and title together; a null newtitulo1 keeps the current
        // title. After a list opens, the staged flags already match the current ones, so the calls
        // made at the end of a page slide leave the screen unchanged.
        _drawFirstScreen = _drawFirstScreenNew;
        _drawSecondScreen = _drawSecondScreenNew;

        if (newtitulo1 != null)
            titulo1 = newtitulo1;
    }

    // === SOBRE EL DESPLEGADO ==
    private void PreEjecutarDesplegado()
    {
        //Si desplegar es nivel uno
        //Desplegado por contracción de eje Y
        if (animacion == 0)
        {
            //Booleanos que se verifican en la función de repetición
            _finArriba = false;
            _finAbajo = false;

            // Calls EjecutarDesplegado at once and then every 0.01 seconds until it cancels
            // itself.
            InvokeRepeating("EjecutarDesplegado", 0.0f, 0.01f);
        }
        else
        {
            // With animation off, the container jumps straight to its full size.
            _rectContenedor = _rectContenedorFull;
        }

    }

    /// <summary>
    /// Each call moves the top up 5 and grows the height by 5, clamping each at its full value; the
    /// repeat is cancelled only once both have been clamped. Going from y 188 and height 0 back to
    /// y 96 and height 560, y is clamped on call 19. The height is only flagged done once it would
    /// pass 560, which is call 113.
    /// </summary>
    private void EjecutarDesplegado()
    {

        //led ejecutor de desplegado
        _rectContenedor.y = _rectContenedor.y - 5;
        _rectContenedor.height = _rectContenedor.height + 5;

        if (_rectContenedor.y < _rectContenedorFull.y)
        {
            _rectContenedor.y = _rectContenedorFull.y;
            _finArriba = true;
        }

        if (_rectContenedor.height > _rectContenedorFull.height)
        {
            _rectContenedor.height = _rectContenedorFull.height;
            _finAbajo = true;
        }

        if (_finAbajo && _finArriba)
            CancelInvoke("EjecutarDesplegado");
    }

    // === SOBRE EL REPLEGADO ==
    private void PreEjecutarReplegado(int yColapso)
    {
        //Si desplegar es nivel uno
        //Desplegado por contracción de eje Y
        if (animacion == 0)
        {
            //Constante a la cual se le va a sumar el valor de la nueva pantalla a desplegar
            _yColapso = yColapso;

            //Booleanos que se verifican en la función de repetición
            _finArriba = false;
            _finAbajo = false;

            // EjecutarReplegado repeats until the panel has folded to _yColapso, then swaps the
            // screens and unfolds again.
            InvokeRepeating("EjecutarReplegado", 0.0f, 0.01f);
        }
        else
        {
            // With animation off, the swap and the unfold happen in the same call, so the new
            // screen appears at once at full size.
            _rectContenedor = _rectContenedorFull;

            SwapearBooleanos();

            PreEjecutarDesplegado();
        }
    }

    /// <summary>
    /// Moves the top down 5 and shrinks the height by 5 per call, clamping y at _yColapso and the
    /// height at 0. Going from y 96 and height 560 toward 188, y is clamped on call 19 and the
    /// height on call 113. Only then are the screens swapped, the repeat cancelled and the unfold
    /// started, so the swap happens while the panel has no height.
    /// </summary>
    void EjecutarReplegado()
    {
        _rectContenedor.y = _rectContenedor.y + 5;
        _rectContenedor.height = _rectContenedor.height - 5;

        if (_rectContenedor.y > _yColapso)
        {
            _rectContenedor.y = _yColapso;
            _finArriba = true;
        }

        if (_rectContenedor.height < 0)
        {
            _rectContenedor.height = 0;
            _finAbajo = true;
        }

        if (_finAbajo && _finArriba)
        {
            // Swapping before unfolding makes the panel open on the new screen and title.
            SwapearBooleanos();

            CancelInvoke("EjecutarReplegado");

            PreEjecutarDesplegado();
        }
    }

    //=== ENTRADA IZQUIERDA ===
    private void PreEjecutarEntradaIzquierda()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarEntradaIzquierda", 0.0f, 0.01f);
        }
        else
        {
            _rectContenedorDerecha = _rectContenedorDerechaFull;

            SwapearBooleanos();
            SwapPlates();
        }
    }

    /// <summary>
    /// Slides the list and the right panel left 5 pixels per call. Once the right panel passes the
    /// interior's resting x, both rects go back to rest and the staged page becomes current, so the
    /// list reappears in place showing the new page. With a 900 wide container, the right panel
    /// starts at 900 and passes 0 on call 181.
    /// </summary>
    private void EjecutarEntradaIzquierda()
    {
        _rectContenedorInterior.x = _rectContenedorInterior.x - 5;
        _rectContenedorDerecha.x = _rectContenedorDerecha.x - 5;

        if (_rectContenedorDerecha.x < _rectContenedorInteriorFull.x)
        {
            _rectContenedorInterior = _rectContenedorInteriorFull;
            _rectContenedorDerecha = _rectContenedorDerechaFull;

            SwapearBooleanos();
            SwapPlates();

            CancelInvoke("EjecutarEntradaIzquierda");
        }

    }

    //=== ENTRADA DERECHA ===
    private void PreEjecutarEntradaDerecha()
    {
        if (animacion == 0)
        {
            InvokeRepeating("EjecutarEntradaDerecha", 0.0f, 0.01f);
        }
        else
        {
            _rectContenedorIzquierda = _rectContenedorIzquierdaFull;

            SwapearBooleanos();
            SwapPlates();
        }
    }

    /// <summary>
    /// Mirror of EjecutarEntradaIzquierda: the left panel starts at -900 and passes 0 on call 181.
    /// </summary>
    private void EjecutarEntradaDerecha()
    {
        _rectContenedorInterior.x = _rectContenedorInterior.x + 5;
        _rectContenedorIzquierda.x = _rectContenedorIzquierda.x + 5;

        if (_rectContenedorIzquierda.x > _rectContenedorInteriorFull.x)
        {
            _rectContenedorInterior = _rectContenedorInteriorFull;
            _rectContenedorIzquierda = _rectContenedorIzquierdaFull;

            SwapearBooleanos();
            SwapPlates();

            CancelInvoke("EjecutarEntradaDerecha");
        }

    }

    // ============== BLOQUE DE VARIABLES PARA ANIMACION ==============

    private bool _drawFirstScreen, _drawFirstScreenNew, _drawSecondScreen, _drawSecondScreenNew,
            _finArriba, _finAbajo, moviendoAyuda, _drawThirdScreen, _drawFourScreen, _drawFourScreenNew;

    /// <summary>
    /// Set by the page buttons so that DrawRegionYClose draws the side panels; _drawThirdScreen and
    /// _drawFourScreen are checked inside those draws.
    /// </summary>
    private bool _solicitudDerecha, _solicitudIzquierda;

    private Rect[] _elementos;

    //Esta variable es la que se usa para
    //proseguir con el desplegado y el colapso de las pantallas
    private int[] _elementosMiddle;

    /// <summary>
    /// Target top y for the fold, copied from the row that was clicked.
    /// </summary>
    private int _yColapso;

    private Rect _tituloElemento;

    private GUIStyle titulo1, newtitulo1;

    // ======= BLOQUE DE VARIABLES PARA SEGUNDA PANTALLA ==========

    private Syvevo.CategoriaLogros _listadoADibujar;

    /// <summary>
    /// Request flag for BuildListadoPlates, cleared once the list is built.
    /// </summary>
    private bool _cargarListadoPlates;

    /// <summary>
    /// One plate object per page of the current category, built by BuildListadoPlates.
    /// </summary>
    private APlate[] _logros;

    /// <summary>
    /// plates is the page drawn on the list screen, and platesNew waits to replace it in
    /// SwapPlates. platesDerecha and platesIzquierda are drawn in the side panels during a slide.
    /// </summary>
    private APlate plates, platesNew, platesDerecha, platesIzquierda;

    private GUIStyle TituloAchievements, TituloGeneral, TituloGames, TituloScore, TituloLore, TituloChallenge;

    /// <summary>
    /// _paginaLogro is the page shown, from 0 to _totalPaginas - 1. _paginaLogroNew is the page
    /// being brought in until SwapPlates runs.
    /// </summary>
    private int _totalPaginas, _paginaLogroNew, _paginaLogro;
}
