/*
 * Draws a five-digit score panel near the bottom of the screen using Unity's immediate-mode GUI.
 * Awake runs BuildMarcador, which adjusts the scale, places the panel and its five digit slots,
 * and loads the digit textures and the panel texture for the current quality setting. Each GUI
 * pass, DrawMarcador splits the score into digits only when it has changed since the last split,
 * then draws the panel with the digits inside one group. Nothing is drawn while Escala is 0.
 */
using UnityEngine;

using ObjectCache;
using System;

[System.Serializable]
public class Marcador : MonoBehaviour{
	public GUIStyle MarcadorCompleto;
	/// <summary>
	/// Set in the inspector or through Puntuacion. A new value is picked up in the next GUI pass.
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
	
	/// <summary>
	/// Base pixel sizes of the panel and of one digit before scaling.
	/// </summary>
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
	/// Runs once, from Awake. A later change to Escala, Left or Top does not move or resize what
	/// was laid out here.
	/// </summary>
	private void BuildMarcador(){
		
		// Narrow screens shrink the scale in place, so the Escala property returns the reduced
		// value afterwards. A scale of 0 stays 0 and keeps the panel hidden.
		if (Screen.width < 480) {
						escala=escala*0.7f;
		}


		double width = sizeMarcador.x*escala;		
		double height = sizeMarcador.y*escala;
		// Digits get an extra factor of 1.5. With escala 1 they are 45x60 inside a 409x68 panel.
		double numwidth=sizeNumero.x*escala*1.5f;
		double numheight=sizeNumero.y*escala*1.5f;
		
		// Any left or top set in the inspector is overwritten here with 55% of the screen width
		// and 94% of the screen height.
		this.left = (int)(Screen.width * 0.55f);
		this.top =(int)(Screen.height * 0.94f);

		// Digit slot offsets are relative to the panel, because DrawMarcador draws them inside a
		// GUI group. With escala 1, the top is 6 and the lefts are 130, 163, 196, 229 and 261, so
		// the slots start 33 pixels apart.
		double numTop =height*0.10090909f;

		double numLeftTres=0.32f*width;
		double numLeftCuatro=0.40f*width;
		double numLeftCinco=0.48f*width;
		double numLeftSeis=0.56f*width;
		double numLeftSiete=0.64f*width;

		int numLeftTres_=(int)numLeftTres;
		int numLeftCuatro_=(int)numLeftCuatro;
		int numLeftCinco_=(int)numLeftCinco;
		int numLeftSeis_=(int)numLeftSeis;
		int numLeftSiete_=(int)numLeftSiete;

				
		int numTopY=(int)numTop;
		int width1 = (int)width;
		int height1 = (int)height;	
		int numwidth1 = (int)numwidth;
		int numheight1 = (int)numheight;
		
		this.marcadorRect = new Rect[2];
		this.marcadorRect [0] = new Rect (this.left, this.top,width1,height1);		
		
		// The same size at 0,0 so the background fills the group exactly.
		this.marcadorRect [1] = new Rect (0,0,width1,height1);
		
		
		this.marcadorNumerosRect = new Rect[5];
		this.marcadorNumerosRect [0] = new Rect (numLeftTres_, numTopY,numwidth1,numheight1);
		this.marcadorNumerosRect [1] = new Rect (numLeftCuatro_, numTopY,numwidth1,numheight1);
		this.marcadorNumerosRect [2] = new Rect (numLeftCinco_, numTopY,numwidth1,numheight1);
		this.marcadorNumerosRect [3] = new Rect (numLeftSeis_, numTopY,numwidth1,numheight1);
		this.marcadorNumerosRect [4] = new Rect (numLeftSiete_, numTopY,numwidth1,numheight1);
		
		
		this.numeros = new Texture2D[10];
		
		int quality = PlayerPrefs.GetInt ("Calidad");
		
		
		// The five slots are filled by CalcularNumeros before the first draw.
		this.numerosPuntuacion = new Texture2D[5];
		this.numeros[0]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/0");
		this.numeros[1]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/1");
		this.numeros[2]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/2");
		this.numeros[3]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/3");
		this.numeros[4]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/4");
		this.numeros[5]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/5");
		this.numeros[6]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/6");
		this.numeros[7]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/7");
		this.numeros[8]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/8");
		this.numeros[9]  = (Texture2D)Resources.Load ("Marcador/"+quality+"/9");
		
		
		Texture2D tMarcadorCompleto = (Texture2D)Resources.Load ("Marcador/"+quality+"/marcador");
		this.MarcadorCompleto = new GUIStyle ();
		this.MarcadorCompleto.normal.background = tMarcadorCompleto;
		
		
	}
	/// <summary>
	/// Maps a digit to its texture for one slot. Any value outside 0 to 8 falls to the default and
	/// shows the texture for 9. A negative digit, or a leading part of 10 or more once the score
	/// reaches 100000, displays as 9.
	/// </summary>
	private void AsignaNumeros(int numero,int posicion){

			switch(numero)
			{
			case 0:
				this.numerosPuntuacion[posicion] = this.numeros[0];
				break;
				
			case 1:
				this.numerosPuntuacion[posicion] = this.numeros[1];
				break;
				
			case 2:
				this.numerosPuntuacion[posicion] = this.numeros[2];
				break;
				
			case 3:
				this.numerosPuntuacion[posicion] = this.numeros[3];
				break;
				
			case 4:
				this.numerosPuntuacion[posicion] = this.numeros[4];
				break;
				
			case 5:
				this.numerosPuntuacion[posicion] = this.numeros[5];
				break;
				
			case 6:
				this.numerosPuntuacion[posicion] = this.numeros[6];
				break;
				
			case 7:
				this.numerosPuntuacion[posicion] = this.numeros[7];
				break;
				
			case 8:
				this.numerosPuntuacion[posicion] = this.numeros[8];
				break;
				
			default:
				this.numerosPuntuacion[posicion] = this.numeros[9];
				break;
			}		
	}
	
	/// <summary>
	/// Splits the score into ten-thousands, thousands, hundreds, tens and units, left to right.
	/// 12345 gives 1,2,3,4,5, and 7 gives 0,0,0,0,7. An unchanged score skips the work.
	/// </summary>
	private void CalcularNumeros(){
		if (this.puntuacionOld != this.puntuacion) {
						int millar1 = this.puntuacion / 10000;					
						int rest1=this.puntuacion % 10000;
						int millar2=rest1 / 1000;

						int rest2=rest1 % 1000;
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
		// BeginGroup makes the following rectangles relative to the panel's corner and clips them
		// to it. EndGroup must close it in the same pass.
		GUI.BeginGroup (this.marcadorRect [0]);
		GUI.Label (this.marcadorRect [1], string.Empty, this.MarcadorCompleto);
		GUI.Label (this.marcadorNumerosRect [0],this.numerosPuntuacion [0]);
		GUI.Label (this.marcadorNumerosRect [1],this.numerosPuntuacion [1]);
		GUI.Label (this.marcadorNumerosRect [2],this.numerosPuntuacion [2]);
		GUI.Label (this.marcadorNumerosRect [3],this.numerosPuntuacion [3]);
		GUI.Label (this.marcadorNumerosRect [4],this.numerosPuntuacion [4]);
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
		// A zero scale hides the score without disabling the component.
		if (this.Escala != 0) {
			this.DrawMarcador ();		
				}
	}	
}
