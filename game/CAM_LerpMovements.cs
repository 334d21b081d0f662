/*
 * Keeps one shared camera mover, found in the scene or created on a new object, that eases the
 * main camera toward a point.
 */
using UnityEngine;

public class CAM_LerpMovements : MonoBehaviour {

    private static CAM_LerpMovements instance = null;
    public static CAM_LerpMovements Instance {
  get 
  {
   if (instance == null) 
   {
    instance = FindObjectOfType(typeof(CAM_LerpMovements)) as CAM_LerpMovements;
    if (instance == null)
    {
     GameObject obj = new GameObject("[Camera Lerp Movements]");
     instance = obj.AddComponent<CAM_LerpMovements>();
     instance.EnsureCAM_LerpMovements();
    }
   }
   return instance;
  }
 }
 public void EnsureCAM_LerpMovements()
 {
 }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Each call covers a tenth of the remaining gap: from x 0 toward 10 the camera goes to 1, then
	/// 1.9.
	/// </summary>
	public void LerpCamera(Vector3 FingerPos) {
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, FingerPos, 0.1f);
	}
}
