using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Syvevo;

// Clase Game para ser usada por todas las escenas del juego
public static class Game {
	
	private static int _numeroReinicios = -1; //Cuando se accede por primera vez siempre se llama a ReiniciarJugadas()
	//Con -1 el contador queda en 0 tras la primera suma.
	
	private static FileInfo _ficheroChampionsOld;
	private static FileInfo _ficheroChampions;
	
	private static FileInfo _ficheroAchivementsOld;
	private static FileInfo _ficheroAchivements;
	private static FileInfo _ficheroLogrosUsuario;
	
	private static GameState _gameState;
	private static ListaChampions _listadoChampions;
    private static Logroneitor _logros;
	
	public static ListaChampions ListaChampions{
		
		get { return _listadoChampions;}
			
	}
	
	public static GameState GameState {
		
		get { return _gameState;}
		
	}
    public static Logroneitor Logros
    {
        get { return _logros; }
        set { _logros = value; }
    }
	
	
	/// <summary>
	/// Replaces the list with the bundled one and saves it. A missing resource leaves ListChampions
	/// null and the save call throws.
	/// </summary>
	private static void Parcheando(){
		
		Actualizacion update = new Actualizacion();
		
		update.BajarListaChampions();
		
		_listadoChampions = update.ListChampions;
		_listadoChampions.GuardarFicheroCifrado(_ficheroChampions);
		
		
	}
    /// <summary>
    /// Deletes every file and subdirectory under persistentDataPath, including championsNew.sstf,
    /// blahNew.sstf and user.sstf.
    /// </summary>
    private static void PurgarApp()
    {
        DirectoryInfo directorio = new DirectoryInfo(Application.persistentDataPath);
        DirectoryInfo[] subdirectorios = directorio.GetDirectories();
        foreach (DirectoryInfo di in subdirectorios)
            di.Delete(true);
        FileInfo[] ficheros = directorio.GetFiles();
        foreach (FileInfo fi in ficheros)
            fi.Delete();
    }
    //@CAMBIO: Función que te deja cargar los diferentes listados del juego, para poder trabajar con ellos
    
	public static void CargarApp()
	{
		
        // Runs once per process: later calls find _ficheroChampions set and do nothing.
        if (_ficheroChampions == null)
        {
			
			_ficheroChampionsOld = new FileInfo(Application.persistentDataPath + "/champions.sstf");
			_ficheroChampions = new FileInfo(Application.persistentDataPath + "/championsNew.sstf");
			
			_ficheroAchivementsOld = new FileInfo(Application.persistentDataPath + "/blah.sstf");
			_ficheroAchivements = new FileInfo(Application.persistentDataPath + "/blahNew.sstf");
            _ficheroLogrosUsuario = new FileInfo(Application.persistentDataPath + "/user.sstf");

            // Set when old-version data was wiped. It later marks BetaPlayed on the new
            // achievements.
            bool purgar = false;
			
            // Either old-format file triggers a full wipe. If both exist, the wipe runs twice,
            // which only repeats the deletion.
            if (_ficheroAchivementsOld.Exists)
            {
                purgar = true;
                _ficheroAchivementsOld.Delete();
                PurgarApp();
            }
			
			if(_ficheroChampionsOld.Exists)
				{
                // aqui es donde salta si has usado alguna versión antigua del juego. Para no tener problemas lo mejor es borrar los archivos sstf del disco duro.
                purgar = true;
                _ficheroChampionsOld.Delete();
                PurgarApp();
				}
			
			
			
			if (_ficheroAchivements.Exists) {
			
				_gameState = new GameState(1);		
				_gameState.CargarFicheroCifrado(_ficheroAchivements);
				}
			else {
				_gameState = new GameState(1);
                // Only on a first run: screens under 480 px tall get Calidad 0 and others get 1.
                // BarraCarga loads its textures from that folder.
                if (Screen.height < 480)
                {
                    PlayerPrefs.SetInt("Calidad", 0);
                    PlayerPrefs.Save();
                }
                else
                {
                    PlayerPrefs.SetInt("Calidad", 1);
                    PlayerPrefs.Save();
                }


				}
           
			// Also used after the branches below to compare against the bundled list.
			Actualizacion update = new Actualizacion();
            if (_ficheroChampions.Exists)
            {
                _listadoChampions = new ListaChampions();
                _listadoChampions.CargarFicheroCifrado(_ficheroChampions);
                // An unreadable list file resets progress to the initial 40 portraits and
                // overwrites both saved files.
                if (!_listadoChampions.ReadOk)
                {
                    update.BajarListaChampions();
                    _listadoChampions = update.ListChampions;

                    _gameState.NumUnlockedPortrait = 40;
                    _gameState.UnlockedPortrait = _listadoChampions.FillCuarentaPortraits();
                    _gameState.AvailablePortrait = _listadoChampions.FillAvailablePortraits(_gameState.UnlockedPortrait);
                    _gameState.Unlocked = _gameState.UnlockedPortrait;
                    _gameState.NumUnlocked = 40;


                    _gameState.GuardarFicheroCifrado(_ficheroAchivements);
                    _listadoChampions.GuardarFicheroCifrado(_ficheroChampions);
                }
            }
            else
            {
                _listadoChampions = new ListaChampions();

                Actualizacion update2 = new Actualizacion();

                update2.BajarListaChampions();

                _listadoChampions = update2.ListChampions;
                _listadoChampions.NumChampions = update2.NumChampions;

                _gameState.NumUnlockedPortrait = 40;
                _gameState.UnlockedPortrait = _listadoChampions.FillCuarentaPortraits();
                _gameState.AvailablePortrait = _listadoChampions.FillAvailablePortraits(_gameState.UnlockedPortrait);
                _gameState.Unlocked = _gameState.UnlockedPortrait;
                _gameState.NumUnlocked = 40;
                _gameState.GuardarFicheroCifrado(_ficheroAchivements);

                _listadoChampions.GuardarFicheroCifrado(_ficheroChampions);

            }

            // On each launch the bundled list is reloaded. If it holds more champions than the
            // saved one, it replaces it, and availability is recomputed from the unlocked lists
            // already held.
            update.BajarListaChampions();

            if (update.NumChampions > _listadoChampions.NumChampions)
            {
                _listadoChampions = update.ListChampions;
                _listadoChampions.GuardarFicheroCifrado(_ficheroChampions);
                _gameState.AvailablePortrait = _listadoChampions.FillAvailablePortraits(_gameState.UnlockedPortrait);
                _gameState.AvailableLoading = _listadoChampions.AvailableForClasicMode(_gameState.UnlockedPortrait, _gameState.Unlocked);
                _gameState.GuardarFicheroCifrado(_ficheroAchivements);
            }
            // With no user file, achievements start from the bundled "logros" asset and are saved
            // once built.
            if (!_ficheroLogrosUsuario.Exists)
            {
                _logros = new Logroneitor();
                TextAsset t = (TextAsset)Resources.Load("logros");
                _logros.CargarByteCifrado(t.bytes);

                // Needs _logros loaded above. UpdateStatusChallenge also saves, and the save below
                // writes the file again.
                if (purgar)
                {
                    _gameState.BetaPlayed = true;
                    UpdateStatusChallenge();
                }

                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }
            else
            {

                _logros = new Logroneitor();
                _logros.CargarFicheroCifrado(_ficheroLogrosUsuario);

            }
        }
	}
	
	/// <summary>
	/// Requires CargarApp first, since before it the file field is null.
	/// </summary>
	public static void SalvarAchivements()
        {
            if (_ficheroAchivements.Exists)
            {
                _ficheroAchivements.Delete();
                _gameState.GuardarFicheroCifrado(_ficheroAchivements);
            }
            else
            {
                _gameState.GuardarFicheroCifrado(_ficheroAchivements);
            }
        }
        /// <summary>
        /// The result is published in Peticiones.AchievementCompleted before the achievements are
        /// saved.
        /// </summary>
        public static void ComprobarYGuardarLogros()
        {
            Peticiones.AchievementCompleted = _logros.CheckLogros(_gameState);

            
            if (_ficheroLogrosUsuario.Exists)
            {
                _ficheroLogrosUsuario.Delete();
                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }
            else
            {
                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }
        }
        public static void UpdateStatusChallenge()
        {
            _logros.UpdateChallenge(_gameState);

          if (_ficheroLogrosUsuario.Exists)
            {
                _ficheroLogrosUsuario.Delete();
                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }
            else
            {
                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }

        }
        public static void MarcarRecompensaUnica(Logro logro)
        {
            _logros.MarcarRecompensaUnica(logro);

            if (_ficheroLogrosUsuario.Exists)
            {
                _ficheroLogrosUsuario.Delete();
                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }
            else
            {
                _logros.GuardarFicheroCifrado(_ficheroLogrosUsuario);
            }
        }
    #region JUGADAS
    static bool reinterpretarDatos;

	//Para evitar duplicidades del personaje elegido
	static int[] jugadas;
    /// <summary>
    /// Holds the last 25 picks across up to five ReiniciarJugadas calls. A value of -1 marks an
    /// empty slot.
    /// </summary>
    static int[] jugadasExtendido;
	
	//Creamos una clase Random
	static System.Random rnd;

	//Para movernos por las tiradas
	public static int tirada;
    public static int tiradaExtendida;

    /// <summary>
    /// Must run before any GiveMe call, because those need rnd and jugadas. The first call takes
    /// _numeroReinicios from -1 to 0.
    /// </summary>
    public static void ReiniciarJugadas()
    {
        jugadas = new int[5];
        for (int i = 0; i < 5; i++)
        {
            jugadas[i] = -1;
        }
        //Reiniciamos algunos contadores y la clase random
        tirada = 0;
        rnd = new System.Random();

        //Comprobamos los reinicios del juego con este contador
        _numeroReinicios++;
     }
    /// <summary>
    /// Clears the long history only when the restart count is a multiple of five (0, 5, 10...), so
    /// it survives four restarts. Call it after ReiniciarJugadas, since before restart 0 the array
    /// is null.
    /// </summary>
    public static void ReiniciarJugadasExtendidas()
    {
        if (_numeroReinicios % 5 == 0)
        {
            jugadasExtendido = new int[25];
            for (int i = 0; i < 25; i++)
            {
                jugadasExtendido[i] = -1;
            }
            tiradaExtendida = 0;
        }
    }
    //Para ver si un integer es igual a los insertados. Match the integer [0-n] passed with the integer in the positions 0-4
    public static bool YaUsado(int puntero)
	{
		bool usado = false;
		for (int i = 0; i < 5; i++)
		{
		  if (jugadas[i] == puntero)
		  {
				usado = true;
				break;
		  }
		}

		return usado;
	}
    public static bool YaUsadoExtendido(int puntero)
    {
        bool usado = false;
        for (int i = 0; i < 25; i++)
        {
            if (jugadasExtendido[i] == puntero)
            {
                usado = true;
                break;
            }
        }

        return usado;
    }

    public static AudioSource PistaContinua{get;set;}
    public static void PlayMusic()
        {
            // GetInt returns 0 for an unset key, so music plays by default. PistaContinua must be
            // assigned beforehand.
            if (PlayerPrefs.GetInt("Musica") == 0)
            {
              Game.PistaContinua.clip = (AudioClip)Resources.Load("Sonidos/SummonersRiftOsTLoop");
              Game.PistaContinua.loop = true;

               Game.PistaContinua.Play();
            }
        }
    //Metodo final que nos devuelve un personaje aleatorio no cogido antes
    public static Champion GiveMeOne()
	{
        // Picks a position in Unlocked, from 0 to NumUnlocked-1, and rerolls while it is in
        // either history. Each call fills one slot, so a sixth call before ReiniciarJugadas, or a
        // 26th before the long reset, throws IndexOutOfRangeException.
        int puntero;
		//Obtenemos el tamaño del array actual

        puntero = rnd.Next(_gameState.NumUnlocked);

		//Comparamos las jugadas con el puntero creado del Random, para ver si el personaje ya se gastó (equivale a spliceArray en Actionscript :()
		while(YaUsado(puntero) | YaUsadoExtendido(puntero))
		{
            puntero = rnd.Next(_gameState.NumUnlocked);
		}

       //Equivale a insertar en un array
        jugadas[tirada] = puntero;
        jugadasExtendido[tiradaExtendida] = puntero;
		
		//Usamos esta variable de estado para el movimiento de la cola
		tirada++;
        tiradaExtendida++;
        //Y al final devolvemos el personaje
        return _listadoChampions.Champions[_gameState.Unlocked[puntero]] as Champion;
	}

    public static Champion GiveMeOnePortrait()
    {

        // Works like GiveMeOne but over UnlockedPortrait. It shares both histories, so positions
        // from the two lists are mixed.
        int puntero;
        //Obtenemos el tamaño del array actual

        puntero = rnd.Next(_gameState.NumUnlockedPortrait);

        //Comparamos las jugadas con el puntero creado del Random, para ver si el personaje ya se gastó (equivale a spliceArray en Actionscript :()
        while (YaUsado(puntero) | YaUsadoExtendido(puntero))
        {
            puntero = rnd.Next(_gameState.NumUnlockedPortrait);
        }

        //Equivale a insertar en un array
        jugadas[tirada] = puntero;
        jugadasExtendido[tiradaExtendida] = puntero;
        
        //Usamos esta variable de estado para el movimiento de la cola
        tirada++;
        tiradaExtendida++;
        //Y al final devolvemos el personaje
        return _listadoChampions.Champions[_gameState.UnlockedPortrait[puntero]] as Champion;
    }
    public static Champion GiveMeOther()
    {
        // Checks only the short history and records nothing. Like GiveMeOnePortrait, it goes
        // through UnlockedPortrait.
        int puntero;
        //Obtenemos el tamaño del array actual

        puntero = rnd.Next(_gameState.NumUnlockedPortrait);

        //Comparamos las jugadas con el puntero creado del Random, para ver si el personaje ya se gastó (equivale a spliceArray en Actionscript :()
        while (YaUsado(puntero))
        {
            puntero = rnd.Next(_gameState.NumUnlockedPortrait);
        }


        return _listadoChampions.Champions[_gameState.UnlockedPortrait[puntero]] as Champion;
    }
    public static void UnlockOnePortrait()
    {
        // The loading list is synced to the new portraits, and both counts are set to their list
        // sizes before saving.
        List<int> desbloqueados = _gameState.UnlockedPortrait;

        List<int> nuevosDesbloqueados = _listadoChampions.OneMorePortrait(desbloqueados, _gameState.AvailablePortrait);

        _gameState.UnlockedPortrait = nuevosDesbloqueados;
        _gameState.NumUnlockedPortrait = nuevosDesbloqueados.Count;
        _gameState.Unlocked = _listadoChampions.SincronizarLista(_gameState.Unlocked, nuevosDesbloqueados);
        _gameState.NumUnlocked = _gameState.Unlocked.Count;
        SalvarAchivements();
    }
    public static void UnlockTwoPortrait()
    {
        List<int> desbloqueados = _gameState.UnlockedPortrait;

        List<int> nuevosDesbloqueados = _listadoChampions.TwoMorePortraits(desbloqueados, _gameState.AvailablePortrait);

        _gameState.UnlockedPortrait = nuevosDesbloqueados;
        _gameState.NumUnlockedPortrait = nuevosDesbloqueados.Count;
        _gameState.Unlocked = _listadoChampions.SincronizarLista(_gameState.Unlocked, nuevosDesbloqueados);
        _gameState.NumUnlocked = _gameState.Unlocked.Count;
        SalvarAchivements();
    }
    public static void UnlockFivePortrait()
    {
        List<int> desbloqueados = _gameState.UnlockedPortrait;

        List<int> nuevosDesbloqueados = _listadoChampions.FiveMorePortraits(desbloqueados, _gameState.AvailablePortrait);

        _gameState.UnlockedPortrait = nuevosDesbloqueados;
        _gameState.NumUnlockedPortrait = nuevosDesbloqueados.Count;
        _gameState.Unlocked = _listadoChampions.SincronizarLista(_gameState.Unlocked, nuevosDesbloqueados);
        _gameState.NumUnlocked = _gameState.Unlocked.Count;
        SalvarAchivements();
    }
    public static void UnlockOne()
    {
        List<int> desbloqueados = _gameState.Unlocked;
        // Available loadings are recomputed from the current portraits and loadings before one is
        // added.
        _gameState.AvailableLoading = _listadoChampions.AvailableForClasicMode(_gameState.UnlockedPortrait, desbloqueados);
        List<int> nuevosDesbloqueados = _listadoChampions.OneMoreLoading(desbloqueados, _gameState.AvailableLoading);

        _gameState.Unlocked = nuevosDesbloqueados;
        _gameState.NumUnlocked = nuevosDesbloqueados.Count;
        SalvarAchivements();
    }
    public static void UnlockFive()
    {
        List<int> desbloqueados = _gameState.Unlocked;
        _gameState.AvailableLoading = _listadoChampions.AvailableForClasicMode(_gameState.UnlockedPortrait, desbloqueados);
        List<int> nuevosDesbloqueados = _listadoChampions.TwoMoreLoading(desbloqueados, _gameState.AvailableLoading);

        _gameState.Unlocked = nuevosDesbloqueados;
        _gameState.NumUnlocked = nuevosDesbloqueados.Count;
        SalvarAchivements();
    }
    public static void UnlockTen()
    {
        List<int> desbloqueados = _gameState.Unlocked;
        _gameState.AvailableLoading = _listadoChampions.AvailableForClasicMode(_gameState.UnlockedPortrait, desbloqueados);
        List<int> nuevosDesbloqueados = _listadoChampions.FiveMoreLoading(desbloqueados, _gameState.AvailableLoading);

        _gameState.Unlocked = nuevosDesbloqueados;
        _gameState.NumUnlocked = nuevosDesbloqueados.Count;
        SalvarAchivements();
    }
    public static int CheckUnlock()
    {
        return GameState.CheckUnlock(_listadoChampions.NumChampions);
    }
    #endregion


}
