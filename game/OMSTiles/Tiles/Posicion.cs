namespace OMSTiles.Tiles
{
    /// <summary>
    /// Posición de una tesela en la rejilla. Es un valor: una tesela sin posición asignada está en (0, 0).
    /// </summary>
    public struct Posicion
    {
        public int X;
        public int Y;
    }
}
