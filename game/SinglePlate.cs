/*
 * Draws one achievement plate with immediate-mode GUI for a single Logro. The constructor loads
 * textures for the saved quality level and the Logro's progress, then builds styles and rectangles
 * once. DrawPlate repeats those draws on every GUI pass. Layout offsets are in pixels of a
 * 432-wide plate and are multiplied by a scale, so the plate spans 80% of the given width.
 * InnerDrawPlate adds the text images, completion date, progress bar, medal and a gem button that
 * toggles the Logro's reward.
 */
using UnityEngine;
using Syvevo;
public class SinglePlate {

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

	private Vector2 sizeFullPlate = new Vector2(432f, 200f);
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

	public SinglePlate(int top, int tamPlatex, Logro logro, GUIStyle letraGrande, GUIStyle letraPequena){
		int anchoOriginal = 432;
		// The plate takes 80% of the available width. For example, tamPlatex 540 gives anchoPlate
		// 432 and escala 1.0, while tamPlatex 270 gives 216 and escala 0.5.
		int anchoPlate = (int)(tamPlatex * 0.8f);
		float escala = (float)anchoPlate / (float)anchoOriginal;
		_top = top;
		_left = Centrador.CentrarElemento(tamPlatex, anchoPlate);
		_escala = escala;
		_letraGrande = letraGrande;
		_letraPequena = letraPequena;
		tope = 25;
		actual = 10;
		_logro = logro;
		LoadTexturesByQuality();
		BuildPlate();
	}

	public int Tope {
		get { return tope; }
		set { tope = value; }
	}

	public int Actual {
		get { return actual; }
		set { actual = value; }
	}

	private void LoadTexturesByQuality(){
		int calidad = PlayerPrefs.GetInt("Calidad");
		float progreso = 0f;
		if (_logro != null) {
			int condicion = _logro.Condicion;
			int estado = _logro.Estado;
			// This is float division, so a Condicion of zero gives an infinite or NaN ratio.
			// Either value fails every comparison below and falls into the diamond branch.
			progreso = (float)estado / (float)condicion;
		}
		tPlate = (Texture2D)Resources.Load("BarraCarga/" + calidad + "/plateUnique");
		// Below 0.15 no medal is loaded, so the medal style has no background. For example, Estado
		// 6 of Condicion 10 gives 0.6 and loads Gold.
		if (progreso < 0.15f) {
		} else if (progreso < 0.3f) {
			tBronze = (Texture2D)Resources.Load("Logros/" + calidad + "/bronze");
		} else if (progreso < 0.45f) {
			tSilver = (Texture2D)Resources.Load("Logros/" + calidad + "/Silver");
		} else if (progreso < 0.7f) {
			tGold = (Texture2D)Resources.Load("Logros/" + calidad + "/Gold");
		} else if (progreso < 0.85f) {
			tPlatinium = (Texture2D)Resources.Load("Logros/" + calidad + "/platinium");
		} else {
			tDiamond = (Texture2D)Resources.Load("Logros/" + calidad + "/diamond");
		}
		tVerde = (Texture2D)Resources.Load("BarraCarga/" + calidad + "/Verde");
		tRosa = (Texture2D)Resources.Load("BarraCarga/" + calidad + "/Rosa");
		// Without a Logro only the plate and gem textures exist, and both text textures stay null.
		if (_logro == null) {
			return;
		}
		string carpeta = string.Empty;
		// Completed achievements read their text image from the "g/" folder and also load the
		// solved-label image. Others read from "n/".
		if (_logro.Completado) {
			carpeta = "g/";
			tTextoSolved = (Texture2D)Resources.Load("TextosLogros/" + carpeta + calidad + "/fs");
		} else {
			carpeta = "n/";
		}
		if (_logro.UriImgLogro != null) {
			tTexto = (Texture2D)Resources.Load("TextosLogros/" + carpeta + calidad + "/" + _logro.UriImgLogro);
		}
	}

	private void BuildPlate(){
		gPlate = new GUIStyle();
		Texturizar.Do(gPlate, tPlate, null);

		Chapa = new GUIStyle();
		// At most one tier texture is loaded, so this chain picks whichever one is non-null.
		Texture2D medalla = null;
		if (tBronze != null) {
			medalla = tBronze;
		}
		if (tSilver != null) {
			medalla = tSilver;
		}
		if (tGold != null) {
			medalla = tGold;
		}
		if (tPlatinium != null) {
			medalla = tPlatinium;
		}
		if (tDiamond != null) {
			medalla = tDiamond;
		}
		Texturizar.Do(Chapa, medalla, null);

		Verde = new GUIStyle();
		Texturizar.Do(Verde, tVerde, null);
		Rosa = new GUIStyle();
		Texturizar.Do(Rosa, tRosa, null);
		Texto = new GUIStyle();
		Texturizar.Do(Texto, tTexto, null);
		Texto2 = new GUIStyle();
		Texturizar.Do(Texto2, tTextoSolved, null);

		// The layout vectors are scaled in place, so BuildPlate must run only once per instance. A
		// second call would scale them again.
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

		// Every element is offset from the plate's top-left corner. For example, at escala 0.5 the
		// medal sits at _left+152, _top+25 with size 42.5×38.
		barra = new BarraCarga(_left + (int)posBarra.x, _top + (int)posBarra.y, _escala);
		posPlate = new Rect(_left, _top, sizeFullPlate.x, sizeFullPlate.y);
		chapa = new Rect(_left + posChapa.x, _top + posChapa.y, sizeChapa.x, sizeChapa.y);
		gema = new Rect(_left + posGema.x, _top + posGema.y, sizeGema.x, sizeGema.y);
		texto = new Rect(_left + posTexto.x, _top + posTexto.y, sizeTexto.x, sizeTexto.y);
		texto2 = new Rect(_left + posTexto2.x, _top + posTexto2.y, sizeTexto2.x, sizeTexto2.y);
		textoFecha = new Rect(_left + posTextoFecha.x, _top + posTextoFecha.y, sizeTextoFecha.x, sizeTextoFecha.y);
	}

	/// <summary>
	/// This method reads _logro without a null check. It relies on DrawPlate having checked it
	/// first.
	/// </summary>
	public void InnerDrawPlate(){
		GUI.Label(texto, string.Empty, Texto);
		if (_logro.Completado) {
			GUI.Label(texto2, string.Empty, Texto2);
			// The date font switches on screen width: screens wider than 480 pixels use the large
			// style.
			if (Screen.width > 480) {
				_estiloLetra = _letraGrande;
			} else {
				_estiloLetra = _letraPequena;
			}
			GUI.Label(textoFecha, _logro.FechaPrimero, _estiloLetra);
		}
		// The bar is refreshed from the Logro's Condicion and Estado on every pass, before it is
		// drawn.
		if (_logro.HasBarraProgreso) {
			barra.Tope = _logro.Condicion;
			barra.Actual = _logro.Estado;
			barra.DrawBarra();
		}
		GUI.Label(chapa, string.Empty, Chapa);
		// The gem appears only for completed achievements that have a reward. Green shows it
		// active, pink inactive. A click flips RecompensaActiva and then passes the Logro to
		// Game.MarcarRecompensaUnica.
		if (_logro.HasRecompensa && _logro.Completado) {
			if (_logro.RecompensaActiva) {
				if (GUI.Button(gema, string.Empty, Verde)) {
					_logro.RecompensaActiva = false;
					Game.MarcarRecompensaUnica(_logro);
				}
			} else if (GUI.Button(gema, string.Empty, Rosa)) {
				_logro.RecompensaActiva = true;
				Game.MarcarRecompensaUnica(_logro);
			}
		}
	}

	public void DrawPlate(){
		if (_logro != null) {
			GUI.Label(posPlate, string.Empty, gPlate);
			// IDs below 300 always show their contents, and IDs above 300 only once completed. ID
			// 300 shows only the plate background.
			if (_logro.IDLogro < 300) {
				InnerDrawPlate();
			} else if (_logro.Completado && _logro.IDLogro > 300) {
				InnerDrawPlate();
			}
		}
	}
}
