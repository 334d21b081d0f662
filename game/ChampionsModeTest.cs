/*
 * Holds fonts and sounds set in the inspector for the champions scene. On Start, it prepares the
 * Champions map, hands these assets to the Champions singleton and subscribes the
 * touch-and-keyboard input handler. Instance returns the scene's existing component or, if there
 * is none, creates a "[Champions]" GameObject that carries a new one.
 */
using UnityEngine;

public class ChampionsModeTest : MonoBehaviour {
    public static GameObject thisChampionsInstance = null;
    private static ChampionsModeTest instance;

    /// <summary>
    /// Checks the cached reference first, then searches the scene, and only then creates a new
    /// component. The result is cached, so later calls skip FindObjectOfType.
    /// </summary>
    public static ChampionsModeTest Instance{
        get {
            if (instance == null) {
                instance = FindObjectOfType (typeof(ChampionsModeTest)) as ChampionsModeTest;

                if (instance == null) {
                    thisChampionsInstance = new GameObject ("[Champions]"); 
                    instance = thisChampionsInstance.AddComponent<ChampionsModeTest> ();
                    instance.EnsureChammpionsTest();
                }
            }
            
            return instance;
        }
    }


    public void EnsureChammpionsTest ()
    {
    }
    
    private ChampionsModeTest() { }

    //FONTS para el juego
    public GUIStyle LetraPequena;
    public GUIStyle LetraGrande;

    
    //sonidos para el juego
    public AudioSource PistaContinua;
    public AudioSource SonidoWelcome;
    public AudioSource SonidoAdelante;
    public AudioSource SonidoAtras;
    public AudioSource SonidoVictory;
    public AudioSource SonidoDefeat;


    void Start () {
        Champions.Instance.EnsureMap();

        //pasar a gamechampions
        Champions.Instance.LetraPequena = LetraPequena;
        Champions.Instance.LetraGrande = LetraGrande;

        //Estos datos son definidos desde los inspector de la escena champions!
        Champions.Instance.PistaContinua = PistaContinua;
        Champions.Instance.SonidoWelcome = SonidoWelcome;
        Champions.Instance.SonidoAdelante = SonidoAdelante;
        Champions.Instance.SonidoAtras = SonidoAtras;
        Champions.Instance.SonidoVictory = SonidoVictory;
        Champions.Instance.SonidoDefeat = SonidoDefeat;

        // Uses += so the handler is added to any delegates already subscribed rather than
        // replacing them.
        Champions.Instance.InputDelegate += new InputChampionsDelegate(ChampionsInput.ChampionsTouchAndKeyboard);
    }
	
	void Update () {
	}
}
