/*
 * Holds shared game state for the champion screens in one component reached through Instance,
 * which returns the component already in the scene or else creates a GameObject to carry it. Awake
 * clears only the tile-tracking fields; the scoring, camera and champion fields keep their
 * inspector or default values.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalVarsChampionSystem : MonoBehaviour {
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

	public bool MoverCamara;
	public bool ZoomCamara;
	public float zHitPoint;
	public float zCameraPoint;
	public float xHitPoint;
	public float xCameraPoint;

	public string NombreChar;

	public List<GameObject> ListadoChamps;

	private static GlobalVarsChampionSystem instance = null;
	/// <summary>
	/// Lazy lookup: the cached reference is used first, then FindObjectOfType, and a new GameObject
	/// is built only when both are null.
	/// </summary>
	public static GlobalVarsChampionSystem Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(GlobalVarsChampionSystem)) as GlobalVarsChampionSystem;
				if (instance == null) {
					GameObject go = new GameObject ("[GlobalVarsChampions]");
					instance = go.AddComponent<GlobalVarsChampionSystem> ();
					instance.EnsureGlobalVarsChampionSystem ();
				}
			}
			
			return instance;
		}
	}

	void EnsureGlobalVarsChampionSystem () {
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake(){
		CentralTile = null;
		NumberOfTiles = 0;
		CentralTileChanged = false;
		LoadingTiles = false;
		Mouse0IsDown = false;
		ClickedTile = null;
	}
}
