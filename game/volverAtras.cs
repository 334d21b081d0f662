using UnityEngine;
using System;

/// <summary>
/// Raises a back request for a timed window when Escape is held, on any platform.
/// </summary>
public class volverAtras : MonoBehaviour {
	private DateTime _finMarca;
	private bool _openTimeGap;
	
	private void OpenTimeGap() {
		if (_openTimeGap == false) {
			_openTimeGap = true;
			_finMarca = DateTime.Now.AddSeconds (3); // THREE SECONDS TIME GAP
			Peticiones.SolicitudBack = true;
		}
	}
	
	private void CloseTimeGap() {
		if (_openTimeGap == true) {
			// The check measures from the end mark, so the request remains set for about six
			// seconds in total.
			if (DateTime.Now.Subtract (_finMarca).TotalSeconds > 3) {
				_openTimeGap = false;
				Peticiones.SolicitudBack = false;
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {
			OpenTimeGap();
		}

		CloseTimeGap ();
	}
}
