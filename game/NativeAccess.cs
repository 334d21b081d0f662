/*
 * Talks to Android Java code for the game through Unity's AndroidJavaClass and AndroidJavaObject
 * wrappers. A singleton created on first access survives scene loads and caches the current Unity
 * activity. Methods on that activity are called to save a texture as a PNG and share it, and to
 * add a calendar event. Dialog results arrive through public string callbacks that parse an option
 * number into OpcionElegida. The login callback also extracts login data into DatosLogin.
 */
using System;
using UnityEngine;

public class NativeAccess : MonoBehaviour
{
    private static NativeAccess instance;
    AndroidJavaObject DinamicAccess, DinamicAccess2;
    AndroidJavaClass StaticAccess, unityPlayer;
    public string urlStoreAVisitar = string.Empty;
    public string DatosLogin = string.Empty;
    string url;
    object[] parametros;
    public int OpcionElegida;
    public bool OpcionEscogida;


    public static NativeAccess Instance
    {
        get
        {
            if (instance == null)
            {
                // The singleton is built on first read, as a new GameObject carrying this
                // component, and init runs straight after.
                instance = new GameObject("[NativeAccessSingleton]")
                    .AddComponent<NativeAccess>();
                // Keeps the object alive across scene loads, so the cached Java references stay
                // valid.
                DontDestroyOnLoad(instance);
                instance.init();
            }
            return instance;
        }
    }

    public void OnApplicationQuit()
    {
        // Clearing the static lets a later Instance read create a fresh object.
        instance = null;
    }

    void Start()
    {

    }

    void Update()
    {
    }

    void init()
    {
        this.unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The current activity is the target of every Java call in the methods below.
        this.DinamicAccess = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        this.StaticAccess = new AndroidJavaClass("com.galvenor.Native.NativeAndroid");
    }

    public void SetWallPapper(Texture2D textura, string nombreFichero)
    {
        parametros = new object[1];
        parametros[0] = "/Shared/img";
        // Asks the activity for a storage path for the subfolder. An empty result is reported as a
        // permissions failure.
        string sdPath = this.DinamicAccess.Call<string>("ExternaStorage", new object[] { parametros[0] });
        if (sdPath.Length > 0)
        {
            string path = sdPath + "/" + nombreFichero;

            parametros = new object[2];
            parametros[0] = path;
            parametros[1] = textura.EncodeToPNG();
            // A return value of exactly 1 means the write succeeded. Any other value logs the
            // path.
            int result = this.DinamicAccess.Call<int>("WriteFile", parametros);
            if (result == 1)
            {
                parametros = new object[1];
                parametros[0] = path;
                this.DinamicAccess.Call("ShareWallIntent", parametros);
            }
            else
            {
                Debug.Log("Fallo de Escritura: " + path);
            }
        }
        else
        {
            Debug.Log("Fallo de Permisos: " + sdPath);
        }
    }

    public void AddEvent(double eventStart, double eventEnd, string eventTitle, bool allDay,  string eventDescription, string eventInentText)
    {
        // Argument order and types must match the Java method's parameter list.
        parametros = new object[6];
        parametros[0] = eventStart;
        parametros[1] = eventEnd;
        parametros[2] = eventTitle;
        parametros[3] = allDay;
        parametros[4] = eventDescription;
        parametros[5] = eventInentText;
        Debug.Log("AddEvent: ");
        this.DinamicAccess.Call("AddEvent", parametros);
    }

    byte[] ObjectToByteArray(System.Object obj)
    {
        // Returns null for null input. Otherwise it returns the object's BinaryFormatter bytes.
        if (obj == null)
        {
            return null;
        }

        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf
            = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        bf.Serialize(ms, obj);

        return ms.ToArray();
    }
    public void DialogCallBack(string Opcion)
    {
        Debug.Log("DialogCallBack: 0.0 ->" + Opcion);
        // int.Parse throws a FormatException on non-numeric text.
        OpcionElegida = int.Parse(Opcion);
    }
    public void DialogStoreCallBack(string Opcion)
    {
        Debug.Log("DialogStoreCallBack: 0.0 ->" + Opcion);
        Debug.Log("DialogStoreCallBack: " + Instance.urlStoreAVisitar);
        OpcionElegida = int.Parse(Opcion);
        if (OpcionElegida != 0)
        {
        }
    }
    public void DialogLoginCallBack(string Opcion)
    {
        // Logs only the first character of the reply.
        Debug.Log("DialogLoginCallBack: 0.0 ->" + (string.IsNullOrEmpty(Opcion) ? Opcion : Opcion.Substring(0, 1)));
        // The reply's first character is the option. When that option is 1, everything from index
        // 2 onward is the login data, so one separator character of any kind is skipped. For
        // example, "1:abc" gives DatosLogin "abc". Option 1 therefore needs at least two
        // characters.
        OpcionElegida = int.Parse(Opcion.Substring(0, 1));
        if (OpcionElegida == 1)
        {
            DatosLogin = Opcion.Substring(2, (Opcion.Length - 2));
        }
    }
}
