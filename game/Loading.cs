using UnityEngine;

/// <summary>
/// Escena intermedia: las pantallas dejan en Peticiones.ScenaObjetivo la escena que quieren y
/// cargan "Loading", que la carga a su vez.
/// </summary>
public class Loading : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Application.LoadLevel(Peticiones.ScenaObjetivo);
	}
}
