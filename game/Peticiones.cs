using UnityEngine;

public static class Peticiones
{
    public static bool SolicitudCierre{ get; set; }
    public static bool ConfirmacionCierre { get; set; }
    //Estas dos propiedades son para la próxima versión, cuando se introduzca el botón back del móvil
    public static bool SolicitudBack { get; set; }
    public static bool ConfirmacionBack { get; set; }
    private static string _scenaObjetivo;
    private static int _numCargas;
    public static string ScenaObjetivo
    {
        get { return _scenaObjetivo; }
        // Every assignment counts as a load, even when it repeats the same scene. numCargas starts
        // at 0 and only grows.
        set { 
            _scenaObjetivo = value;
            _numCargas++;
        }
    }
    public static int numCargas
    {
        get { return _numCargas; }
    }
   
    
    public static bool AchievementCompleted
    {
        get;
        set;

    }
    public static bool ChallengeCompleted
        {
        get;set;
        }
}
