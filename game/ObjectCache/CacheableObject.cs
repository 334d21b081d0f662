/*
 * Wraps a fixed index, a payload object and a file-name string behind ICacheableObject. Custom
 * serialization writes only the index and file name, so the payload is always null after a round
 * trip and must be set again with SetInfo.
 */
using System;
using System.Runtime.Serialization;

namespace ObjectCache
{
    [Serializable]
    internal class CacheableObject : ICacheableObject, ISerializable
    {
        private readonly long _index;
        private object _info;
        private string _nomFichero;

        internal CacheableObject()
        {
            _index = 0;
            _nomFichero = "";
            _info = null;
        }

        internal CacheableObject(long index)
        {
            _index = index;
            _nomFichero = "";
        }

        internal CacheableObject(long index, object info)
        {
            _index = index;
            _nomFichero = "";
            _info = info;
        }

        /// <summary>
        /// The payload stays null here and in the index-only constructor.
        /// </summary>
        internal CacheableObject(long index, string nomFichero)
        {
            _index = index;
            _nomFichero = nomFichero;
        }

        /// <summary>
        /// Reads back only the two values that GetObjectData writes, using the same key names;
        /// renaming a key on one side breaks deserialization.
        /// </summary>
        internal CacheableObject(SerializationInfo info, StreamingContext ctxt)
        {
            _index = (long)info.GetValue("Index", typeof(long));
            _nomFichero = (string)info.GetValue("NomFichero", typeof(string));
        }

        public string NomFichero
        {
            get { return _nomFichero; }
            set { _nomFichero = value; }
        }

        #region Miembros de ICacheableObject

        public long GetIndex()
        {
            return _index;
        }

        public object GetInfo()
        {
            return _info;
        }

        public void SetInfo(object info)
        {
            _info = info;
        }

        #endregion

        #region Miembros de ISerializable

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Index", _index);
            info.AddValue("NomFichero", _nomFichero);
        }

        #endregion

        #region System.Object
        public override string ToString()
        {
            // Index 5 with NomFichero "a.dat" yields "5 F:a.dat".
            return _index + " F:" + NomFichero;
        }

        #endregion
    }
}
