/*
 * Configures the TileSystem singleton at start. Start calls EnsureMap, copies its
 * inspector-assigned GUIStyles and audio sources onto TileSystem.Instance, and hooks up touch and
 * keyboard input. Its Instance getter returns the component found in the scene or adds one to a
 * new GameObject.
 */
using UnityEngine;

public class TileSystemTest : MonoBehaviour {

	public GUIStyle LetraPequena;
	public GUIStyle LetraGrande;
	public AudioSource PistaContinua;
	public AudioSource SonidoWelcome;
	public AudioSource SonidoAdelante;
	public AudioSource SonidoAtras;
	public AudioSource SonidoVictory;
	public AudioSource SonidoDefeat;

    private static TileSystemTest instance;

	private TileSystemTest () {
	
	}

	/// <summary>
	/// Assigned only when Instance creates the GameObject.
	/// </summary>
	public static GameObject thisMapInstance = null;
	public static TileSystemTest Instance
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(TileSystemTest)) as TileSystemTest;
				if (instance == null) {
					thisMapInstance = new GameObject ("[Map]");
					instance = thisMapInstance.AddComponent<TileSystemTest> ();
					instance.EnsureMapTest ();
				}
			}
			
			return instance;
		}
	}

	public void EnsureMapTest () {
	
	}

	// Use this for initialization
	void Start () {
		TileSystem.Instance.EnsureMap();
        TileSystem.Instance.LetraPequena = LetraPequena;
		TileSystem.Instance.LetraGrande = LetraGrande;
		TileSystem.Instance.PistaContinua = PistaContinua;
		TileSystem.Instance.SonidoWelcome = SonidoWelcome;
		TileSystem.Instance.SonidoAdelante = SonidoAdelante;
		TileSystem.Instance.SonidoAtras = SonidoAtras;
		TileSystem.Instance.SonidoDefeat = SonidoDefeat;
		TileSystem.Instance.SonidoVictory = SonidoVictory;

		// Uses +=, so each TileSystemTest whose Start runs adds one more BasicTouchAndKeyboard
		// subscription to the TileSystem input delegate.
		TileSystem.Instance.InputDelegate += new InputDelegate(TyleSystemInput.BasicTouchAndKeyboard);
	}
	
	// Update is called once per frame
	void Update () {;
	}
}
