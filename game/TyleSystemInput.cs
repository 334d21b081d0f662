/*
 * Handles touch and mouse input for the tile board. A two-finger pinch zooms the main camera, a
 * click on a tagged tile can destroy it with a sound and a score cut, and a held drag moves the
 * tile named Teemo within a square area. BasicTouchAndKeyboard runs the pinch, press, hold and
 * release checks in that order on each call, keeping pinch distances, field of view and the press
 * point in static fields. Press state and the clicked tile are mirrored into GlobalVarsTileSystem.
 */
using UnityEngine;
using System;

public static class TyleSystemInput
{
    public static Vector3 mouseGetKeyDownPos = Vector3.zero;
    public static Vector3 mouseGetKeyPos = Vector3.zero;
    public static Ray ray;
    public static RaycastHit hit;
    public static bool Mouse0IsDown = false;
    public static GameObject ClickedTile;
    public static Vector3 MouseDistance;
    public static bool LockedOnMe = false;
    public static Vector2[] touchesRefPos;
    public static float FOV = 30.0f;
    public static float lastFOV = 50.0f;
    public static float referenceDistance = 0.0f;
    public static bool calculateRef = false;
    public static int fingerCount = 0;
    public static float lastDistance = Screen.width;
    public static float Angle;
    public static string LabelString;
    public static double MX;
    public static double MY;
    public static AudioSource SonidoAdelante;
    private static AudioClip _sonidoAdelante = null;
    private static int _sonido = 0;
    /// <summary>
    /// Read once on first use of the class, so the main camera and the object named [Map] must
    /// exist by then.
    /// </summary>
    public static Vector3 originalCamPos = Camera.main.transform.position;

    public static GameObject Map = GameObject.Find("[Map]");
    public static bool ShowLabelComerce = false;

    private static void PlayAdelante(TileSystem tilesSystem)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the sound plays unless Sonidos holds
        // another value.
        _sonido = PlayerPrefs.GetInt("Sonidos");
        if (_sonido == 0)
        {
            SonidoAdelante = tilesSystem.SonidoAdelante;
            // Each scene brings a new source, so the clip is set on it the first time it plays.
            if (SonidoAdelante.clip == null)
            {
                _sonidoAdelante = (AudioClip)Resources.Load("Sonidos/Adelante");
                SonidoAdelante.clip = _sonidoAdelante;
                SonidoAdelante.loop = false;
            }
            // Stopping first restarts the clip from its beginning when clicks come faster than it
            // lasts.
            SonidoAdelante.Stop();
            SonidoAdelante.Play();
        }
    }
    /// <summary>
    /// Scales the score kept on the main camera's MarcadorArriba by a factor picked from the
    /// difficulty, truncating: at difficulty 2, 1000 becomes 910 and 55 becomes 50.
    /// </summary>
    private static void ReducirPuntuacion()
    {
        int dificultad = GlobalVarsTileSystem.Instance.Dificultad;
        float coef = 0;
        switch (dificultad)
        {
            case 0:
                coef = 0.96f;
                break;
            case 1:
                coef = 0.94f;
                break;
            case 2:
                coef = 0.91f;
                break;
        }
        MarcadorArriba marcador = Camera.main.gameObject.GetComponent(typeof(MarcadorArriba)) as MarcadorArriba;
        int o_puntuacion = marcador.Puntuacion;
        o_puntuacion = (int)(o_puntuacion * coef);
        marcador.Puntuacion = o_puntuacion;
    }
    public static void BasicTouchAndKeyboard(TileSystem tileSystem, bool wasInputInterceptedByGUI)
    {
        if (LockedOnMe)
        { 
        }
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        fingerCount = 0;
        // Only touches that have not ended or been canceled count as held fingers.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
                fingerCount++;
        }
        if (fingerCount == 2)
            calculateRef = true;
        // Lifting every finger clears the reference, so the next pinch measures a fresh starting
        // distance.
        if (Input.touches.Length == 0)
        {
            calculateRef = false;
            referenceDistance = 0.0f;
        }
        // The reference is taken once, on the first frame with two fingers after a reset, and
        // later frames compare against it.
        if (fingerCount == 2 & calculateRef && referenceDistance == 0)
        {
            touchesRefPos = new Vector2[fingerCount];
            touchesRefPos[0] = Input.touches[0].position;
            touchesRefPos[1] = Input.touches[1].position;
            referenceDistance = Vector2.Distance(touchesRefPos[0], touchesRefPos[1]);
        }
        if (fingerCount == 2)
        {
            Vector2 firstPos = Input.touches[0].position;
            Vector2 secondPos = Input.touches[1].position;

            float currentDistance = Vector2.Distance(firstPos, secondPos);
            // Zoom moves 0.5 per frame only when the fingers are beyond the starting spread and
            // still spreading, or inside it and still closing; a smaller field of view zooms in.
            // lastFOV starts at 50, so the first step gives 49.5 or is clamped back to 50.
            if (currentDistance > referenceDistance && currentDistance - lastDistance > 0)
            {
                FOV = lastFOV - .5f;
            }
            if (currentDistance < referenceDistance && currentDistance - lastDistance < 0)
            {
                FOV = lastFOV + .5f;
            }
            if (FOV > 50)
                FOV = 50.0f;
            if (FOV < 10)
                FOV = 10.0f;

            Camera.main.fov = FOV;
            lastFOV = FOV;
            lastDistance = currentDistance;
        }
        if (!GlobalVarsTileSystem.Instance.LoadingTiles)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                if (LockedOnMe) { LockedOnMe = !LockedOnMe; }
                setMouse0DownTrue();
                if (Physics.Raycast(ray, out hit, 1000))
                {
                    if (hit.collider.gameObject.tag == "Tile")
                    {
                        mouseGetKeyDownPos = hit.point;
                        setClickedTile(hit.collider.gameObject);
                        // The piece named Teemo is never destroyed by a click, and other tiles are
                        // removed only while DestroyOnClick is true.
                        if (!hit.collider.gameObject.name.Equals("Teemo") && GlobalVarsTileSystem.Instance.DestroyOnClick == true)
                        {
                            UnityEngine.Object.Destroy(hit.collider.gameObject); //Elimina el Tile que se ha clickeado
                            PlayAdelante(tileSystem);
                            ReducirPuntuacion();
                        }      
                        

                    }
                }
            }
            if (Input.GetKey(KeyCode.Mouse0) && Mouse0IsDown == true)
            {
                // While held, the drag is the press point minus the current hit on the XZ plane,
                // divided by 10. Pressing at x 25 and holding at x 15 gives x 1, so Teemo moves 1
                // unit every frame, away from the pointer, until the pointer returns.
                if (Physics.Raycast(ray, out hit, 1000) && GlobalVarsTileSystem.Instance.EndRound == true)
                {
                    mouseGetKeyPos = hit.point;
                    MouseDistance = new Vector3(mouseGetKeyDownPos.x, 0, mouseGetKeyDownPos.z) - new Vector3(mouseGetKeyPos.x, 0, mouseGetKeyPos.z);
                    MouseDistance.x = MouseDistance.x / 10;
                    MouseDistance.z = MouseDistance.z / 10;
                    MoveTeemo();
                }

            }
            if (Input.GetKeyUp(KeyCode.Mouse0) & Mouse0IsDown == true)
            {
                setMouse0DownFalse();
            }

        }
  }


    private static void MoveTeemo()
    {
        // Finds Teemo by name among all objects tagged Tile, the last match winning.
        if (GlobalVarsTileSystem.Instance.EndRound)
        {
            GameObject[] todosLosTile = GameObject.FindGameObjectsWithTag("Tile");
            GameObject Teemo = null;
            foreach (GameObject gm in todosLosTile)
            {
                if (gm.name.Equals("Teemo"))
                {
                    Teemo = gm;
                }
            }

            // The drag is applied only while Teemo's local x and z both lie within 20 to 30, and
            // Translate moves it along its own axes.
            bool dentroDe_X = (Teemo.transform.localPosition.x >= 20 && Teemo.transform.localPosition.x <= 30);
            bool dentroDe_Z = (Teemo.transform.localPosition.z >= 20 && Teemo.transform.localPosition.z <= 30);
            if (dentroDe_X && dentroDe_Z)
            {
                    Teemo.transform.Translate(MouseDistance);
            }

            float x = Teemo.transform.localPosition.x;
            float z = Teemo.transform.localPosition.z;
            float resto_x = 0;
            float resto_z = 0;
            bool x_check = false;
            bool z_check = false;
            // Pulls the piece back to the nearest edge: at x 32, resto_x is -2 and Translate(-2) is
            // applied.
            if (x < 20)
            {
                 resto_x = 20 - x;
                x_check = true;
            }
            if (x > 30)
            {
                resto_x = 30 - x;
                x_check = true;
            }
            if (z < 20)
            {
                resto_z = 20 - z;
                z_check = true;
            }
            if (z > 30)
            {
                resto_z = 30 - z;
                z_check = true;
            }
            // Any overshoot from the drag is pulled back in the same call, so the piece returns
            // toward the square before the next frame.
            if (x_check == true || z_check == true)
            {
               Teemo.transform.Translate(resto_x, 0, resto_z);
            }
        }
    }
    /// <summary>
    /// Each setter keeps the copy here and the one in GlobalVarsTileSystem equal.
    /// </summary>
    private static void setMouse0DownTrue()
    {
        Mouse0IsDown = true;
        GlobalVarsTileSystem.Instance.Mouse0IsDown = true;
    }
    private static void setMouse0DownFalse()
    {
        Mouse0IsDown = false;
        GlobalVarsTileSystem.Instance.Mouse0IsDown = false;
    }
    private static void setClickedTile(GameObject clckTl)
    {
        ClickedTile = clckTl;
        GlobalVarsTileSystem.Instance.ClickedTile = clckTl;
    }

    /// <summary>
    /// Draws the label at MX times 4 and MY times 480 while ShowLabelComerce is true.
    /// </summary>
    private static void OnGUI()
    {
        if (ShowLabelComerce)
        {
            GUI.Label(new Rect((float)MX * 4, (float)MY * 480, 100, 20), LabelString);
        }
    }
}
