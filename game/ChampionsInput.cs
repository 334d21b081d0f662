/*
 * Turns mouse events into a card carousel and tile clicks for the champion screen, keeping its
 * state in static fields between calls. ChampionsTouchAndKeyboard handles one GUI event per call.
 * A press on a square tile records the tile and raises camera move or zoom requests in
 * GlobalVarsChampionSystem. A press on a rectangular tile starts a drag that slides the front card
 * on later events, and the release decides whether the cards rotate. The setter helpers copy press
 * state and the clicked tile into the global singleton.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ChampionsInput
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
    public static Vector3 inicio = Vector2.zero;
    public static Vector3 fin = Vector2.zero;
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
	/// <summary>
	/// Read once, when the class is first used, so a main camera must already exist then; Map
	/// likewise keeps whatever object by that name was found at that moment.
	/// </summary>
	public static Vector3 originalCamPos = Camera.main.transform.position;

	public static GameObject Map = GameObject.Find("[Champions]");
    public static bool ShowLabelComerce = false;
    private static bool _openTimeGap = false;
    private static DateTime _finMarca;
    private static DateTime _finMarcaDobleClick;
    private static bool primerClick = false;
    private static bool segundoClick = false;
    private static bool dobleClick = false;

    /// <summary>
    /// Reads Event.current, so it sees mouse events only when called while a GUI event is being
    /// processed; non-mouse events do nothing.
    /// </summary>
    public static void ChampionsTouchAndKeyboard(Champions champions, bool wasInputInterceptedByGUI)
    {
        Event e = Event.current;

        if (e.isMouse)
        {
            // While a carousel drag is active, every mouse event nudges the front card 0.5 toward
            // the side the pointer is on relative to the press point. It also lifts the second
            // card 0.2 while that card is at or below y -14, so the speed depends on how many
            // events arrive, not on pointer distance.
            if (primerClick == true)
            {
                List<GameObject> ListadoChamps = GlobalVarsChampionSystem.Instance.ListadoChamps;
                if (ListadoChamps.Count != 0)
                {
                    if (e.mousePosition.x < inicio.x)
                        //movimiento a la derecha
                    {
                        ListadoChamps[0].transform.Translate(0.5f, 0, 0);
                        if (ListadoChamps[1].transform.localPosition.y <= -14)
                        {
                            ListadoChamps[1].transform.Translate(0, 0.2f, 0);
                        }
                    }
                    else
                        //movimiento a la izquierda
                    {
                        ListadoChamps[0].transform.Translate(-0.5f, 0, 0);
                        if (ListadoChamps[1].transform.localPosition.y <= -14)
                        {
                            ListadoChamps[1].transform.Translate(0, 0.2f, 0);
                        }
                    }
                }
            }

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            fingerCount = 0;
            // No press or release is handled while tiles are loading.
            if (!GlobalVarsChampionSystem.Instance.LoadingTiles)
            {
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    if (LockedOnMe) { LockedOnMe = !LockedOnMe; }
                    setMouse0DownTrue();
                    if (Physics.Raycast(ray, out hit, 1000))
                    {
                        if (hit.collider.gameObject.tag == "TileCuadrado")
                        {
                            mouseGetKeyDownPos = hit.point;
                            setClickedTile(hit.collider.gameObject);

                            //Se utiliza para mover la camara cuando se hace el primer Click
                            if (GlobalVarsChampionSystem.Instance.MoverCamara == false && e.clickCount == 1)
                            {
                                // Only a single click while MoverCamara is false records the tile
                                // and camera local x and z; nothing here sets MoverCamara back, so
                                // later single clicks leave those values alone.
                                GlobalVarsChampionSystem.Instance.MoverCamara = true;
                                GlobalVarsChampionSystem.Instance.zHitPoint = ClickedTile.transform.localPosition.z;
                                GlobalVarsChampionSystem.Instance.zCameraPoint = Camera.main.transform.localPosition.z;
                                GlobalVarsChampionSystem.Instance.xHitPoint = ClickedTile.transform.localPosition.x;
                                GlobalVarsChampionSystem.Instance.xCameraPoint = Camera.main.transform.localPosition.x;
                            }
                            //Se utiliza para mover la camara cuando se hace el doble click
                            else if (e.clickCount == 2 && GlobalVarsChampionSystem.Instance.ZoomCamara == false)
                            {
                              
                                // Same pattern for a double click: nothing here clears ZoomCamara,
                                // so only a double click while it is false stores the tile's name.
                                GlobalVarsChampionSystem.Instance.NombreChar = hit.collider.gameObject.name;
                                GlobalVarsChampionSystem.Instance.ZoomCamara = true;
							 }
                        }
                        // A press on a rectangular tile starts the carousel drag, when there is a
                        // next card to bring forward, and keeps the press point for direction.
                        if (hit.collider.gameObject.tag == "TileRectangular" && GlobalVarsChampionSystem.Instance.ListadoChamps.Count > 1)
                        {
                            primerClick = true;
                            inicio = e.mousePosition;
                        }
                    }
                }

                // A release counts only after a press this class recorded, since Mouse0IsDown must
                // still be true.
                if (Input.GetKeyUp(KeyCode.Mouse0) & Mouse0IsDown == true)
                {
                    fin = e.mousePosition;
                    if (primerClick == true)
                    {
                        List<GameObject> champs = GlobalVarsChampionSystem.Instance.ListadoChamps;
                        // The rotation happens only if the drag left the front card outside local
                        // x 2 to 18; otherwise the cards stay where the drag put them.
                        bool IsOutZone = (champs[0].transform.localPosition.x < 2 || champs[0].transform.localPosition.x > 18);
                        if (IsOutZone)
                        {   
                            // Builds the new order with the front card moved to the end, so A, B,
                            // C becomes B, C, A. B is moved down by its y plus 14, so from y -12
                            // it moves down 2, and each later card rises 5. The loop runs first,
                            // so A copies C's already raised position and then moves 5 down.
                            int cont = champs.Count;
                            GameObject primerElem = champs[0];
                            List<GameObject> newLista = new List<GameObject>();
                            GameObject lastElem = champs[cont - 1];
                            for (int i = 1; i < cont; i++)
                            {
                                GameObject temp = champs[i];
                                if (i == 1)
                                {
                                    float dist = champs[i].transform.localPosition.y + 14;
                                    champs[i].transform.Translate(0, -dist, 0);
                                }
                                if (i >= 2)
                                {
                                    temp.transform.Translate(0, 5f, 0);
                                }
                                newLista.Add(temp);
                            }
                            primerElem.transform.localPosition = lastElem.transform.localPosition;
                            primerElem.transform.Translate(0, -5f, 0);
                            newLista.Add(primerElem);
                            // The new list is assigned before the old one is cleared, and being a
                            // separate list it keeps its cards.
                            GlobalVarsChampionSystem.Instance.ListadoChamps = newLista;
                            champs.Clear();
                        }
                    }
                    // Every release ends the drag, whether or not the cards rotated.
                    primerClick = false;
                    setMouse0DownFalse();
                }
            }
        }
    }

    /// <summary>
    /// These helpers write each value both here and in GlobalVarsChampionSystem so the two copies
    /// match.
    /// </summary>
    private static void setMouse0DownTrue()
    {
        Mouse0IsDown = true;
        GlobalVarsChampionSystem.Instance.Mouse0IsDown = true;
    }
    private static void setMouse0DownFalse()
    {
        Mouse0IsDown = false;
        GlobalVarsChampionSystem.Instance.Mouse0IsDown = false;
    }
    private static void setClickedTile(GameObject clckTl)
    {
        ClickedTile = clckTl;
        GlobalVarsChampionSystem.Instance.ClickedTile = clckTl;
    }



}
