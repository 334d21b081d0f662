/*
 * Holds the achievement categories, tracks the achievement whose reward is active, and saves or
 * loads the whole set as an encrypted BinaryFormatter stream. CheckLogros refreshes four
 * categories through CategoriaLogros.ActualizarLogrosListado and passes itself in. Challenge
 * achievements are updated separately by UpdateChallenge, from GameState flags.
 * MarcarRecompensaUnica records the chosen achievement and spreads its reward flag to all five
 * categories, so every category must be set before it runs. Loading decrypts with Key.KeyArray,
 * deserializes through the Tipos binder, and copies the result's fields into this instance.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syvevo
{
    [Serializable()]
    public class Logroneitor
    {

        private CategoriaLogros _general;
        private CategoriaLogros _games;
        private CategoriaLogros _score;
        private CategoriaLogros _lore;
        private CategoriaLogros _challenge;

        private int _versionLogros;

        /// <summary>
        /// The achievement last passed to MarcarRecompensaUnica, or the one restored by a load.
        /// </summary>
        private Logro _recompensaActiva;

        // Los tipos que puede nombrar un fichero de logros al cargarlo
        private static readonly TiposGuardados Tipos = new TiposGuardados(typeof(Logroneitor), typeof(CategoriaLogros), typeof(Logro), typeof(System.Collections.Generic.List<Logro>), typeof(System.Collections.Generic.List<int>));

        public CategoriaLogros General
        {
            get { return _general; }
            set { _general = value; }
        }
        public CategoriaLogros Games
        {
            get { return _games; }
            set { _games = value; }
        }

        public CategoriaLogros Score
        {
            get { return _score; }
            set { _score = value; }
        }
        public CategoriaLogros Lore
        {
            get { return _lore; }
            set { _lore = value; }
        }
        public CategoriaLogros Challenge
        {
            get { return _challenge; }
            set { _challenge = value; }
        }

        public int VersionLogros
        {
            get { return _versionLogros; }
            set { _versionLogros = value; }
        }

        public Logro RecompensaActiva
        {
            get { return _recompensaActiva; }
            set { _recompensaActiva = value; }
        }



        public Logroneitor()
        {
        }

        /// <summary>
        /// A null category is skipped, and Challenge is not refreshed here; that is left to
        /// UpdateChallenge.
        /// </summary>
        public bool CheckLogros(GameState gameState)
        {
            bool retorno = false;
            
            if (_general != null)
              retorno =  _general.ActualizarLogrosListado(gameState, this);

            if (_games != null)
                retorno = _games.ActualizarLogrosListado(gameState, this) || retorno;
            
            if (_score != null)
                retorno = _score.ActualizarLogrosListado(gameState, this) || retorno;

            if (_lore != null)
                retorno = _lore.ActualizarLogrosListado(gameState, this) || retorno;

            return retorno;
        }

        /// <summary>
        /// Completion only goes one way: an achievement already completed keeps its flag and its
        /// first date even if Estado drops later. The date is the local date in the current
        /// culture's short format.
        /// </summary>
        private void MarcarChallenge(Logro logro)
        {
                if (!logro.Completado)
                {
                    logro.Completado = logro.Estado >= logro.Condicion;
                    if (logro.Completado)
                    {
                        logro.FechaPrimero = DateTime.Now.ToShortDateString();
                    }
                }
        }

        /// <summary>
        /// Each known ID maps one GameState flag to Estado 1 or 0, and MarcarChallenge compares
        /// that with Condicion, so a Condicion of 1 completes when the flag is true. IDs outside
        /// 301 to 307 are left as they are, and _challenge must not be null.
        /// </summary>
        public void UpdateChallenge(GameState gameState)
        {
            foreach (Logro logro in this._challenge.Logros)
            {

                switch (logro.IDLogro)
                {
                    case 301:
                        logro.Estado = gameState.BetaPlayed ? 1 : 0;
                        MarcarChallenge(logro);
                        break;

                    case 302:
                        logro.Estado = gameState.ChallengePortraitAce ? 1 : 0;
                        MarcarChallenge(logro);

                        break;

                    case 303:
                        logro.Estado = gameState.ChallengeClasicAce ? 1 : 0;
                        MarcarChallenge(logro);
                        break;
                    case 304:
                        logro.Estado = gameState.ChallengeTimeAce ? 1 : 0;
                        MarcarChallenge(logro);
                        break;

                    case 305:
                        logro.Estado = gameState.ChallengeBarrellRoll ? 1 : 0;
                        MarcarChallenge(logro);
                        break;
                    case 306:
                        logro.Estado = gameState.ChallengeSevenPoints ? 1 : 0;
                        MarcarChallenge(logro);
                        break;
                    case 307:
                        logro.Estado = gameState.ChallengeCloseMe ? 1 : 0;
                        MarcarChallenge(logro);
                        break;

                }

            }

        }

        /// <summary>
        /// A null category throws, after the earlier categories have already been updated.
        /// </summary>
        public void MarcarRecompensaUnica(Logro logro)
        {
            this._recompensaActiva = logro;
            _general.MarcarRecompensaUnica(logro);
            _games.MarcarRecompensaUnica(logro);
            _score.MarcarRecompensaUnica(logro);
            _lore.MarcarRecompensaUnica(logro);
            _challenge.MarcarRecompensaUnica(logro);
        }

        public Logroneitor( SerializationInfo info, StreamingContext ctxt)
        {
            _general = (CategoriaLogros)info.GetValue("General", typeof(CategoriaLogros));
            _games = (CategoriaLogros)info.GetValue("Games", typeof(CategoriaLogros));
            _score = (CategoriaLogros)info.GetValue("Score", typeof(CategoriaLogros));
            _lore = (CategoriaLogros)info.GetValue("Lore", typeof(CategoriaLogros));
            _challenge = (CategoriaLogros)info.GetValue("Challenge", typeof(CategoriaLogros));
            _recompensaActiva = (Logro)info.GetValue("RecompensaActiva", typeof(Logro));

            _versionLogros = (int)info.GetValue("VersionLogros", typeof(Logro));
        }

        public void GetObjectData( SerializationInfo info,  StreamingContext context)
        {
            info.AddValue("General", _general);
            info.AddValue("Games", _games);
            info.AddValue("Score", _score);
            info.AddValue("NumPaginasListado", _lore);
            info.AddValue("NumPaginasListado", _challenge);
            info.AddValue("Logro", _recompensaActiva);
            info.AddValue("VersionLogros", _recompensaActiva);
        }

        /// <summary>
        /// Uses the same scheme as ListaChampions: the whole object graph, categories and
        /// achievements included, is serialized, encrypted in one block call, and written to a
        /// newly created or truncated file.
        /// </summary>
        public void GuardarFicheroCifrado(FileInfo file)
        {
            byte[] keyArray = Key.KeyArray;

            FileStream fs =  file.Create();

            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, this);
            byte[] serializedArray = ms.ToArray();

            //Configuramos proveedor de criptografía RijndaelManaged.
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;

            rDel.Mode = System.Security.Cryptography.CipherMode.ECB;

            rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();

            byte[] resultArray = cTransform.TransformFinalBlock(serializedArray, 0, serializedArray.Length);

            fs.Write(resultArray, 0, resultArray.Length);
            fs.Close();

        }

        /// <summary>
        /// Copies references, not contents, so this instance then shares its categories and
        /// achievements with the deserialized object.
        /// </summary>
        private void AsignacionLogros(Logroneitor logroneitor)
        {
            this._general = logroneitor.General;
            this._games = logroneitor.Games;
            this._score = logroneitor.Score;
            this._lore = logroneitor.Lore;
            this._challenge = logroneitor.Challenge;
            this._recompensaActiva = logroneitor.RecompensaActiva;
            this._versionLogros = logroneitor.VersionLogros;
        } 

        /// <summary>
        /// A missing file does nothing. A decryption, deserialization or cast failure throws to the
        /// caller, and the fields stay as they were, since they are only assigned after a
        /// successful cast.
        /// </summary>
        public void CargarFicheroCifrado(FileInfo file)
        {
            if (file.Exists)
            {
                //Cargamos fichero en buffer y desencriptamos
                byte[] fileBuffer = System.IO.File.ReadAllBytes(file.FullName);
                byte[] keyArray = Key.KeyArray;

                    RijndaelManaged rDel = new RijndaelManaged();
                    rDel.Key = keyArray;
                    rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
                    rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                    ICryptoTransform cTransform = rDel.CreateDecryptor();


                    byte[] resultArray = cTransform.TransformFinalBlock(fileBuffer, 0, fileBuffer.Length);


                    MemoryStream ms = new MemoryStream(resultArray);

                    // Tipos names the five types that a stored achievement set may contain.
                    BinaryFormatter formatter = new BinaryFormatter() { Binder = Tipos };

                   Logroneitor lOut =(Logroneitor)formatter.Deserialize(ms);
                    ms.Close();

                   AsignacionLogros(lOut);
            }
        }

        /// <summary>
        /// Byte-array form of CargarFicheroCifrado; null input is ignored, and failures throw to
        /// the caller.
        /// </summary>
        public void CargarByteCifrado(byte[]entrada)
        {
            if (entrada != null)
            {
                byte[] keyArray = Key.KeyArray;

                RijndaelManaged rDel = new RijndaelManaged();
                rDel.Key = keyArray;
                rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
                rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                ICryptoTransform cTransform = rDel.CreateDecryptor();


                byte[] resultArray = cTransform.TransformFinalBlock(entrada, 0, entrada.Length);


                MemoryStream ms = new MemoryStream(resultArray);

                BinaryFormatter formatter = new BinaryFormatter() { Binder = Tipos };

                Logroneitor lOut = (Logroneitor)formatter.Deserialize(ms);
                ms.Close();

                AsignacionLogros(lOut);
            }
        }
    }
         
    /// <summary>
    /// Pairs a champion ID with a skin ID; the SerializationInfo constructor reads the same IdChamp
    /// and IdSkin keys that GetObjectData writes.
    /// </summary>
    class ParInt 
    {
        
        private int _idChamp;
        private int _idSkin;
        

        public int IDChamp
        {
            get { return _idChamp; }
            set { _idChamp = value; }
        }
        public int IDSkin
        {
            get { return _idSkin; }
            set { _idSkin = value; }
        }

        public ParInt(int idChamp, int idSkin)
        {
            _idChamp = idChamp;
            _idSkin = idSkin;
            
        }

        public ParInt(SerializationInfo info, StreamingContext ctxt)
        {
            _idChamp = (int)info.GetValue("IdChamp",typeof(int));
            _idSkin = (int)info.GetValue("IdSkin", typeof(int));
            
        }

        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IdChamp", _idChamp);
            info.AddValue("IdSkin", _idSkin);
            
        }

        #endregion
    }
}
