/*
 * Shows a five-digit score panel as a component, halfway down the screen. Awake builds the layout
 * once: it adjusts escala by screen width, centres the panel, places five digit slots and loads
 * the digit textures plus a background texture for the "Calidad" quality level. OnGUI then draws
 * it every GUI pass. Puntuacion can be changed at any time; the digit textures are recomputed only
 * when the value differs from the last one drawn.
 */
using UnityEngine;

[System.Serializable]
public class MarcadorMedio : MonoBehaviour
{
    public GUIStyle MarcadorCompleto;
    //valores
    [SerializeField] int puntuacion;
    [SerializeField] int left;
    [SerializeField] int top;
    [SerializeField] float escala;
    Texture2D[] numerosPuntuacion;
    Texture2D[] numeros;
    /// <summary>
    /// −1 forces the first draw to compute digits even for a score of 0.
    /// </summary>
    int puntuacionOld = -1;
    /// <summary>
    /// Panel and digit sizes in pixels at scale 1.
    /// </summary>
    Vector2 sizeMarcador = new Vector2(409, 68);
    Vector2 sizeNumero = new Vector2(30, 40);
    Rect[] marcadorRect;
    Rect[] marcadorNumerosRect;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public int Puntuacion
    {
        get { return puntuacion; }
        set { puntuacion = value; }
    }
    public int Left
    {
        get { return left; }
        set { left = value; }
    }
    public int Top
    {
        get { return top; }
        set { top = value; }
    }
    public float Escala
    {
        get { return escala; }
        set { escala = value; }
    }

    void BuildMarcador()
    {
        // The width bands are below 480 (×0.8), below 600 (×0.9), and otherwise ×1.2. Awake runs
        // once per instance, so the factor is applied once to the serialized escala.
        if (Screen.width < 480)
        {
            escala = escala * 0.8f;
        }
        else if (Screen.width < 600)
        {
            escala = escala * 0.9f;
        }
        else
        {
            escala = escala * 1.2f;
        }

        double tam_x = sizeMarcador.x * escala;
        double tam_y = sizeMarcador.y * escala;
        // Unlike the final panel, digits here keep their base proportions with no extra
        // enlargement.
        double tam_xN = sizeNumero.x * escala;
        double tam_yN = sizeNumero.y * escala;
        // Left and Top values set earlier are replaced. The panel is centred horizontally and its
        // top sits at half the screen height.
        left = Centrador.CentrarElemento(Screen.width, (int)tam_x);
        top = (int)(Screen.height * 0.5f);
        // Digit x positions step 6% of the panel width from 33% to 57%. With escala 1 on an
        // 800-pixel screen, scale becomes 1.2 and tam_x is 490.8. That gives x = 161, 191, 220,
        // 250 and 279, y = 16, and digits of 36 × 48.
        double y_resizeN = tam_y * 0.2009091f;
        double x1_resizeN = tam_x * 0.33f;
        double x2_resizeN = tam_x * 0.39f;
        double x3_resizeN = tam_x * 0.45f;
        double x4_resizeN = tam_x * 0.51f;
        double x5_resizeN = tam_x * 0.57f;

        int x1 = (int)x1_resizeN;
        int x2 = (int)x2_resizeN;
        int x3 = (int)x3_resizeN;
        int x4 = (int)x4_resizeN;
        int x5 = (int)x5_resizeN;
        int yN = (int)y_resizeN;
        int sizeX = (int)tam_x;
        int sizeY = (int)tam_y;
        int sizeXn = (int)tam_xN;
        int sizeYn = (int)tam_yN;
        marcadorRect = new Rect[2];
        // The outer rectangle places the group on screen. The inner one fills the group from its
        // own origin.
        marcadorRect[0] = new Rect(left, top, sizeX, sizeY);
        marcadorRect[1] = new Rect(0, 0, sizeX, sizeY);
        marcadorNumerosRect = new Rect[5];
        marcadorNumerosRect[0] = new Rect(x1, yN, sizeXn, sizeYn);
        marcadorNumerosRect[1] = new Rect(x2, yN, sizeXn, sizeYn);
        marcadorNumerosRect[2] = new Rect(x3, yN, sizeXn, sizeYn);
        marcadorNumerosRect[3] = new Rect(x4, yN, sizeXn, sizeYn);
        marcadorNumerosRect[4] = new Rect(x5, yN, sizeXn, sizeYn);

        numeros = new Texture2D[10];
        numerosPuntuacion = new Texture2D[5];
        // Reads 0 when the key was never saved, then loads the textures from the matching folder.
        int calidad = PlayerPrefs.GetInt("Calidad");
        numeros[0] = (Texture2D)Resources.Load("Marcador/" + calidad + "/0");
        numeros[1] = (Texture2D)Resources.Load("Marcador/" + calidad + "/1");
        numeros[2] = (Texture2D)Resources.Load("Marcador/" + calidad + "/2");
        numeros[3] = (Texture2D)Resources.Load("Marcador/" + calidad + "/3");
        numeros[4] = (Texture2D)Resources.Load("Marcador/" + calidad + "/4");
        numeros[5] = (Texture2D)Resources.Load("Marcador/" + calidad + "/5");
        numeros[6] = (Texture2D)Resources.Load("Marcador/" + calidad + "/6");
        numeros[7] = (Texture2D)Resources.Load("Marcador/" + calidad + "/7");
        numeros[8] = (Texture2D)Resources.Load("Marcador/" + calidad + "/8");
        numeros[9] = (Texture2D)Resources.Load("Marcador/" + calidad + "/9");
        Texture2D tex = (Texture2D)Resources.Load("Marcador/" + calidad + "/marcador");
        // A fresh style replaces any GUIStyle assigned in the inspector, with only its normal
        // background set.
        MarcadorCompleto = new GUIStyle();
        MarcadorCompleto.normal.background = tex;

    }
    /// <summary>
    /// Values 0–8 select their own texture. Any other value ends in the default branch and shows 9.
    /// </summary>
    void AsignaNumeros(int numero, int posicion)
    {
        switch (numero)
        {
            case 0:
                numerosPuntuacion[posicion] = numeros[0];
                break;
            case 1:
                numerosPuntuacion[posicion] = numeros[1];
                break;
            case 2:
                numerosPuntuacion[posicion] = numeros[2];
                break;
            case 3:
                numerosPuntuacion[posicion] = numeros[3];
                break;
            case 4:
                numerosPuntuacion[posicion] = numeros[4];
                break;
            case 5:
                numerosPuntuacion[posicion] = numeros[5];
                break;
            case 6:
                numerosPuntuacion[posicion] = numeros[6];
                break;
            case 7:
                numerosPuntuacion[posicion] = numeros[7];
                break;
            case 8:
                numerosPuntuacion[posicion] = numeros[8];
                break;
            default:
                numerosPuntuacion[posicion] = numeros[9];
                break;

        }
    }
    void CalcularNumeros()
    {
        if (puntuacionOld != puntuacion)
        {
            // For example, 4075 splits into 0, 4, 0, 7, 5. Above 99999 the leading value exceeds 9
            // and shows as 9. Negative scores produce negative digits, which also show as 9.
            int d_1 = puntuacion / 10000;
            int resto_1 = puntuacion % 10000;
            int d_2 = resto_1 / 1000;
            int resto_2 = resto_1 % 1000;
            int d_3 = resto_2 / 100;
            int resto3 = resto_2 % 100;
            int d_4 = resto3 / 10;
            int resto4 = resto3 % 10;
            AsignaNumeros(d_1, 0);
            AsignaNumeros(d_2, 1);
            AsignaNumeros(d_3, 2);
            AsignaNumeros(d_4, 3);
            AsignaNumeros(resto4, 4);
            puntuacionOld = puntuacion;
        }
    }
    /// <summary>
    /// Relies on Awake having run BuildMarcador. OnGUI calls this every GUI event.
    /// </summary>
    void DrawMarcador()
    {
        CalcularNumeros();
        GUI.BeginGroup(marcadorRect[0]);
        GUI.Label(marcadorRect[1], "", MarcadorCompleto);
        GUI.Label(marcadorNumerosRect[0], numerosPuntuacion[0]);
        GUI.Label(marcadorNumerosRect[1], numerosPuntuacion[1]);
        GUI.Label(marcadorNumerosRect[2], numerosPuntuacion[2]);
        GUI.Label(marcadorNumerosRect[3], numerosPuntuacion[3]);
        GUI.Label(marcadorNumerosRect[4], numerosPuntuacion[4]);
        GUI.EndGroup();
    }
    void Awake()
    {
        BuildMarcador();
    }
    private void OnGUI()
    {
        DrawMarcador();
    }
}
