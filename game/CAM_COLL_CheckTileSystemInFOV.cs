/*
 * Each frame, casts a ray straight down from the main camera and tracks which collider lies under
 * it, so other code can tell when the camera has moved onto a different tile chunk. When the hit
 * object differs from the one recorded last time, the changed flag goes true, both here and on
 * GlobalVarsTileSystem, and the new object and camera position are stored. When the camera is over
 * the same object, the flag is cleared again. Instance lazily finds this component or builds it
 * from the "CameraTileCollider" resource, parented to the main camera.
 */
using UnityEngine;
using OMSTiles.Tiles;
using System.Collections.Generic;

public class CAM_COLL_CheckTileSystemInFOV : MonoBehaviour
{
    public Tile CentralTile;
    public bool CentralTileChanged;
    public bool CreatingTilesFirstTime;
    public GameObject GOTC; // This object's literally is the chunk corresponding to the tile where the camera is.
    public List<GameObject> List_GO_COLL = new List<GameObject>();
    public Vector3 CameraLastKnownCenteredPosition;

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

    /// <summary>
    /// Cached singleton, filled on the first read of Instance.
    /// </summary>
    private static CAM_COLL_CheckTileSystemInFOV instance = null;

    public static CAM_COLL_CheckTileSystemInFOV Instance
    {
        get
        {
            if (null == CAM_COLL_CheckTileSystemInFOV.instance)
            {
                // A component already in the scene is reused before any new object is created.
                CAM_COLL_CheckTileSystemInFOV.instance = FindObjectOfType(typeof(CAM_COLL_CheckTileSystemInFOV)) as CAM_COLL_CheckTileSystemInFOV;
                if (CAM_COLL_CheckTileSystemInFOV.instance == null)
                {
                    GameObject source = (GameObject)Resources.Load("CameraTileCollider");
                    GameObject gameObject =
                        (GameObject)Instantiate(source, new Vector3(0.0f, -0.5f, 0.0f), source.transform.rotation);
                    gameObject.name = "[CheckTiles]";
                    // Parenting to the main camera makes the collider object follow every camera
                    // move.
                    gameObject.transform.parent = Camera.main.transform;//Unity5

                    // AddComponent puts the component on the same object, so the next line repeats
                    // the parenting already done above.
                    CAM_COLL_CheckTileSystemInFOV.instance = gameObject.AddComponent<CAM_COLL_CheckTileSystemInFOV>();
                    CAM_COLL_CheckTileSystemInFOV.instance.transform.parent = Camera.main.transform;
                    CAM_COLL_CheckTileSystemInFOV.instance.EnsureCAM_COLL_CheckTileSystemInFOV();
                }
            }
            return CAM_COLL_CheckTileSystemInFOV.instance;
        }
    }

    private void EnsureCAM_COLL_CheckTileSystemInFOV()
    {
    }

    // Use this for initialization
    void Start()
    {
        this.CentralTileChanged = false;
        // Clearing GOTC makes the first collider hit in Update differ from it, so that first hit
        // always counts as a change.
        GOTC = null;
        this.CameraLastKnownCenteredPosition = Camera.main.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // new codifgo procedural
        RaycastHit tileColliderHit;
        // The ray reaches at most 100 units. The position test is an exact float comparison
        // against (0, 30, 0), so any tiny offset passes it. When nothing is hit, both flags keep
        // their previous values.
        if (Physics.Raycast(Camera.main.transform.position, -Vector3.up, out tileColliderHit, 100.0f)
            && (Camera.main.transform.position != new Vector3(0.0f, 30.0f, 0.0f)))
        {
            if (GOTC != tileColliderHit.collider.gameObject)
            { // This object's literally is the chunk corresponding to the tile where the camera is.
                // Chained assignment sets the local and global flags together. The flags stay true
                // for a single frame only, because the next frame over the same collider takes the
                // else branch and clears them.
                GlobalVarsTileSystem.Instance.CentralTileChanged = CentralTileChanged = true;
                GOTC = tileColliderHit.collider.gameObject;
                GlobalVarsTileSystem.Instance.CentralTile = tileColliderHit.collider.gameObject;
                // Stores where the camera stood when it entered the new chunk.
                CameraLastKnownCenteredPosition = Camera.main.transform.position;
            }
            else
                GlobalVarsTileSystem.Instance.CentralTileChanged = CentralTileChanged = false;                      
        }
    }
}
