/*
 * Turns player input into camera changes each frame. A two-finger pinch steps the main camera's
 * field of view by one degree against a distance captured when the pinch began. A mouse or
 * primary-touch drag over objects tagged "Tile" pans the camera through CAM_LerpMovements. The
 * button state and the last tile under the pointer are mirrored into GlobalVarsTileSystem by small
 * setters. Pointer handling is suspended while GlobalVarsTileSystem reports LoadingTiles.
 */
using UnityEngine;

public class CAM_InputControl : MonoBehaviour
{

    //PRUEBA artificios
    public Ray ray;
    public RaycastHit hit;
    public Vector3 mouseGetKeyDownPos, mouseGetKeyPos;
    public bool Mouse0IsDown;
    public GameObject ClickedTile;
    public Vector3 MouseDistance;
    public bool LockedOnMe;
    public float FOV, lastFOV;
    public float referenceDistance;
    public Vector2[] touchesRefPos;
    public bool calculateRef;
    public int fingerCount;
    public float lastDistance;
    public Vector3 originalCamPos;

    // Use this for initialization
    void Start()
    {
        mouseGetKeyDownPos = Vector3.zero;
        mouseGetKeyPos = Vector3.zero;
        LockedOnMe = false;
        calculateRef = false;
        // Both FOV values start at 61, one above the 60 that the clamp below snaps to.
        lastFOV = 61;
        referenceDistance = 0;
        setMouse0DownFalse();
        fingerCount = 0;
        // Starting at the screen width means, on the first pinch frame, the current distance is
        // usually smaller than lastDistance.
        lastDistance = Screen.width;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        FOV = 61;
        originalCamPos = Camera.main.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (LockedOnMe)
        {
        }

        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Only touches that are not ended or cancelled are counted as active fingers.
        fingerCount = 0;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                fingerCount++;
        }

        if (fingerCount == 2)
        {
            calculateRef = true;
        }


        // The pinch reference resets only when no touch is reported at all. Lifting one of two
        // fingers keeps the old reference.
        if (Input.touches.Length == 0)
        {
            calculateRef = false;
            referenceDistance = 0;
        }

        // The reference distance is captured once per gesture, while it is still 0.
        if ((fingerCount == 2) & (calculateRef) && (referenceDistance == 0))
        {
            touchesRefPos = new Vector2[fingerCount];
            touchesRefPos[0] = Input.touches[0].position;
            touchesRefPos[1] = Input.touches[1].position;
            referenceDistance = Vector2.Distance(touchesRefPos[0], touchesRefPos[1]);
        }


        if (fingerCount == 2)
        {

            Vector2 finger1 = Input.touches[0].position;
            Vector2 finger2 = Input.touches[1].position;
            float currentDistance = Vector2.Distance(finger1, finger2);


            // Zooming needs both conditions: fingers beyond the reference and still spreading. For
            // example, with reference 200, last 250 and current 260, FOV becomes lastFOV − 1.
            // Movement against the gesture leaves FOV unchanged.
            if (currentDistance > referenceDistance && currentDistance - lastDistance > 0)
            {
                FOV = lastFOV - 1;
            }
            if (currentDistance < referenceDistance && currentDistance - lastDistance < 0)
            {
                FOV = lastFOV + 1;
            }

            // Only values above 61 snap to 60, so 61 itself survives. From 61, the next pinch-in
            // gives 62, which becomes 60.
            if (FOV > 61)
            {
                FOV = 60;
            }

            if (FOV < 10)
            {
                FOV = 10;
            }

            Camera.main.fieldOfView = FOV;
            lastFOV = FOV;
            lastDistance = currentDistance;

        }

        if (!GlobalVarsTileSystem.Instance.LoadingTiles)
        {
            // A press only starts a drag when the ray hits a "Tile" object within 100 units.
            // Otherwise Mouse0IsDown is cleared, so the hold branch below does nothing.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                if (LockedOnMe) { LockedOnMe = !LockedOnMe; }
                setMouse0DownTrue();

                if (Physics.Raycast(ray, out hit, 100f) && hit.collider.gameObject.tag == "Tile")
                {
                    mouseGetKeyDownPos = hit.point;
                    setClickedTile(hit.collider.gameObject);
                }
                else
                {
                    //camera stops here
                    setMouse0DownFalse();
                }
            }

            if (Input.GetKey(KeyCode.Mouse0) && Mouse0IsDown)
            {
                if ((Physics.Raycast(ray, out hit, 100f)) && (hit.collider.gameObject.tag == "Tile"))
                {
                    mouseGetKeyPos = hit.point;
                    // The offset is flattened to the XZ plane and measured from the original press
                    // point on every frame. For example, a press at x = 10 and a current hit at x
                    // = 6 give an offset of x = 4, and the camera targets x + 2.
                    MouseDistance = new Vector3(mouseGetKeyDownPos.x, 0, mouseGetKeyDownPos.z)
                                    - new Vector3(mouseGetKeyPos.x, 0, mouseGetKeyPos.z);
                    setClickedTile(hit.collider.gameObject);
                    CAM_LerpMovements.Instance.LerpCamera(Camera.main.transform.position + (MouseDistance / 2));
                }
            }

            // The single & evaluates both operands; with two bools the result is the same as &&.
            if (Input.GetKeyUp(KeyCode.Mouse0) & Mouse0IsDown)
            {
                setMouse0DownFalse();
            }
        }

    }

    /// <summary>
    /// Keeps the local flag and the shared global flag in step.
    /// </summary>
    void setMouse0DownTrue()
    {
        Mouse0IsDown = true;
        GlobalVarsTileSystem.Instance.Mouse0IsDown = true;
    }

    void setMouse0DownFalse()
    {
        Mouse0IsDown = false;
        GlobalVarsTileSystem.Instance.Mouse0IsDown = false;
    }

    /// <summary>
    /// Records the tile both locally and on GlobalVarsTileSystem.
    /// </summary>
    void setClickedTile(GameObject clckTl)
    {
        ClickedTile = clckTl;
        GlobalVarsTileSystem.Instance.ClickedTile = clckTl;
    }
}
