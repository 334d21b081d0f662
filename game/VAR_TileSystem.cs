/*
 * Holds one tile's image, position, zoom and Unity placement; Start copies the tile position's X
 * and Y into public fields.
 */
using UnityEngine;

public class VAR_TileSystem : MonoBehaviour {
    public Texture2D Image { get; set; }
    public OMSTiles.Tiles.Posicion PosicionTile;
    public int Zoom;
    public double X;
    public double Y;
    public int K;
    public Vector3 UnityPos;

    // Use this for initialization
    void Start () {
        X = PosicionTile.X;
        Y = PosicionTile.Y;
    }
}
