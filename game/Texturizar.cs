/*
 * Sets a GUIStyle's normal and hover backgrounds; hover defaults to null.
 */
using UnityEngine;
public static class Texturizar{
	
	public static void Do(GUIStyle estilo , Texture2D normal, Texture2D hover = null){
    
	estilo.normal.background = normal;
	estilo.hover.background = hover;
	}

}
