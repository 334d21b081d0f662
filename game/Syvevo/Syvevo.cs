/*
 * Holds a serializable record for one champion (two ids, a flag, a name and three URL strings) and
 * a static holder for a fixed byte array used as an encryption key. Each field is exposed through
 * a plain get/set property. GetObjectData writes all seven fields into a SerializationInfo under
 * fixed names, and the two-argument constructor reads them back under the same names, so the two
 * lists must change together.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace Syvevo
{
    [Serializable()]
    public class Champion
    {
        private int _idChampion;
        private int _idOriginal;
        private bool _skinOriginal;
        private string _nombreChampion;
        private string _urlPortrait;
        private string _urlLoadScreen;
        private string _urlArtwork;



        public int IdChampion
        {
            get { return _idChampion; }
            set { this._idChampion = value; }
        }
        /// <summary>
        /// Exposes _idOriginal; both serialization members store it under the name "IdOriginal"
        /// rather than this property's name.
        /// </summary>
        public int Original
        {
            get { return _idOriginal; }
            set { this._idOriginal = value; }
        }
        public bool SkinOriginal
        {
            get { return _skinOriginal; }
            set { this._skinOriginal = value; }
        }


        public string NombreChampion
        {
            get { return _nombreChampion; }
            set { this._nombreChampion = value; }
        }
        public string UrlPortrait
        {
            get { return _urlPortrait; }
            set { this._urlPortrait = value; }
        }
        public string UrlLoadScreen
        {
            get { return _urlLoadScreen; }
            set { this._urlLoadScreen = value; }
        }
        public string UrlArtwork
        {
            get { return _urlArtwork; }
            set { this._urlArtwork = value; }
        }

        //Constructor
        public Champion() { }
        //Deserealación
        public Champion (SerializationInfo info, StreamingContext ctxt)
	    {
            // Each name read here must match one written in GetObjectData; GetValue throws
            // SerializationException for an absent name, and each cast must match the stored type.
            this._idChampion = (int)info.GetValue("IdChampion", typeof(int));
            this._idOriginal = (int)info.GetValue("IdOriginal", typeof(int));
            this._skinOriginal = (bool)info.GetValue("SkinOriginal", typeof(bool));

            this._nombreChampion = (string)info.GetValue("NombreChampion", typeof(string));
            this._urlPortrait = (string)info.GetValue("UrlPortrait", typeof(string));
            this._urlLoadScreen = (string)info.GetValue("UrlLoadScreen", typeof(string));
            this._urlArtwork = (string)info.GetValue("UrlArtwork", typeof(string));
	    }

        //Serealización
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the seven names the deserializing constructor reads, one per field.
            info.AddValue("IdChampion", this._idChampion);
            info.AddValue("IdOriginal", this._idOriginal);
            info.AddValue("SkinOriginal", this._skinOriginal);

            info.AddValue("NombreChampion", this._nombreChampion);
            info.AddValue("UrlPortrait", this._urlPortrait);
            info.AddValue("UrlLoadScreen", this._urlLoadScreen);
            info.AddValue("UrlArtwork", this._urlArtwork);
        }
    }

    //Clase key que devuelve una llave secreta para encriptar.
    public static class Key
    {
        /// <summary>
        /// Built once, when Key is first used, from the UTF-8 bytes of a literal;
        /// ASCIIEncoding.UTF8 is the inherited Encoding.UTF8.
        /// </summary>
        private static readonly byte[] _keyArray = ASCIIEncoding.UTF8.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");

        public static byte[] KeyArray
        {
            // Returns the stored array itself, so every caller receives the same instance.
            get { return _keyArray; }
        }
    }
}
