/*
 * Holds a player's saved progress (scores, unlock lists, per-mode game counts, best hit counts and
 * challenge flags) and stores it as an encrypted file or byte array. GuardarFicheroCifrado
 * serializes the instance with BinaryFormatter, which calls GetObjectData, then encrypts the
 * bytes. CargarFicheroCifrado and CargarByteCifrado reverse this: they decrypt, deserialize
 * through the special constructor under a type binder, and copy the loaded values into the current
 * instance with AsignacionVersionUno. The deserialization constructor picks which keys to read
 * from the stored Version number. CheckUnlock derives mode unlocks from the counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syvevo
{
    /// <summary>
    /// Because the class implements ISerializable, BinaryFormatter calls GetObjectData on save and
    /// the SerializationInfo constructor on load, so only the keys named in those two methods
    /// survive a round trip.
    /// </summary>
    [Serializable]
    public class GameState : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Version read back from a stream; the save path writes _versionRequerida instead, so this
        /// value is never written out directly.
        /// </summary>
        private int _version;
        /// <summary>
        /// Set only by the int constructor and never by loading, so each instance keeps its own; it
        /// becomes the saved Version key and decides how BetaPlayed is written.
        /// </summary>
        private int _versionRequerida;

        /// <summary>
        /// Saved in both layouts; the per-mode scores below exist only in the version 1 layout.
        /// </summary>
        private int _puntos;

        private int _puntosPortrait;
        private int _puntosClasic;
        private int _puntosTimeAttack;
        private int _puntosArtMode;
        private int _puntosLogros;

        // Acceso a los campeones desbloqueados
        private int _numUnlockedPortrait;
        /// <summary>
        /// Counts are stored separately from the lists, and nothing here keeps them equal to the
        /// list lengths; CheckUnlock reads _numUnlockedPortrait, not UnlockedPortrait.Count.
        /// </summary>
        private int _numUnlocked;
        private List<int> _unlockedPortrait;                // Campeones Desbloqueados
        private List<int> _availablePortrait;               // Cuales puedes desbloquear (a-ar)
        private List<int> _unlocked;                        // Campeones Desbloqueados
        private List<int> _availableLoading;                // Cuales puedes desbloquear (left o right)

        // Resultados Jugar
        private int _games;
        private int _gamesWon;
        private int _gamesPortrait;
        private int _gamesPortraitWon;
        private int _gamesNormal;
        private int _gamesNormalWon;
        private int _gamesTime;
        private int _gamesTimeWon;
        private int _gamesArt;
        private int _gamesArtWon;

        private bool _betaPlayed;
        private bool _unlockChampions;
        private bool _unlockClasicMode;
        private bool _unlockTimeAttack;

        private int _lastGameMode;

        /// <summary>
        /// Ids that Logro.UpdateStatus merges into list-based achievements; neither saved nor
        /// copied when loading.
        /// </summary>
        private List<int> _lastSolvedState;

        /// <summary>
        /// Best hit counts per mode; through the properties they can only grow.
        /// </summary>
        private int _aciertosPortrait;
        private int _aciertosNormal;
        private int _aciertosTime;

        // Si ha conseguido los challenge
        private bool _challengeBarrellRoll;
        private bool _challengeSevenPoints;
        private bool _challengeCloseMe;
        private bool _challengePortraitAce;
        private bool _challengeClasicAce;
        private bool _challengeTimeAce;

        /// <summary>
        /// Public fields that are neither serialized nor copied by AsignacionVersionUno, so they
        /// keep the values set on this instance.
        /// </summary>
        public bool TouchPointOne;
        public bool TouchPointTwo;
        public bool TouchPointThree;
        public bool TouchPointQuad;
        public bool TouchPointFive;
        public bool TouchPointSix;
        public bool TouchPointSeven;

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public int Puntos
        {
            get { return _puntos; }
            set { _puntos = value; }
        }
        public int PuntosPortrait 
        {
            get { return _puntosPortrait; }
            set { _puntosPortrait = value; }
        }
        public int PuntosClasic
        {
            get { return _puntosClasic; }
            set { _puntosClasic = value; }
        }
        public int PuntosTimeAttack
        {
            get { return _puntosTimeAttack; }
            set { _puntosTimeAttack = value; }
        }
        public int PuntosLogros
        {
            get { return _puntosLogros; }
            set { _puntosLogros = value; }
        }

        /// <summary>
        /// The list properties hand out and take the list reference itself, so a caller that
        /// changes the returned list changes this state.
        /// </summary>
        public List<int> Unlocked
        {
            get { return _unlocked; }
            set { _unlocked = value; }
        }
        public List<int> AvailableLoading
        {
            get { return _availableLoading; }
            set { _availableLoading = value; }
        }
        public List<int> UnlockedPortrait
        {
            get { return _unlockedPortrait; }
            set { _unlockedPortrait = value; }
        }
        public List<int> AvailablePortrait
        {
            get { return _availablePortrait; }
            set { _availablePortrait = value; }
        }

        public int NumUnlocked
        {
            get { return _numUnlocked; }
            set { _numUnlocked = value; }
        }
        public int NumUnlockedPortrait
        {
            get { return _numUnlockedPortrait; }
            set { _numUnlockedPortrait = value; }
        }
        public int Games
        {
            get { return _games; }
            set { _games = value; }
        }
        public int GamesWon
        {
            get { return _gamesWon; }
            set { _gamesWon = value; }
        }
        public int GamesPortrait
        {
            get { return _gamesPortrait; }
            set { _gamesPortrait = value; }
        }
        public int GamesPortraitWon
        {
            get { return _gamesPortraitWon; }
            set { _gamesPortraitWon = value; }
        }
        public int GamesNormal
        {
            get { return _gamesNormal; }
            set { _gamesNormal = value; }
        }
        public int GamesNormalWon
        {
            get { return _gamesNormalWon; }
            set { _gamesNormalWon = value; }
        }
        public int GamesTime
        {
            get { return _gamesTime; }
            set { _gamesTime = value; }
        }
        public int GamesTimeWon
        {
            get { return _gamesTimeWon; }
            set { _gamesTimeWon = value; }
        }
        public int GamesArt
        {
            get { return _gamesArt; }
            set { _gamesArt = value; }
        }
        public int GamesArtWon
        {
            get { return _gamesArtWon; }
            set { _gamesArtWon = value; }
        }

        public int LastGameMode
        {
            get { return _lastGameMode; }
            set { _lastGameMode = value; }
        }

        public List<int> LastSolvedState
        {
            get { return _lastSolvedState; }
            set { _lastSolvedState = value; }
        }

        /// <summary>
        /// Keeps the maximum: with 12 stored, setting 9 leaves 12 and setting 15 stores 15. Loading
        /// writes the backing field directly, so a loaded value can be lower.
        /// </summary>
        public int AciertosPortrait
        {
            get { return _aciertosPortrait; }
            set 
            {
                if (value > _aciertosPortrait)
                {
                    _aciertosPortrait = value;
                }
            }
        }
        public int AciertosNormal
        {
            get { return _aciertosNormal; }
            set 
            {
                if (value > _aciertosNormal)
                {
                    _aciertosNormal = value;
                }
            }
        }
        public int AciertosTime
        {
            get { return _aciertosTime; }
            set 
            {
                if (value > _aciertosTime)
                {
                    _aciertosTime = value;
                }
            }
        }

        public bool BetaPlayed
        {
            get { return _betaPlayed; }
            set { _betaPlayed = value; }
        }
        public bool UnlockChampions
        {
            get { return _unlockChampions; }
            set { _unlockChampions = value; }
        }
        public bool UnlockClasicMode
        {
            get { return _unlockClasicMode; }
            set { _unlockClasicMode = value; }
        }
        public bool UnlockTimeAttack
        {
            get { return _unlockTimeAttack; }
            set { _unlockTimeAttack = value; }
        }

        public bool ChallengeBarrellRoll
        {
            get { return _challengeBarrellRoll; }
            set { _challengeBarrellRoll = value; }
        }
        public bool ChallengeSevenPoints
        {
            get { return _challengeSevenPoints; }
            set { _challengeSevenPoints = value; }
        }
        public bool ChallengeCloseMe
        {
            get { return _challengeCloseMe; }
            set { _challengeCloseMe = value; }
        }
        public bool ChallengePortraitAce
        {
            get { return _challengePortraitAce; }
            set { _challengePortraitAce = value; }
        }
        public bool ChallengeClasicAce
        {
            get { return _challengeClasicAce; }
            set { _challengeClasicAce = value; }
        }
        public bool ChallengeTimeAce
        {
            get { return _challengeTimeAce; }
            set { _challengeTimeAce = value; }
        }

        // Constructor de cuando se guarda
        public GameState(int version)
        {
            // Lists and other fields stay at their defaults, so the lists are null until a load or
            // a setter fills them.
            _puntos = 0;
            // This number is written as the Version key on every save from this instance.
            _versionRequerida = version;
        }

        /// <summary>
        /// Reads the seven keys of the version 0 layout; SerializationInfo.GetValue throws
        /// SerializationException when a key is absent, so a stream missing any of them fails to
        /// load.
        /// </summary>
        private void VersionCero(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            _puntos = (int)info.GetValue("Puntos", typeof(int));
            _numUnlocked = (int)info.GetValue("NumUnlocked", typeof(int));
            _unlocked = (List<int>)info.GetValue("Unlocked", typeof(List<int>));
            _games = (int)info.GetValue("Games", typeof(int));
            _unlockChampions = (bool)info.GetValue("UnlockChampions", typeof(bool));
            _unlockTimeAttack = (bool)info.GetValue("UnlockTimeAttack", typeof(bool));
            _betaPlayed = (bool)info.GetValue("BetaPlayed", typeof(bool));
        }

        /// <summary>
        /// Runs the version 0 reads first, so a version 1 stream must contain every key of both
        /// layouts.
        /// </summary>
        private void VersionUno(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            VersionCero(info, ctxt);

            _puntosPortrait = (int)info.GetValue("PuntosPortrait", typeof(int));
            _puntosClasic = (int)info.GetValue("PuntosClasic", typeof(int));
            _puntosTimeAttack = (int)info.GetValue("PuntosTimeAttack", typeof(int));
            _puntosLogros = (int)info.GetValue("PuntosLogros", typeof(int));

            _numUnlockedPortrait = (int)info.GetValue("NumUnlockedPortrait", typeof(int));
            _unlockedPortrait = (List<int>)info.GetValue("UnlockedPortrait", typeof(List<int>));
            _availableLoading = (List<int>)info.GetValue("AvailableLoading", typeof(List<int>));
            _availablePortrait = (List<int>)info.GetValue("AvailablePortrait", typeof(List<int>));

            _gamesWon = (int)info.GetValue("GamesWon", typeof(int));
            _gamesPortrait = (int)info.GetValue("GamesPortrait", typeof(int));
            _gamesPortraitWon = (int)info.GetValue("GamesPortraitWon", typeof(int));
            _gamesNormal = (int)info.GetValue("GamesNormal", typeof(int));
            _gamesNormalWon = (int)info.GetValue("GamesNormalWon", typeof(int));
            _gamesTime = (int)info.GetValue("GamesTime", typeof(int));
            _gamesTimeWon = (int)info.GetValue("GamesTimeWon", typeof(int));
            _gamesArt = (int)info.GetValue("GamesArt", typeof(int));
            _gamesArtWon = (int)info.GetValue("GamesArtWon", typeof(int));
            _unlockClasicMode = (bool)info.GetValue("UnlockClasicMode", typeof(bool));
            
            _aciertosPortrait = (int)info.GetValue("AciertosPortrait", typeof(int));
            _aciertosNormal = (int)info.GetValue("AciertosNormal", typeof(int));
            _aciertosTime = (int)info.GetValue("AciertosTime", typeof(int));
            
            _challengeBarrellRoll = (bool)info.GetValue("ChallengeBarrellRoll", typeof(bool));
            _challengeSevenPoints = (bool)info.GetValue("ChallengeSevenPoints", typeof(bool));
            _challengeCloseMe = (bool)info.GetValue("ChallengeCloseMe", typeof(bool));
            _challengePortraitAce = (bool)info.GetValue("ChallengePortraitAce", typeof(bool));
            _challengeClasicAce = (bool)info.GetValue("ChallengeClasicAce", typeof(bool));
            _challengeTimeAce = (bool)info.GetValue("ChallengeTimeAce", typeof(bool));
        }

        public GameState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Only two stored versions are read: 0 takes the short key set and 1 the full set. Any
            // other number reads nothing beyond Version and leaves all other fields at their
            // defaults.
            _version = (int)info.GetValue("Version", typeof(int));

            if (_version == 0)
                VersionCero(info, ctxt);
            if (_version == 1)
                VersionUno(info, ctxt);

            if (_version < _versionRequerida)
            {
                _numUnlocked = 0;
                _unlocked = new List<int>();
            }
        }

        /// <summary>
        /// Always writes the full version 1 key set, whatever the version number. LastSolvedState,
        /// LastGameMode and the TouchPoint fields get no key here.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The key name and each key below must match the strings read by VersionCero and
            // VersionUno, or a later load throws.
            info.AddValue("Version", _versionRequerida);
            info.AddValue("Puntos", _puntos);
            info.AddValue("Games", _games);
            info.AddValue("NumUnlocked", _numUnlocked);
            info.AddValue("Unlocked", _unlocked);
            info.AddValue("UnlockChampions", _unlockChampions);
            info.AddValue("UnlockTimeAttack", _unlockTimeAttack);
            // For example, an instance made with GameState(0) writes Version 0 and BetaPlayed true
            // regardless of the stored flag.
            if (_versionRequerida < 1)
                info.AddValue("BetaPlayed", true);
            else
                info.AddValue("BetaPlayed", _betaPlayed);

            info.AddValue("PuntosPortrait", _puntosPortrait);
            info.AddValue("PuntosClasic", _puntosClasic);
            info.AddValue("PuntosTimeAttack", _puntosTimeAttack);
            info.AddValue("PuntosLogros", _puntosLogros);

            info.AddValue("NumUnlockedPortrait", _numUnlockedPortrait);
            info.AddValue("UnlockedPortrait", _unlockedPortrait);
            info.AddValue("AvailablePortrait", _availablePortrait);
            info.AddValue("AvailableLoading", _availableLoading);

            info.AddValue("GamesWon", _gamesWon);
            info.AddValue("GamesPortrait", _gamesPortrait);
            info.AddValue("GamesPortraitWon", _gamesPortraitWon);
            info.AddValue("GamesNormal", _gamesNormal);
            info.AddValue("GamesNormalWon", _gamesNormalWon);
            info.AddValue("GamesTime", _gamesTime);
            info.AddValue("GamesTimeWon", _gamesTimeWon);
            info.AddValue("GamesArt", _gamesArt);
            info.AddValue("GamesArtWon", _gamesArtWon);
            
            info.AddValue("AciertosPortrait", _aciertosPortrait);
            info.AddValue("AciertosNormal", _aciertosNormal);
            info.AddValue("AciertosTime", _aciertosTime);
            info.AddValue("UnlockClasicMode", _unlockClasicMode);

            info.AddValue("ChallengeBarrellRoll", _challengeBarrellRoll);
            info.AddValue("ChallengeSevenPoints", _challengeSevenPoints);
            info.AddValue("ChallengeCloseMe", _challengeCloseMe);
            info.AddValue("ChallengePortraitAce", _challengePortraitAce);
            info.AddValue("ChallengeClasicAce", _challengeClasicAce);
            info.AddValue("ChallengeTimeAce", _challengeTimeAce);
        }
        /// <summary>
        /// Overwrites the given file with this state serialized and then encrypted with AES in ECB
        /// mode; the key comes from Key.KeyArray and must have a valid AES length (16, 24 or 32
        /// bytes), or setting it throws CryptographicException.
        /// </summary>
        public void GuardarFicheroCifrado(FileInfo file)
        {
            // Lo primero es sacar la clave
            var clave = Key.KeyArray;

            // FileInfo.Create makes the file or truncates an existing one before anything is
            // written.
            FileStream miFichero = file.Create();
            MemoryStream flujoMemoria = new MemoryStream();
            BinaryFormatter formateador = new BinaryFormatter();
            // Serializing this instance goes through GetObjectData, so only its keys end up in the
            // buffer.
            formateador.Serialize(flujoMemoria, this);
            byte[] algoAEncriptar = flujoMemoria.ToArray();

            // Mode, padding and key must stay identical to the two load methods, or their
            // decryption fails. ECB uses no IV, so nothing besides the ciphertext needs to be
            // stored.
            RijndaelManaged rijndael = new RijndaelManaged()
            {
                Key = clave,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            ICryptoTransform encriptador = rijndael.CreateEncryptor();
            // The whole buffer is encrypted in one call. PKCS7 always adds padding up to the next
            // 16-byte block: 1000 serialized bytes become 1008, and 1008 become 1024.
            byte[] outArray = encriptador.TransformFinalBlock(algoAEncriptar,
                0, algoAEncriptar.Length);

            miFichero.Write(outArray, 0, outArray.Length);
            miFichero.Close();
        }

        /// <summary>
        /// Copies the version 0 fields, including the loaded Version, from a freshly deserialized
        /// instance into this one.
        /// </summary>
        private void AsignacionVersionCero(GameState aux)
        {
            _version = aux.Version;
            _puntos = aux.Puntos;
            _games = aux.Games;
            _numUnlocked = aux.NumUnlocked;
            // Assigns the reference, so this instance then holds the same list object as aux.
            _unlocked = aux.Unlocked;
            _unlockChampions = aux.UnlockChampions;
            _unlockTimeAttack = aux.UnlockTimeAttack;
            _betaPlayed = aux.BetaPlayed;
        }

        /// <summary>
        /// Copies every field that the version 1 layout saves. _versionRequerida, LastSolvedState,
        /// LastGameMode and the TouchPoint fields are not copied and keep their current values on
        /// this instance.
        /// </summary>
        private void AsignacionVersionUno(GameState aux)
        {
            // Runs the version 0 copy first; fields a version 0 stream lacked arrive here as aux's
            // defaults (zero, false or null) and replace this instance's values.
            AsignacionVersionCero(aux);

            _puntosPortrait = aux.PuntosPortrait;
            _puntosClasic = aux.PuntosClasic;
            _puntosTimeAttack = aux.PuntosTimeAttack;
            _puntosLogros = aux.PuntosLogros;

            _numUnlockedPortrait = aux.NumUnlockedPortrait;
            _unlockedPortrait = aux.UnlockedPortrait;
            _availablePortrait = aux.AvailablePortrait;
            _availableLoading = aux.AvailableLoading;

            _gamesWon = aux.GamesWon;
            _gamesTime = aux.GamesTime;
            _gamesPortrait = aux.GamesPortrait;
            _gamesPortraitWon = aux.GamesPortraitWon;
            _gamesNormal = aux.GamesNormal;
            _gamesNormalWon = aux.GamesNormalWon;
            _gamesTime = aux.GamesTime;
            _gamesTimeWon = aux.GamesTimeWon;
            _gamesArt = aux.GamesArt;
            _gamesArtWon = aux.GamesArtWon;
            
            _aciertosPortrait = aux.AciertosPortrait;
            _aciertosNormal = aux.AciertosNormal;
            _aciertosTime = aux.AciertosTime;
            _unlockClasicMode = aux.UnlockClasicMode;

            _challengeBarrellRoll = aux.ChallengeBarrellRoll;
            _challengeSevenPoints = aux.ChallengeSevenPoints;
            _challengeCloseMe = aux.ChallengeCloseMe;
            _challengePortraitAce = aux.ChallengePortraitAce;
            _challengeClasicAce = aux.ChallengeClasicAce;
            _challengeTimeAce = aux.ChallengeTimeAce;
        }

        /// <summary>
        /// Loads state saved by GuardarFicheroCifrado into this instance in place, so existing
        /// references to it see the new values.
        /// </summary>
        public void CargarFicheroCifrado(FileInfo file)
        {
            // A missing file is not an error: the method returns and leaves every field unchanged.
            if (file.Exists)
            {
                // Cargo el fichero y lo desencripto
                var array = File.ReadAllBytes(file.FullName);

                var clave = Key.KeyArray;

                RijndaelManaged rijndael = new RijndaelManaged()
                {
                    Key = clave,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };
                ICryptoTransform desencriptador = rijndael.CreateDecryptor();
                // Throws CryptographicException when the length is not a multiple of 16 or the
                // padding check fails, as with a different key; nothing has been assigned by then.
                byte[] outArray = desencriptador.TransformFinalBlock(array, 0, array.Length);

                MemoryStream memoria = new MemoryStream(outArray);

                // The binder limits which types the stream may instantiate; see TiposPermitidos.
                var serializador = new BinaryFormatter() { Binder = new TiposPermitidos() };

                // Deserializing builds a separate GameState through the SerializationInfo
                // constructor, which has its own _versionRequerida of zero; only the fields copied
                // below reach this instance.
                GameState estado = (GameState)serializador.Deserialize(memoria);

                // After this point the loaded values replace the current ones through
                // AsignacionVersionUno.
                memoria.Close();

                // Le asigno los valores
                AsignacionVersionUno(estado);
            }
        }

        /// <summary>
        /// Same decrypt, deserialize and copy steps as CargarFicheroCifrado, but for bytes already
        /// in memory; a null array is ignored and leaves the state as it was.
        /// </summary>
        public void CargarByteCifrado(byte[] entrada)
        {
            if (entrada != null)
            {
                var clave = Key.KeyArray;

                RijndaelManaged rijndael = new RijndaelManaged()
                {
                    Key = clave,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };
                ICryptoTransform desencriptador = rijndael.CreateDecryptor();
                byte[] outArray = desencriptador.TransformFinalBlock(entrada, 0, entrada.Length);

                MemoryStream memoria = new MemoryStream(outArray);

                var serializador = new BinaryFormatter() { Binder = new TiposPermitidos() };

                GameState estado = (GameState)serializador.Deserialize(memoria);

                memoria.Close();

                AsignacionVersionUno(estado);
            }
        }

        // Solo se admiten los tipos que forman parte de la partida guardada
        private sealed class TiposPermitidos : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Resolves each type name in the stream. The assembly name is ignored, and only two
            /// types are accepted: this class by full name and List&lt;int&gt; by its generic name
            /// prefix.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(GameState).FullName)
                    return typeof(GameState);
                // Matches on a prefix because the full generic name continues with assembly
                // details after the element type.
                if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[System.Int32,", StringComparison.Ordinal))
                    return typeof(List<int>);

                // Throwing here aborts Deserialize, and because the copy into this instance
                // happens after it, a rejected stream changes nothing.
                throw new System.Runtime.Serialization.SerializationException("Tipo no permitido: " + typeName);
            }
        }

        /// <summary>
        /// Sets unlock flags when the progress thresholds are met and returns 0 (nothing new), 1
        /// (classic mode) or 2 (time attack).
        /// </summary>
        public int CheckUnlock(int totalChamps)
        {
            // Para desbloquear los elementos no sencillos
            int nuevosDesbloqueados = 0;

            // Integer division: with 110 champions the bar is 55, so 56 portrait unlocks are
            // needed; 111 also gives 55. When this branch runs, the time attack check is skipped
            // in that call.
            if (_numUnlockedPortrait > (totalChamps / 2) && !_unlockClasicMode)
            {
                // Base 110/2 -> 55
                nuevosDesbloqueados = 1;
                _unlockClasicMode = true;
            }
            else
            {
                // An exact match, so this rule fires only when CheckUnlock runs while the count is
                // exactly 10.
                if (_gamesPortrait == 10 && !_unlockClasicMode)
                {
                    nuevosDesbloqueados = 1;
                    UnlockClasicMode = true;
                }

                // Reached after the classic check, so when both unlock in the same call the result
                // is 2. For example, _gamesPortrait at 20 unlocks time attack here.
                if ((_gamesNormal == 10 || _gamesPortrait == 20) && !_unlockTimeAttack)
                {
                    nuevosDesbloqueados = 2;
                    UnlockTimeAttack = true;
                }
            }

            return nuevosDesbloqueados;
        }
    }
}
