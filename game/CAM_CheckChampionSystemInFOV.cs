/*
 * Each frame, watches which collider sits directly below the main camera and reports chunk changes
 * to GlobalVarsChampionSystem rather than to the tile system. A downward raycast is compared with
 * the last recorded object GOTC. On a new object, the changed flag is raised, the object is stored
 * globally and the camera position is saved. On the same object, the flag is lowered. Instance
 * finds an existing component or instantiates the "CameraTileCollider" resource as
 * "[CheckChampions]" under the main camera.
 */
using UnityEngine;
using OMSTiles.Tiles;
using System.Collections.Generic;

public class CAM_CheckChampionSystemInFOV : MonoBehaviour
{
    public Tile CentralTile;
    public bool CentralTileChanged;
    public bool CreatingTilesFirstTime;
    public GameObject GOTC; // This object's literally is the chunk corresponding to the tile where the camera is.
    public Vector3 CameraLastKnownCenteredPosition;
    public List<GameObject> List_GO_COLL = new List<GameObject>();

    /// <summary>
    /// Lazily assigned singleton reference returned by Instance.
    /// </summary>
    private static CAM_CheckChampionSystemInFOV instance = null;

    private Tile centralTile
    {
        get
        {
            return this.CentralTile;
        }
        set
        {
            this.CentralTile = value;
        }
    }
    private bool centralTileChanged
    {
        get
        {
            return this.CentralTileChanged;
        }
        set
        {
            this.CentralTileChanged = value;
        }
    }
    private bool creatingTilesFirstTime
    {
        get
        {
            return this.CreatingTilesFirstTime;
        }
        set
        {
            this.CreatingTilesFirstTime = value;
        }
    }
    private Vector3 cameraLastKnownCenteredPosition
    {
        get
        {
            return this.CameraLastKnownCenteredPosition;
        }
        set
        {
            this.CameraLastKnownCenteredPosition = value;
        }
    }

    public static CAM_CheckChampionSystemInFOV Instance
    {
        get
        {
            if (null == CAM_CheckChampionSystemInFOV.instance)
            {
                // Prefers an instance already present in the loaded scene.
                CAM_CheckChampionSystemInFOV.instance = FindObjectOfType(typeof(CAM_CheckChampionSystemInFOV)) as CAM_CheckChampionSystemInFOV;
                if (CAM_CheckChampionSystemInFOV.instance == null)
                {
                    GameObject source = (GameObject)Resources.Load("CameraTileCollider");
                    GameObject gameObject =
                        (GameObject)Instantiate(source, new Vector3(0.0f, -0.5f, 0.0f), source.transform.rotation);
                    gameObject.name = "[CheckChampions]";
                    // The object becomes a child of the main camera so it moves along with it.
                    gameObject.transform.parent = Camera.main.transform;//Unity5

                    // The component lives on the newly created object, so parenting its transform
                    // again has the same target as the line above.
                    CAM_CheckChampionSystemInFOV.instance = gameObject.AddComponent<CAM_CheckChampionSystemInFOV>();
                    CAM_CheckChampionSystemInFOV.instance.transform.parent = Camera.main.transform;
                    CAM_CheckChampionSystemInFOV.instance.EnsureCAM_CheckChampionSystemInFOV();
                }
            }
            return CAM_CheckChampionSystemInFOV.instance;
        }
    }

    private void EnsureCAM_CheckChampionSystemInFOV()
    {
    }

    // Use this for initialization
    void Start()
    {
        this.CentralTileChanged = false;
        // With GOTC null, whatever the first raycast hits is treated as a new chunk.
        GOTC = null;
        this.CameraLastKnownCenteredPosition = Camera.main.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // new codifgo procedural
        RaycastHit tileColliderHit;
        // The ray is limited to 100 units. The check is skipped only when the camera is at exactly
        // (0, 30, 0). A frame with no hit leaves the flags unchanged.
        if (Physics.Raycast(Camera.main.transform.position, -Vector3.up, out tileColliderHit, 100.0f)
            && (Camera.main.transform.position != new Vector3(0.0f, 30.0f, 0.0f)))
        {
            if (GOTC != tileColliderHit.collider.gameObject)
            { // This object's literally is the chunk corresponding to the tile where the camera is.
                // Sets both flags in one chained assignment. They drop back to false on the next
                // frame that still hits the same object.
                GlobalVarsChampionSystem.Instance.CentralTileChanged = CentralTileChanged = true;
                GOTC = tileColliderHit.collider.gameObject;
                GlobalVarsChampionSystem.Instance.CentralTile = tileColliderHit.collider.gameObject;
                // Remembers the camera position at the moment the chunk changed.
                CameraLastKnownCenteredPosition = Camera.main.transform.position;
            }
            else
                GlobalVarsChampionSystem.Instance.CentralTileChanged = CentralTileChanged = false;
        }



    }
}
