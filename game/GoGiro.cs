/*
 * Holds a GameObject together with an integer Giro, both set by the constructor and reassignable
 * afterwards.
 */
using UnityEngine;

public class GoGiro
{
    public GameObject GO
    {
        get;
        set;
    }
    public int Giro
    {
        get;
        set;
    }
    public GoGiro(GameObject go, int giro)
    {
        this.GO = go;
        this.Giro = giro;
    }

}
