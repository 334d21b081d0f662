/*
 * Hands this component's inspector-assigned fonts and audio sources to the PortraitMode singleton
 * when it starts. Start first calls PortraitMode.Instance.EnsureMap and then copies each GUIStyle
 * and AudioSource across, so PortraitMode draws and plays with whatever this object was given. Its
 * own Instance getter returns an existing PortraitModeTest or adds one to a new GameObject.
 */
using UnityEngine;

public class PortraitModeTest : MonoBehaviour {

    private static PortraitModeTest instance;

	public GUIStyle LetraPequena;
	public GUIStyle LetraGrande;
	public AudioSource PistaContinua;
	public AudioSource SonidoWelcome;
	public AudioSource SonidoAdelante;
	public AudioSource SonidoAtras;
	public AudioSource SonidoVictory;
	public AudioSource SonidoDefeat;

	private PortraitModeTest () { }

	/// <summary>
	/// Set only when the Instance getter has to create the GameObject; it stays null when an
	/// existing component is found.
	/// </summary>
	public static GameObject thisMapInstance = null;

    public int Dificultad { get; set; }
 
	public static PortraitModeTest Instance
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(PortraitModeTest)) as PortraitModeTest;
				if (instance == null) {
					thisMapInstance = new GameObject ("[Portrait]");
					instance = thisMapInstance.AddComponent<PortraitModeTest> ();
					instance.EnsureMapTest ();
				}
			}

			return instance;
		}
	}

	public void EnsureMapTest () { }

    // Use this for initialization
    void Start () {
        PortraitMode.Instance.EnsureMap();
		PortraitMode.Instance.LetraPequena = LetraPequena;
		PortraitMode.Instance.LetraGrande = LetraGrande;
		PortraitMode.Instance.PistaContinua = PistaContinua;
		PortraitMode.Instance.SonidoWelcome = SonidoWelcome;
		PortraitMode.Instance.SonidoAdelante = SonidoAdelante;
		PortraitMode.Instance.SonidoAtras = SonidoAtras;
		PortraitMode.Instance.SonidoVictory = SonidoVictory;
		PortraitMode.Instance.SonidoDefeat = SonidoDefeat;
	}
	
	// Update is called once per frame
	void Update () {;
	}
}
