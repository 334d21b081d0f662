/*
 * Draws one achievement plate with Unity's immediate-mode GUI, one scaled plate height below the
 * top reference. The constructor fixes the scale and origin. LoadTexturesByQuality then chooses
 * textures from the "Calidad" preference and the Logro's progress ratio, and BuildPlate turns them
 * into GUI styles and screen rectangles. DrawPlate is called on every GUI pass and reads the
 * Logro's current state, so completion, progress and reward changes appear without rebuilding.
 */
using Syvevo;
using UnityEngine;

public class PlateMid
{
	/// <summary>
	/// Size in the 432-wide design space; BuildPlate multiplies it, and every pos/size vector
	/// below, by _escala in place.
	/// </summary>
	private Vector2 sizeFullPlate = new Vector2(432f, 200f);

	private GUIStyle _letraPequena;

	private GUIStyle _letraGrande;

	private int tope;

	private int actual;

	private int _left;

	private int _top;

	private float _escala;

	private Logro _logro;

	private Texture2D tPlate;

	private Texture2D tBronze;

	private Texture2D tSilver;

	private Texture2D tGold;

	private Texture2D tPlatinium;

	private Texture2D tDiamond;

	private Texture2D tVerde;

	private Texture2D tRosa;

	private Texture2D tTexto;

	private Texture2D tTextoSolved;

	private GUIStyle gPlate;

	private GUIStyle Chapa;

	private GUIStyle Texto;

	private GUIStyle Texto2;

	private GUIStyle _estiloLetra;

	private GUIStyle Verde;

	private GUIStyle Rosa;

	private Rect posPlate;

	private Rect chapa;

	private Rect texto;

	private Rect texto2;

	private Rect textoFecha;

	private Rect gema;

	private BarraCarga barra;

	private Vector2 posTexto = new Vector2(44f, 37f);

	private Vector2 posTexto2 = new Vector2(44f, 60f);

	private Vector2 sizeTexto2 = new Vector2(132f, 27f);

	private Vector2 posTextoFecha = new Vector2(190f, 60f);

	private Vector2 sizeTextoFecha = new Vector2(100f, 27f);

	private Vector2 sizeTexto = new Vector2(300f, 27f);

	private Vector2 posBarra = new Vector2(44f, 87f);

	private Vector2 sizeChapa = new Vector2(85f, 76f);

	private Vector2 posChapa = new Vector2(304f, 50f);

	private Vector2 posGema = new Vector2(339f, 135f);

	private Vector2 sizeGema = new Vector2(26f, 31f);

	public int Tope
	{
		get
		{
			return tope;
		}
		set
		{
			tope = value;
		}
	}

	public int Actual
	{
		get
		{
			return actual;
		}
		set
		{
			actual = value;
		}
	}

	public PlateMid(int top, int tamPlatex, Logro logro, GUIStyle letraGrande, GUIStyle letraPequena)
	{
		int anchoDiseno = 432;
		// Same 432-pixel design space as the other plates: 80% of tamPlatex, scaled by anchoPlate / 432.
		int anchoPlate = (int)(tamPlatex * 0.8f);
		int altoPlate = (int)(anchoPlate * 0.4629f);
		float escala = (float)anchoPlate / anchoDiseno;
		// One scaled plate height (anchoPlate × 0.4629, the 200/432 ratio) plus 60% of top; for example
		// anchoPlate 432 and top 100 give 199 + 60 = 259.
		_top = altoPlate + (int)(top * 0.6f);
		// The horizontal origin comes from Centrador.CentrarElemento, given the available width
		// and the plate width.
		_left = Centrador.CentrarElemento(tamPlatex, anchoPlate);
		_escala = escala;
		_letraGrande = letraGrande;
		_letraPequena = letraPequena;
		tope = 25;
		actual = 10;
		_logro = logro;
		// Order matters: BuildPlate styles the textures this call loads.
		LoadTexturesByQuality();
		BuildPlate();
	}

	private void LoadTexturesByQuality()
	{
		int calidad = PlayerPrefs.GetInt("Calidad");
		float progreso = 0f;
		if (_logro != null)
		{
			int condicion = _logro.Condicion;
			int estado = _logro.Estado;
			// Casting to float keeps the ratio fractional; with integers, 3 / 4 would be 0 rather
			// than 0.75.
			progreso = (float)estado / condicion;
		}
		tPlate = (Texture2D)Resources.Load("BarraCarga/" + calidad + "/plateMid");
		// At most one tier texture is loaded. Progress below 0.15 loads none; from there the bands
		// are bronze, silver at 0.3, gold at 0.45, platinium at 0.7 and diamond at 0.85. For
		// example, 3 of 4 gives 0.75 and loads platinium.
		if (!(progreso < 0.15f))
		{
			if (progreso < 0.3f)
			{
				tBronze = (Texture2D)Resources.Load("Logros/" + calidad + "/bronze");
			}
			else if (progreso < 0.45f)
			{
				tSilver = (Texture2D)Resources.Load("Logros/" + calidad + "/Silver");
			}
			else if (progreso < 0.7f)
			{
				tGold = (Texture2D)Resources.Load("Logros/" + calidad + "/Gold");
			}
			else if (progreso < 0.85f)
			{
				tPlatinium = (Texture2D)Resources.Load("Logros/" + calidad + "/platinium");
			}
			else
			{
				tDiamond = (Texture2D)Resources.Load("Logros/" + calidad + "/diamond");
			}
		}
		tVerde = (Texture2D)Resources.Load("BarraCarga/" + calidad + "/Verde");
		tRosa = (Texture2D)Resources.Load("BarraCarga/" + calidad + "/Rosa");
		string carpeta = string.Empty;
		// The folder follows completion: "g/" plus the "fs" overlay for completed achievements,
		// "n/" otherwise, with tTextoSolved left null.
		if (_logro != null && _logro.Completado)
		{
			carpeta = "g/";
			tTextoSolved = (Texture2D)Resources.Load("TextosLogros/" + carpeta + calidad + "/fs");
		}
		else
		{
			carpeta = "n/";
		}
		if (_logro != null && _logro.UriImgLogro != null)
		{
			tTexto = (Texture2D)Resources.Load("TextosLogros/" + carpeta + calidad + "/" + _logro.UriImgLogro);
		}
	}

	/// <summary>
	/// The scaling multiplies the fields in place, so the method must run once; it relies on
	/// textures already loaded.
	/// </summary>
	private void BuildPlate()
	{
		gPlate = new GUIStyle();
		Texturizar.Do(gPlate, tPlate, null);
		Chapa = new GUIStyle();
		Texture2D imgTexture = null;
		// Whichever tier texture is non-null becomes the badge style; none is set below 0.15
		// progress.
		if (tBronze != null)
		{
			imgTexture = tBronze;
		}
		if (tSilver != null)
		{
			imgTexture = tSilver;
		}
		if (tGold != null)
		{
			imgTexture = tGold;
		}
		if (tPlatinium != null)
		{
			imgTexture = tPlatinium;
		}
		if (tDiamond != null)
		{
			imgTexture = tDiamond;
		}
		Texturizar.Do(Chapa, imgTexture, null);
		Verde = new GUIStyle();
		Texturizar.Do(Verde, tVerde, null);
		Rosa = new GUIStyle();
		Texturizar.Do(Rosa, tRosa, null);
		Texto = new GUIStyle();
		Texturizar.Do(Texto, tTexto, null);
		Texto2 = new GUIStyle();
		Texturizar.Do(Texto2, tTextoSolved, null);
		sizeFullPlate.x *= _escala;
		sizeFullPlate.y *= _escala;
		posBarra.x *= _escala;
		posBarra.y *= _escala;
		sizeChapa.x *= _escala;
		sizeChapa.y *= _escala;
		posChapa.x *= _escala;
		posChapa.y *= _escala;
		sizeGema.x *= _escala;
		sizeGema.y *= _escala;
		posGema.x *= _escala;
		posGema.y *= _escala;
		sizeTexto.x *= _escala;
		sizeTexto.y *= _escala;
		posTexto.x *= _escala;
		posTexto.y *= _escala;
		sizeTexto2.x *= _escala;
		sizeTexto2.y *= _escala;
		posTexto2.x *= _escala;
		posTexto2.y *= _escala;
		sizeTextoFecha.x *= _escala;
		sizeTextoFecha.y *= _escala;
		posTextoFecha.x *= _escala;
		posTextoFecha.y *= _escala;
		// Screen positions are the plate origin plus each scaled offset; the bar takes integer
		// coordinates and the same scale.
		barra = new BarraCarga(_left + (int)posBarra.x, _top + (int)posBarra.y, _escala);
		posPlate = new Rect(_left, _top, sizeFullPlate.x, sizeFullPlate.y);
		chapa = new Rect(_left + posChapa.x, _top + posChapa.y, sizeChapa.x, sizeChapa.y);
		gema = new Rect(_left + posGema.x, _top + posGema.y, sizeGema.x, sizeGema.y);
		texto = new Rect(_left + posTexto.x, _top + posTexto.y, sizeTexto.x, sizeTexto.y);
		texto2 = new Rect(_left + posTexto2.x, _top + posTexto2.y, sizeTexto2.x, sizeTexto2.y);
		textoFecha = new Rect(_left + posTextoFecha.x, _top + posTextoFecha.y, sizeTextoFecha.x, sizeTextoFecha.y);
	}

	/// <summary>
	/// Dereferences _logro directly; DrawPlate performs the null check.
	/// </summary>
	private void InnerDrawPlate()
	{
		GUI.Label(texto, string.Empty, Texto);
		if (_logro.Completado)
		{
			GUI.Label(texto2, string.Empty, Texto2);
			// The large date font is used only on screens wider than 480 pixels.
			if (Screen.width > 480)
			{
				_estiloLetra = _letraGrande;
			}
			else
			{
				_estiloLetra = _letraPequena;
			}
			GUI.Label(textoFecha, _logro.FechaPrimero, _estiloLetra);
		}
		if (_logro.HasBarraProgreso)
		{
			// The bar's limits are refreshed from the Logro before each draw.
			barra.Tope = _logro.Condicion;
			barra.Actual = _logro.Estado;
			barra.DrawBarra();
		}
		GUI.Label(chapa, string.Empty, Chapa);
		// The reward button appears only when the achievement is completed and has a reward. It is
		// green while the reward is active and pink while inactive. A click toggles
		// RecompensaActiva and passes the Logro to Game.MarcarRecompensaUnica.
		if (_logro.HasRecompensa && _logro.Completado)
		{
			if (_logro.RecompensaActiva)
			{
				if (GUI.Button(gema, string.Empty, Verde))
				{
					_logro.RecompensaActiva = false;
					Game.MarcarRecompensaUnica(_logro);
				}
			}
			else if (GUI.Button(gema, string.Empty, Rosa))
			{
				_logro.RecompensaActiva = true;
				Game.MarcarRecompensaUnica(_logro);
			}
		}
	}

	/// <summary>
	/// Must run in OnGUI. It draws nothing for a null Logro; otherwise it draws the background, and
	/// the contents for IDLogro below 300, or above 300 once completed.
	/// </summary>
	public void DrawPlate()
	{
		if (_logro != null)
		{
			GUI.Label(posPlate, string.Empty, gPlate);
			if (_logro.IDLogro < 300)
			{
				InnerDrawPlate();
			}
			else if (_logro.Completado && _logro.IDLogro > 300)
			{
				InnerDrawPlate();
			}
		}
	}
}
