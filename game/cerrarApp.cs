using UnityEngine;
using System;

/// <summary>
/// Raises a close request for three seconds after Android's back key and counts completed requests.
/// </summary>
public class cerrarApp : MonoBehaviour {
	private DateTime _finMarca;
	private bool _openTimeGap;
	private int _numSolicitudes;

	private void OpenTimeGap() {
		// The gap is not reopened while one is open, so holding the key counts as a single
		// request.
		if (_openTimeGap == false) {
			_openTimeGap = true;
			_finMarca = DateTime.Now.AddSeconds (3); // THREE SECONDS TIME GAP
			Peticiones.SolicitudCierre = true;
		}
	}

	private void CloseTimeGap() {
		if (_openTimeGap == true) {
			// The gap closes once _finMarca, three seconds ahead, has passed.
			if (DateTime.Now.Subtract (_finMarca).TotalSeconds > 0) {
				_openTimeGap = false;
				Peticiones.SolicitudCierre = false;
				_numSolicitudes++;
				
				// On the tenth request the challenge is marked once and the flag stops it being
				// awarded again.
				if (_numSolicitudes == 10 && !Game.GameState.ChallengeCloseMe) {
					Game.GameState.ChallengeCloseMe = true;
					Game.UpdateStatusChallenge();
					Peticiones.ChallengeCompleted = true;
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
			OpenTimeGap();
		}

		CloseTimeGap ();
	}
}
