using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace ObjectCache
{
    /// <summary>
    /// Caché de objetos en disco por su índice. La información de cada objeto (los bytes de una imagen)
    /// se guarda en un fichero propio bajo la ruta dada; las entradas (CacheableObject: índice y nombre
    /// de fichero) se guardan en "nombre.idx", que LoadCache lee en la siguiente ejecución.
    /// </summary>
    public class DiskCache
    {
        private readonly string _ruta;
        private readonly string _nombre;
        private readonly int _maxMemoria;
        private readonly int _maxDisco;
        private readonly bool _cifrado;

        private readonly List<CacheableObject> _entradas = new List<CacheableObject>();
        private readonly List<CacheableObject> _enMemoria = new List<CacheableObject>();

        /// <param name="ruta">Carpeta de la caché.</param>
        /// <param name="nombre">Nombre de la caché, prefijo de sus ficheros.</param>
        /// <param name="maxMemoria">Entradas cuya información se queda en memoria.</param>
        /// <param name="maxDisco">Ficheros que se quedan en disco; al pasar de ahí se borra el más antiguo.</param>
        /// <param name="cifrado">Cifra los ficheros con ObjectCache.Key.</param>
        public DiskCache(string ruta, string nombre, int maxMemoria, int maxDisco, bool cifrado)
        {
            _ruta = ruta;
            _nombre = nombre;
            _maxMemoria = maxMemoria;
            _maxDisco = maxDisco;
            _cifrado = cifrado;
        }

        public void LoadCache()
        {
            _entradas.Clear();
            _enMemoria.Clear();
            FileInfo indice = new FileInfo(Path.Combine(_ruta, _nombre + ".idx"));
            if (!indice.Exists) return;

            using (FileStream fs = indice.OpenRead())
            {
                _entradas.AddRange((List<CacheableObject>)new BinaryFormatter().Deserialize(fs));
            }
            _entradas.RemoveAll(e => !File.Exists(Path.Combine(_ruta, e.NomFichero)));
        }

        public bool Exist(ICacheableObject o)
        {
            return Buscar(o.GetIndex()) != null;
        }

        public void InsertElement(ICacheableObject o)
        {
            Guardar(o);
        }

        public void ReplaceElement(ICacheableObject o)
        {
            Guardar(o);
        }

        /// <summary>
        /// Rellena o con la información guardada y lo devuelve; null si no está en la caché.
        /// </summary>
        public ICacheableObject GetInfo(ICacheableObject o)
        {
            CacheableObject entrada = Buscar(o.GetIndex());
            if (entrada == null) return null;

            if (entrada.GetInfo() == null)
            {
                byte[] datos = File.ReadAllBytes(Path.Combine(_ruta, entrada.NomFichero));
                entrada.SetInfo(_cifrado ? Transformar(datos, false) : datos);
                Recordar(entrada);
            }
            o.SetInfo(entrada.GetInfo());
            return o;
        }

        private CacheableObject Buscar(long index)
        {
            return _entradas.Find(e => e.GetIndex() == index);
        }

        private void Guardar(ICacheableObject o)
        {
            CacheableObject entrada = Buscar(o.GetIndex());
            if (entrada == null)
            {
                entrada = new CacheableObject(o.GetIndex(), _nombre + "_" + o.GetIndex() + ".bin");
                _entradas.Add(entrada);
            }
            byte[] datos = (byte[])o.GetInfo();
            File.WriteAllBytes(Path.Combine(_ruta, entrada.NomFichero), _cifrado ? Transformar(datos, true) : datos);
            entrada.SetInfo(datos);
            Recordar(entrada);

            while (_entradas.Count > _maxDisco)
            {
                File.Delete(Path.Combine(_ruta, _entradas[0].NomFichero));
                _enMemoria.Remove(_entradas[0]);
                _entradas.RemoveAt(0);
            }

            using (FileStream fs = File.Create(Path.Combine(_ruta, _nombre + ".idx")))
            {
                new BinaryFormatter().Serialize(fs, _entradas);
            }
        }

        // Solo las últimas entradas usadas guardan su información en memoria.
        private void Recordar(CacheableObject entrada)
        {
            _enMemoria.Remove(entrada);
            _enMemoria.Add(entrada);
            while (_enMemoria.Count > _maxMemoria)
            {
                _enMemoria[0].SetInfo(null);
                _enMemoria.RemoveAt(0);
            }
        }

        private static byte[] Transformar(byte[] datos, bool cifrar)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = Key.KeyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = cifrar ? rDel.CreateEncryptor() : rDel.CreateDecryptor();
            return cTransform.TransformFinalBlock(datos, 0, datos.Length);
        }
    }
}
