/*
 * Draws a final five-digit score panel with immediate-mode GUI. BuildMarcadorFinal must run first:
 * it scales and centres the panel, lays out five digit rectangles relative to it, and loads ten
 * digit textures for the quality level saved under "Calidad". Draw then splits Puntuacion into
 * digits, only when the score changed, and paints the background label and digits inside a GUI
 * group. The background style MarcadorFinalCompleto is not set here, so the owner must assign it.
 * Draw uses GUI calls and so belongs inside an OnGUI pass.
 */
using UnityEngine;

public class MarcadorFinal
{
    public GUIStyle MarcadorFinalCompleto;
    //valores
    [SerializeField] int puntuacion;
    [SerializeField] int left;
    [SerializeField] int top;
    [SerializeField] float escala;
    Texture2D[] numerosPuntuacion;
    Texture2D[] numeros;
    /// <summary>
    /// −1 guarantees the first CalcularNumeros call fills the digits for any non-negative score, 0
    /// included.
    /// </summary>
    int puntuacionOld = -1;
    /// <summary>
    /// Panel size in pixels at scale 1. The digit base size below is also at scale 1.
    /// </summary>
    Vector2 sizeMarcadorFinal = new Vector2(409, 68);
    Vector2 sizeNumero = new Vector2(30, 40);
    Rect[] MarcadorFinalRect;
    Rect[] MarcadorFinalNumerosRect;

    void Start()
    {

    }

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

    public void BuildMarcadorFinal()
    {
        // The stored escala itself is multiplied, so repeated builds compound. Two calls at width
        // 400 leave 0.49 of the original scale.
        if (Screen.width < 480)
        {
            escala = escala * 0.7f;
        }
        double tam_x = sizeMarcadorFinal.x * escala;
        double tam_y = sizeMarcadorFinal.y * escala;
        // Digits here are drawn at 1.5 times their base size.
        double tam_xN = sizeNumero.x * escala * 1.5f;
        double tam_yN = sizeNumero.y * escala * 1.5f;
        // Any Left or Top set through the properties is overwritten here. Top is fixed at 15% of
        // the screen height.
        left = Centrador.CentrarElemento(Screen.width, (int)tam_x);
        top = (int)(Screen.height * 0.15f);
        // Digit positions are relative to the group origin, stepping 10% of the panel width from
        // 26% to 66%. At escala 1, tam_x is 409, giving x = 106, 147, 188, 229 and 269, with y =
        // 6.
        double y_resizeN = tam_y * 0.10090909f;
        double x1_resizeN = tam_x * 0.26f;
        double x2_resizeN = tam_x * 0.36f;
        double x3_resizeN = tam_x * 0.46f;
        double x4_resizeN = tam_x * 0.56f;
        double x5_resizeN = tam_x * 0.66f;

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
        MarcadorFinalRect = new Rect[2];
        MarcadorFinalRect[0] = new Rect(left, top, sizeX, sizeY);
        // The inner rectangle starts at 0,0 because GUI.BeginGroup makes child coordinates
        // relative to the group.
        MarcadorFinalRect[1] = new Rect(0, 0, sizeX, sizeY);
        MarcadorFinalNumerosRect = new Rect[5];
        MarcadorFinalNumerosRect[0] = new Rect(x1, yN, sizeXn, sizeYn);
        MarcadorFinalNumerosRect[1] = new Rect(x2, yN, sizeXn, sizeYn);
        MarcadorFinalNumerosRect[2] = new Rect(x3, yN, sizeXn, sizeYn);
        MarcadorFinalNumerosRect[3] = new Rect(x4, yN, sizeXn, sizeYn);
        MarcadorFinalNumerosRect[4] = new Rect(x5, yN, sizeXn, sizeYn);
        numeros = new Texture2D[10];
        numerosPuntuacion = new Texture2D[5];
        // GetInt yields 0 when the key is absent. Textures are loaded from
        // "Marcador/<calidad>/<digit>".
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

    }
    /// <summary>
    /// Digits 0–8 map to their own texture. Every other value, including 10 or more and negatives,
    /// falls to the default and shows the 9 texture.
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
            // Splits the score by powers of ten. For example, 4075 gives digits 0, 4, 0, 7, 5.
            // Scores above 99999 leave a leading value of 10 or more, which displays as 9. A
            // negative score yields negative digits, which also display as 9.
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
    /// Needs BuildMarcadorFinal to have filled the rectangle and texture arrays first.
    /// </summary>
    void DrawMarcadorFinal()
    {
        CalcularNumeros();
        GUI.BeginGroup(MarcadorFinalRect[0]);
        GUI.Label(MarcadorFinalRect[1], "", MarcadorFinalCompleto);
        GUI.Label(MarcadorFinalNumerosRect[0], numerosPuntuacion[0]);
        GUI.Label(MarcadorFinalNumerosRect[1], numerosPuntuacion[1]);
        GUI.Label(MarcadorFinalNumerosRect[2], numerosPuntuacion[2]);
        GUI.Label(MarcadorFinalNumerosRect[3], numerosPuntuacion[3]);
        GUI.Label(MarcadorFinalNumerosRect[4], numerosPuntuacion[4]);
        GUI.EndGroup();
    }
    public void Draw()
    {
        DrawMarcadorFinal();
    }
}
