/*
 * Draws a five-digit score panel near the top of the screen, using the same digit logic as the
 * bottom panel but with a different layout. Awake runs BuildMarcador, which scales by screen-width
 * tiers, places the panel from Centrador.CentrarElemento and 7.2% of the screen height, and loads
 * the digit and panel textures for the current quality. Each GUI pass updates the digit textures
 * only when the score has changed, then draws the panel and digits inside one group. Unlike the
 * bottom panel, it draws in every GUI pass, whatever the value of Escala.
 */
using UnityEngine;

using ObjectCache;
using System;

[System.Serializable]
public class MarcadorArriba : MonoBehaviour{
	public GUIStyle MarcadorCompleto;
	/// <summary>
	/// Read in every GUI pass. Setting it through Puntuacion is enough to change what is displayed.
	/// </summary>
	[SerializeField] private int puntuacion;
	[SerializeField] private int left;
	[SerializeField] private int top;
	[SerializeField] private float escala;
	
	private Texture2D[] numerosPuntuacion;
	private Texture2D[] numeros;
	private Rect[] marcadorRect;
	private Rect[] marcadorNumerosRect;

	/// <summary>
	/// Starts at -1 so the first GUI pass always fills the digit textures for a non-negative score.
	/// </summary>
	private int puntuacionOld=-1;
	
	private Vector2 sizeMarcador=new Vector2(409,68);
	private Vector2 sizeNumero=new Vector2(30,40);
	
	public int Puntuacion{
		get{return puntuacion;} 
		set{puntuacion=value;} 
	}
	
	public int Left {
		get {
			return left;
		}
		set {
			left = value;
		}
	}
	
	public int Top {
		get {
			return top;
		}
		set {
			top = value;
		}
	}
	
	public float Escala {
		get {
			return escala;
		}
		set {
			escala = value;
		}
	}

	/// <summary>
	/// Runs once, from Awake. The scale is multiplied in place, so a later read of Escala returns
	/// the tiered value. The layout is not rebuilt after a resize.
	/// </summary>
	private void BuildMarcador(){


		// Screens under 480 wide use 0.8 of the scale, those under 600 use 0.9, and all wider
		// screens use 1.2. With escala 1 at a width of 800, the panel becomes about 490x81.
		if (Screen.width < 480) {
						escala = escala * 0.8f;
				} else if (Screen.width < 600) {
						escala = escala * 0.9f;
				} else {
						escala = escala * 1.2f;		
				}





		double width = sizeMarcador.x * escala;		
		double height = sizeMarcador.y * escala;
		// Digits are not enlarged here, unlike the bottom panel. With escala 1.2 they are 36x48.
		double numwidth = sizeNumero.x * escala;
		double numheight = sizeNumero.y * escala;

		// Inspector values for left and top are overwritten. The x position comes from
		// Centrador.CentrarElemento, given the screen width and the panel width.
		this.left = Centrador.CentrarElemento (Screen.width, (int)width);
		this.top = (int)(Screen.height *  0.072f);
		
		// The slots are relative to the panel group and start 6% of the panel width apart. At a
		// panel width of 490.8 the top is 16 and the lefts are 161, 191, 220, 250 and 279.
		double numTop = height * 0.2009091f;
		double numLeftTres = 0.33f * width;
		double numLeftCuatro = 0.39f * width;
		double numLeftCinco = 0.45f * width;
		double numLeftSeis = 0.51f * width;
		double numLeftSiete = 0.57f * width;
		
		int numLeftTres_ = (int)numLeftTres;
		int numLeftCuatro_ = (int)numLeftCuatro;
		int numLeftCinco_ = (int)numLeftCinco;
		int numLeftSeis_ = (int)numLeftSeis;
		int numLeftSiete_ = (int)numLeftSiete;
		
		
		int numTopY = (int)numTop;
		int width1 = (int)width;
		int height1 = (int)height;	
		int numwidth1 = (int)numwidth;
		int numheight1 = (int)numheight;
		
		this.marcadorRect = new Rect[2];
		this.marcadorRect [0] = new Rect (this.left, this.top, width1, height1);
		
		// Sized to the panel at 0,0, so the background fills the group.
		this.marcadorRect [1] = new Rect (0, 0, width1, height1);
		
		
		this.marcadorNumerosRect = new Rect[5];
		this.marcadorNumerosRect [0] = new Rect (numLeftTres_, numTopY, numwidth1, numheight1);
		this.marcadorNumerosRect [1] = new Rect (numLeftCuatro_, numTopY, numwidth1, numheight1);
		this.marcadorNumerosRect [2] = new Rect (numLeftCinco_, numTopY, numwidth1, numheight1);
		this.marcadorNumerosRect [3] = new Rect (numLeftSeis_, numTopY, numwidth1, numheight1);
		this.marcadorNumerosRect [4] = new Rect (numLeftSiete_, numTopY, numwidth1, numheight1);
		
		
		this.numeros = new Texture2D[10];
		
		int quality = PlayerPrefs.GetInt ("Calidad");
		
		// The five slots are filled by CalcularNumeros before the first draw.
		this.numerosPuntuacion = new Texture2D[5];
		this.numeros [0] = (Texture2D)Resources.Load ("Marcador/" + quality + "/0");
		this.numeros [1] = (Texture2D)Resources.Load ("Marcador/" + quality + "/1");
		this.numeros [2] = (Texture2D)Resources.Load ("Marcador/" + quality + "/2");
		this.numeros [3] = (Texture2D)Resources.Load ("Marcador/" + quality + "/3");
		this.numeros [4] = (Texture2D)Resources.Load ("Marcador/" + quality + "/4");
		this.numeros [5] = (Texture2D)Resources.Load ("Marcador/" + quality + "/5");
		this.numeros [6] = (Texture2D)Resources.Load ("Marcador/" + quality + "/6");
		this.numeros [7] = (Texture2D)Resources.Load ("Marcador/" + quality + "/7");
		this.numeros [8] = (Texture2D)Resources.Load ("Marcador/" + quality + "/8");
		this.numeros [9] = (Texture2D)Resources.Load ("Marcador/" + quality + "/9");
		
		
		Texture2D tMarcadorCompleto = (Texture2D)Resources.Load ("Marcador/" + quality + "/marcador");
		this.MarcadorCompleto = new GUIStyle ();
		this.MarcadorCompleto.normal.background = tMarcadorCompleto;
		
		
	}
	/// <summary>
	/// Maps a digit to its texture. Values outside 0 to 8 show the texture for 9, including a
	/// leading part of 10 or more once the score reaches 100000.
	/// </summary>
	private void AsignaNumeros(int numero,int posicion){
		
		switch(numero)
		{
		case 0:
			this.numerosPuntuacion [posicion] = this.numeros [0];
			break;
			
		case 1:
			this.numerosPuntuacion [posicion] = this.numeros [1];
			break;
			
		case 2:
			this.numerosPuntuacion [posicion] = this.numeros [2];
			break;
			
		case 3:
			this.numerosPuntuacion [posicion] = this.numeros [3];
			break;
			
		case 4:
			this.numerosPuntuacion [posicion] = this.numeros [4];
			break;
			
		case 5:
			this.numerosPuntuacion [posicion] = this.numeros [5];
			break;
			
		case 6:
			this.numerosPuntuacion [posicion] = this.numeros [6];
			break;
			
		case 7:
			this.numerosPuntuacion [posicion] = this.numeros [7];
			break;
			
		case 8:
			this.numerosPuntuacion [posicion] = this.numeros [8];
			break;
			
		default:
			this.numerosPuntuacion [posicion] = this.numeros [9];
			break;
		}		
	}
	
	/// <summary>
	/// Splits the score into five decimal places, left to right. 40210 gives 4,0,2,1,0. An
	/// unchanged score skips the split.
	/// </summary>
	private void CalcularNumeros(){
		if (this.puntuacionOld != this.puntuacion) {
						int millar1 = this.puntuacion / 10000;					
						int rest1 = this.puntuacion % 10000;
						int millar2 = rest1 / 1000;
						
						int rest2 = rest1 % 1000;
						int centena = rest2 / 100;
						
						int rest3 = rest2 % 100;
						int decena = rest3 / 10;
						
						int unidad = rest3 % 10;
						
						this.AsignaNumeros (millar1, 0);
						this.AsignaNumeros (millar2, 1);
						this.AsignaNumeros (centena, 2);
						this.AsignaNumeros (decena, 3);
						this.AsignaNumeros (unidad, 4);
						this.puntuacionOld = this.puntuacion;
				}
		
	}
	private void DrawMarcador(){
		this.CalcularNumeros ();
		// The group makes the following rectangles relative to the panel's corner and clips them
		// to its bounds.
		GUI.BeginGroup (this.marcadorRect [0]);
		GUI.Label (this.marcadorRect [1], string.Empty, this.MarcadorCompleto);
		GUI.Label (this.marcadorNumerosRect [0], this.numerosPuntuacion [0]);
		GUI.Label (this.marcadorNumerosRect [1], this.numerosPuntuacion [1]);
		GUI.Label (this.marcadorNumerosRect [2], this.numerosPuntuacion [2]);
		GUI.Label (this.marcadorNumerosRect [3], this.numerosPuntuacion [3]);
		GUI.Label (this.marcadorNumerosRect [4], this.numerosPuntuacion [4]);
		GUI.EndGroup ();
	}
	
	void Start () {

	}
	void Update () {

	}

	
	void  Awake () {		
		this.BuildMarcador ();		
	}
	
	void OnGUI() {
		

			// No scale check here, so a zero scale still runs the draw with zero-sized rectangles.
			this.DrawMarcador ();
		
	}	
}
