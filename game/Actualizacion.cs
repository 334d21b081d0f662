/*
 * Loads the champion list from the encrypted "champions" text resource through
 * BajarListaChampions, then keeps the list and its count for callers to read through ListChampions
 * and NumChampions.
 */
using UnityEngine;
using System.IO;
using System;
using Syvevo;

[System.Serializable]
public class Actualizacion : MonoBehaviour {
	
	private const string RutaChampions = "http://ubuntuone.com/SHARE_ID";
	private FileInfo _fichero;
	private int _numChampions;
	private ListaChampions _listaChampions;

	public Actualizacion(){
	
		_listaChampions = null;
	
	}
	
	public ListaChampions ListChampions{
		
		get { return _listaChampions;}
		set { _listaChampions = value;}
		
	}
	
	public int NumChampions
		{
		get { return _numChampions;}
		set { _numChampions = value;}
		}
	
	/// <summary>
	/// Blocks until the WWW request finishes, then returns the response bytes on success and null
	/// on any error, whether or not it is a 404.
	/// </summary>
	private byte[] Fetch(string ruta)
		{
        Byte[] bytes;
		
		WWW www = new WWW(ruta); 
		
        while (!www.isDone) {}
		
		if (www.error != null)
			{
			if (www.error.Contains("404"))
				{
				bytes = null;
				}
			else
				{
				bytes = null;
				}
			
			}
		else
			{
			bytes = www.bytes;
			}
		
		return bytes;
		}
	
	public void BajarListaChampions()
		{
		
		TextAsset txt = (TextAsset)Resources.Load("champions");
			
			// If the resource is missing, both fields keep their current values, so ListChampions
			// stays null after construction.
			if(txt != null)
				{
				ListaChampions tmp = new ListaChampions();
				
				tmp.CargarByteCifrado(txt.bytes);
				_listaChampions = tmp;
				_numChampions = tmp.NumChampions;
				}
		
		
		}
}
