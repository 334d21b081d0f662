using System;
using ObjectCache;
//Para poder utilizar el objeto caché


public class ImagenGame : ICacheableObject 
{
	private long _idChamp;
		private Byte[] _imgChamp;
	
	public ImagenGame(int idChamp, Byte[] imgChamp)
		{
		_idChamp = idChamp;
		_imgChamp = imgChamp;
		}

    /// <summary>
    /// Leaves the image bytes null until SetInfo supplies them.
    /// </summary>
    public ImagenGame(int idChamp)
    {
        _idChamp = idChamp;
    }

	//Cumplimos los requisitos de la interface caché
	#region ICacheable members
		public long GetIndex() {
		///Lo único que devolvemos es el entero identificador del champion
		return _idChamp;
		}
	
		public object GetInfo()
		{
		//Lo único que hacemos es devolver los bytes de la imagen
		return _imgChamp;
		}
	
	public void SetInfo(object info)
		{
		// Anything other than a byte array or null throws InvalidCastException.
		_imgChamp = (Byte[]) info;
		}
	#endregion
	
	}
