/*
 * Keeps the tile system's shared state in one component reached through Instance, such as the
 * central tile, tile count, clicked tile and round flags. Awake resets the tile-tracking fields to
 * null, zero or false.
 */
using UnityEngine;

public class GlobalVarsTileSystem : MonoBehaviour {
	public GameObject CentralTile;
	public int NumberOfTiles;
	public bool CentralTileChanged;
	public bool LoadingTiles;
	public bool Mouse0IsDown;
	public GameObject ClickedTile;

	// Global Vars
	public int Dificultad;
	public int Modo;
	public int Puntuacion;
	public bool DestroyOnClick;
	public bool EndRound;
	public bool HelpUsed;
	public int NumeroAciertos;

	private static GlobalVarsTileSystem instance = null;
	public static GlobalVarsTileSystem Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(GlobalVarsTileSystem)) as GlobalVarsTileSystem;
				if (instance == null) {
					GameObject go = new GameObject ("[GlobalVars]");
					instance = go.AddComponent<GlobalVarsTileSystem> ();
					// Passing the component keeps its whole GameObject alive across scene loads,
					// so a created instance survives level changes.
					DontDestroyOnLoad (instance);
					instance.EnsureGlobalVars ();
				}
			}
			
			return instance;
		}
	}

	void EnsureGlobalVars () {

	}

	void Awake(){
		CentralTile = null;
		NumberOfTiles = 0;
		CentralTileChanged = false;
		LoadingTiles = false;
		Mouse0IsDown = false;
		ClickedTile = null;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
