/*
 * Abstract base whose subclasses implement DrawPlates to draw their plates.
 */
using UnityEngine;
using Syvevo;

public abstract class APlate 
{
	public abstract void DrawPlates();
}
