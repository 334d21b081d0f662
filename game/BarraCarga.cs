/*
 * Draws a scaled loading bar from three textures chosen by the "Calidad" quality setting: a
 * background, a fill whose width follows Actual/Tope, and a front overlay. The three-argument
 * constructor loads the textures and computes the rectangles once. GUI code then calls DrawBarra
 * on each pass.
 */
using UnityEngine;

public class BarraCarga
{
    private int tope = 0;
    private int actual = 0;

    private int _left;
    private int _top;
    private float _escala;

    private Texture2D tFondoBarra;
    private Texture2D tBarra;
    private Texture2D tFrontBarra;

    private GUIStyle FondoBarra;
    private GUIStyle Barra;
    private GUIStyle FrontBarra;

    private Vector2 sizeFullBarra = new Vector2(250, 75);
    private Vector2 sizeBarra = new Vector2(199, 21);
    private Vector2 espacioBarra = new Vector2(24, 27);

    private Rect posBarraFull;
    private Rect posBarra;

    /// <summary>
    /// This constructor skips texture loading and layout, so the styles and rectangles stay unset.
    /// </summary>
    public BarraCarga() { }

    public BarraCarga(int left, int top, float escala)
    {
        this._left = left;
        this._top = top;
        this._escala = escala;
        LoadTexturesByQuality();
        BuildBarraCarga();
    }
    public int Tope
    {
        get { return tope; }
        set { tope = value; }
    }
    public int Actual
    {
        get { return actual; }
        set { actual = value; }
    }
    private void LoadTexturesByQuality()
    {

        int q = PlayerPrefs.GetInt("Calidad");

        // Paths embed the quality level, so quality 1 loads BarraCarga/1/fondoBarra.
        tFondoBarra = (Texture2D)Resources.Load("BarraCarga/" + q + "/fondoBarra");
        tBarra = (Texture2D)Resources.Load("BarraCarga/" + q + "/barra");
        tFrontBarra = (Texture2D)Resources.Load("BarraCarga/" + q + "/frontBarra");

    }

    private void BuildBarraCarga()
    {
        //INICIO BARRA CARGA

        FondoBarra = new GUIStyle();
        Texturizar.Do(FondoBarra, tFondoBarra, null);

        Barra = new GUIStyle();
        Texturizar.Do(Barra, tBarra, null);

        FrontBarra = new GUIStyle();
        Texturizar.Do(FrontBarra, tFrontBarra, null);

        //ESCALADO BARRA CARGA

        sizeFullBarra.x = sizeFullBarra.x * _escala;
        sizeFullBarra.y = sizeFullBarra.y * _escala;

        sizeBarra.x = sizeBarra.x * _escala;
        sizeBarra.y = sizeBarra.y * _escala;

        espacioBarra.x = espacioBarra.x * _escala;
        espacioBarra.y = espacioBarra.y * _escala;

        //POSICIONAMIENTO BARRA CARGA

        posBarraFull = new Rect(_left, _top, sizeFullBarra.x, sizeFullBarra.y);
        // The fill sits inside the frame, offset by espacioBarra. At escala 2 the frame is
        // 500x150, and the fill starts 48,54 from left/top and is 398x42.
        posBarra = new Rect(_left + espacioBarra.x, _top + espacioBarra.y, sizeBarra.x, sizeBarra.y);

    }

    public void DrawBarra()
    {
        // With Tope at 0 or below, the fill keeps its full scaled width.
        if (Tope > 0)
        {
            // Actual 30 and Tope 120 give 0.25, so at escala 1 the fill is 49.75 wide. Values
            // below 0 clamp to 0 and values above Tope clamp to 1.
            float percentBar = (float)Actual / (float)Tope;
            if(Actual<0){percentBar = 0;}
            else if (Actual>Tope) { percentBar = 1; }

            posBarra.width = sizeBarra.x * percentBar;
        }

        // Drawn as background, then fill, then front, so the front overlay covers the fill.
        GUI.Label(posBarraFull, string.Empty, FondoBarra);
        GUI.Label(posBarra, string.Empty, Barra);
        GUI.Label(posBarraFull, string.Empty, FrontBarra);

    }
}
