/*
 * Groups three achievement plates built from the same top position, width and fonts, each drawn by
 * its own plate class. DrawPlates draws them in top, middle, bottom order.
 */
using UnityEngine;
using Syvevo;
public class TresPlates : APlate {
	
	private PlateTop ptop;
	private PlateMid pmid;
	private PlateBot pbot;

	public TresPlates(int top, int sizePlatesX, Logro logroTop, Logro logroMid, Logro logroBot, GUIStyle letraGrande , GUIStyle letraPequena)
	{
		ptop = new PlateTop(top , sizePlatesX , logroTop , letraGrande , letraPequena);
		pmid = new PlateMid(top , sizePlatesX , logroMid , letraGrande ,letraPequena);
		pbot = new PlateBot(top , sizePlatesX , 2 , logroBot , letraGrande , letraPequena);
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public override void DrawPlates ()
	{
		ptop.DrawPlate();
		pmid.DrawPlate();
		pbot.DrawPlate();
	}

}
