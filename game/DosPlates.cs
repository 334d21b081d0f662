/*
 * Pairs a top plate and a bottom plate built from the same top position, width and styles, each
 * with its own Logro, and draws the top one, then the bottom one.
 */
using UnityEngine;
using Syvevo;

public class DosPlates : APlate
{
	private PlateTop ptop;
	private PlateBot pbot;
	
	
	public DosPlates(int top, int sizePlatesX, Logro logroUp, Logro logroBot, GUIStyle letraGrande, GUIStyle letraPequena){
		
		ptop = new PlateTop(top, sizePlatesX, logroUp, letraGrande, letraPequena);
		pbot = new PlateBot(top, sizePlatesX, 1, logroBot, letraGrande, letraPequena);
	}
	

	
	private void Start() {

	}
	
	private void Update() {
	
	}
	
	public override void DrawPlates () {
		
		ptop.DrawPlate();
		pbot.DrawPlate();
	}
	
	

}
