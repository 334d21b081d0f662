using ObjectCache;

namespace OMSTiles.Tiles
{
    /// <summary>
    /// Una tesela: su posición, su nivel (el índice de su textura) y los bytes de su imagen, que la
    /// caché de disco guarda bajo un índice hecho de la posición y el nivel.
    /// </summary>
    public class Tile : ICacheableObject
    {
        public string name;
        public Posicion Posicion;
        public int ZoomLevel;

        private byte[] _imagen;

        public long GetIndex()
        {
            return ((long)ZoomLevel << 40) | ((long)Posicion.X << 20) | (long)Posicion.Y;
        }

        public object GetInfo()
        {
            return _imagen;
        }

        public void SetInfo(object info)
        {
            _imagen = (byte[])info;
        }
    }
}
