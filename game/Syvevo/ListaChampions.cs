/*
 * Keeps the champion cards in one hashtable, builds a second table holding only the original-skin
 * champions, and hands out random unlock picks drawn from it. _championsOriginal is filled by
 * FillOriginales or by a load; SortOriginales rekeys it by alphabetical position and downloads
 * each portrait to a local folder. The unlock helpers take a list of current IDs plus a pool of
 * available IDs, return a new list with one, two or five random additions, and remove the picks
 * from the caller's pool in place. State is saved and loaded as a BinaryFormatter stream encrypted
 * with Rijndael under Key.KeyArray, ECB mode and PKCS7 padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syvevo
{
    [Serializable()]
	public class ListaChampions
	{
		/// <summary>
		/// ExtenderParaDesbloquear indexes this table with an int ID, so a card is found there only
		/// when it is stored under its boxed int ID.
		/// </summary>
		private Hashtable	_champions;
        /// <summary>
        /// Holds only original-skin champions: FillOriginales keys them by Original, and
        /// SortOriginales rekeys them 0 to n-1 in name order.
        /// </summary>
        private Hashtable   _championsOriginal;
		private int			_numChampions;
		private int			_numCards;

        /// <summary>
        /// Set true by the serialization constructor and by a load that finds a non-null original
        /// table; a failed load leaves it unchanged.
        /// </summary>
        private bool        _readOk;

 		public Hashtable Champions
		{
			get{ return _champions; }
			set{ _champions = value; }
		}

        public Hashtable ChampionsOriginal
        {
            get { return _championsOriginal; }
            set { _championsOriginal = value; }
        }

		public int NumCards
		{
			get{ return _numCards; }
			set{ _numCards = value; }
		}

		public int NumChampions
		{
			get{ return _numChampions; }
			set{ _numChampions = value; }
		}

        public bool ReadOk
        {
            get { return _readOk; }
            set { _readOk = value; }
        }

        /// <summary>
        /// Created lazily by the picking methods and skipped by the formatter, so a loaded instance
        /// builds a new one on first use.
        /// </summary>
        [NonSerialized] private Random rnd;

        // Los tipos que puede nombrar un fichero de campeones al cargarlo
        private static readonly TiposGuardados Tipos = new TiposGuardados(typeof(ListaChampions), typeof(Hashtable), typeof(Champion));


		/// <summary>
		/// Both tables start empty, so FillOriginales and the picking methods can run before any
		/// load.
		/// </summary>
		public ListaChampions()
		{
            _champions = new Hashtable();
            _championsOriginal = new Hashtable();
		}

		public ListaChampions (SerializationInfo info, StreamingContext ctxt)
		{
			_champions		= (Hashtable)info.GetValue("Champions", typeof(Hashtable));
			_numChampions	= (int)info.GetValue("NumChampions", typeof(int));
			_numCards		= (int)info.GetValue("NumCards", typeof(int));
            _championsOriginal = (Hashtable)info.GetValue("ChampionsOriginal", typeof(Hashtable));
            _readOk          = true;
		}


        public void FillOriginales()
        {
            // A load can assign null to this table, which is why it is recreated here.
            if (this._championsOriginal == null) this._championsOriginal = new Hashtable();

            foreach (DictionaryEntry entry in this.Champions)
            {
               Champion champ = entry.Value as Champion;
               if (champ == null) continue;
               if (!champ.SkinOriginal) continue;
               // Hashtable.Add throws ArgumentException when two original skins share the same
               // Original value, or when an earlier call already added that key.
               _championsOriginal.Add(champ.Original, champ);
            }
        }


		//Ordena la lista de campeones originales por su nombre (lexicográficamente) y luego la indexa acorde a la nueva ordenación.
		public void SortOriginales()
		{

			//Get sorted list
			SortedList<string, Champion> sortList = new SortedList<string, Champion>();
			// SortedList.Add throws on a repeated key, so original champion names must be unique.
			foreach(DictionaryEntry entry in _championsOriginal)
			{
				Champion champ = entry.Value as Champion;
				if(champ != null)
				sortList.Add(champ.NombreChampion, champ);
			}

			//Clear original Hash
			_championsOriginal.Clear();
            // Portraits are written into this folder, each named after its IdChampion plus .png.
            string path = "C:\\Champions\\";


			//Indexate

			foreach(KeyValuePair<string, Champion> champ in sortList)
			{
				// IndexOfKey gives the alphabetical position: names Ahri, Brand and Zed get keys
				// 0, 1 and 2, which FillCuarentaPortraits later turns back into champions.
				int sortIndex = sortList.IndexOfKey(champ.Key);
				_championsOriginal.Add(sortIndex, champ.Value);

                // Each download is synchronous, so a network error throws out of the loop with the
                // table only partly rebuilt.
                WebClient client = new WebClient();
                client.DownloadFile(champ.Value.UrlPortrait, path + champ.Value.IdChampion + ".png");

			}
		}

		//ExtenderParaDesbloquear

        private List<int> ExtenderParaDesbloquear(List<int> actuales)
        {
            List<int> retorno = new List<int>();

            foreach (int champ in actuales)
            {
                Champion champPortrait = _champions[champ] as Champion;

                foreach (DictionaryEntry entry in _champions)
                {
                    Champion champActual = entry.Value as Champion;
                    if (champPortrait != null && champActual != null && champPortrait.Original == champActual.Original)
                        retorno.Add(champActual.IdChampion);

                }

            }

            return retorno;
        }

        /// <summary>
        /// Devuelve una lista con las cartas de todos los skins que tiene un tipo de campeón dado.
        /// </summary>
        /// <param name="numChampion">ID del tipo de campeón</param>
        public List<Champion> GetChampionLoading(int numChampion)
        {
            List<Champion> retorno = new List<Champion>();

            foreach (DictionaryEntry entry in _champions)
            {
                Champion champ = entry.Value as Champion;
                // Every value in _champions must be a Champion here, because champ is dereferenced
                // without a check.
                if (champ.Original == numChampion) retorno.Add(champ);
            }

            return retorno;
        }

		//Modos de desbloqueo
		public List<int> FillCuarentaPortraits()
		{
			// Picks up to 40 distinct IDs at random from the original table, or all of them when
			// there are fewer. An empty table gives rnd.Next(0), which is 0, and the loop never
			// runs, so the result is empty.
			int totalOrigen = _championsOriginal.Count;
			// The keys are copied into an ArrayList so that a random position can be mapped to a
			// key.
			ArrayList claves = new ArrayList(_championsOriginal.Keys);
			int completado = 0;
			List<int> retorno = new List<int>();
			
			if(rnd==null)
				rnd = new Random();

			int index = rnd.Next(totalOrigen);

			while(completado < 40 && completado < totalOrigen)
			{
				Champion champ = _championsOriginal[claves[index]] as Champion;
			
				// Redraws until it reaches a champion that has not been chosen yet; with 30 of 50
				// already taken, a draw succeeds 20 times in 50.
				while(champ == null || retorno.Contains(champ.IdChampion))
				{
					index  = rnd.Next(totalOrigen);
					champ = _championsOriginal[claves[index]] as Champion;
				}
			
				if(champ!=null)
				{
					retorno.Add(champ.IdChampion);
					completado++;
				}
			}

			return retorno;
		}
		
		/// <summary>
		/// Returns the IDs of original champions that are not in actuales, in hashtable order; this
		/// is the kind of pool the More methods draw from.
		/// </summary>
		public List<int> FillAvailablePortraits(List<int> actuales)
		{
			List<int> retorno = new List<int>();

			foreach(DictionaryEntry entry in _championsOriginal)
			{
				Champion champ = entry.Value as Champion;
				if(champ!=null && !actuales.Contains(champ.IdChampion) )
					retorno.Add(champ.IdChampion);
			}
	
			return retorno;
		}

		/// <summary>
		/// Returns a copy of actuales plus one random ID from available, and removes that ID from
		/// the caller's available list. With an empty pool, it returns actuales itself rather than
		/// a copy.
		/// </summary>
		public List<int> OneMorePortrait(List<int> actuales, List<int> available)
		{
			if(rnd==null)
				rnd = new Random();
			
			int index = 0;
			int i=0;
			List<int> retorno = new List<int>(actuales);

			if(available.Count>0)
			{
				while(i<1)
				{
					index  = rnd.Next(available.Count);
					int num = available[index] ;
					retorno.Add(num);
					// Remove drops only the first occurrence, so a repeated ID in the pool can be
					// drawn again.
					available.Remove(num);
					// TrimExcess only shrinks capacity and leaves the contents unchanged.
					available.TrimExcess();
					i++;
				}
			
				return retorno;
			}
			else
			return actuales;
		}

		/// <summary>
		/// Adds up to two picks and stops once the result would exceed the original table's size:
		/// with 10 originals and 9 current IDs, the first pick makes 10, then 10 + 1 &gt; 10 ends
		/// the loop, so only one is added.
		/// </summary>
		public List<int> TwoMorePortraits(List<int> actuales, List<int> available)
		{
			if(rnd==null)
				rnd = new Random();
			
			int index = 0;
			int i = 0;
			List<int> retorno = new List<int>(actuales);

			if(available.Count>0)
			{
				while(i<2)
				{
					if(retorno.Count+i>_championsOriginal.Count )
						break;

					index  = rnd.Next(available.Count);
					int num = available[index] ;
					retorno.Add(num);
					available.Remove(num);
					available.TrimExcess();
					i++;
				}

				return retorno;
			}
			else
			return actuales;
		}


		/// <summary>
		/// Adds up to five picks, stopping as soon as the pool is empty, so a pool of 3 yields 3.
		/// </summary>
		public List<int> FiveMorePortraits(List<int> actuales, List<int> available)
		{
			if(rnd==null)
				rnd = new Random();
			
			int index = 0;
			int i=0;
			List<int> retorno = new List<int>(actuales);

			if(available.Count>0)
			{
				while(i<5)
				{
					if(available.Count==0)
						break;

					index  = rnd.Next(available.Count);
					int num = available[index] ;
					retorno.Add(num);
					available.Remove(num);
					available.TrimExcess();
					i++;
				}
				
				return retorno;
			}
			else
			return actuales;
		}


		/// <summary>
		/// Appends to entradaLoading each ID from entradaPortrait that it lacks, and returns that
		/// same list object, so the caller's list is changed; repeats already in entradaLoading
		/// stay.
		/// </summary>
		public List<int> SincronizarLista(List<int> entradaLoading, List<int> entradaPortrait)
		{
			
			foreach(int num in entradaPortrait)
			{
				if(!entradaLoading.Contains(num))
				{
					entradaLoading.Add(num);
				}
			}
			
			return entradaLoading;
			
		}  
     
        /// <summary>
        /// Expands the portrait IDs to every skin of the same champions, then drops those already
        /// in clasicMode; repeats from the expansion carry through.
        /// </summary>
        public List<int>AvailableForClasicMode(List<int>portraitMode, List<int>clasicMode)
        {

            List<int> portraitExtended = ExtenderParaDesbloquear(portraitMode);

            List<int>retorno = new List<int>();

            foreach(int idCard in portraitExtended)
            {

               if (!clasicMode.Contains(idCard))
                   retorno.Add(idCard);
            }

            return retorno;
        }
        
        
		//Modos de desbloqueo
		public List<int> OneMoreLoading(List<int> actuales, List<int> available)
		{
			if(rnd==null)
				rnd = new Random();
			
			int index = 0;
			int i=0;
			List<int> retorno = new List<int>(actuales);

			if(available.Count>0)
			{
				while(i<1)
				{
					index  = rnd.Next(available.Count);
					int num = available[index] ;
					retorno.Add(num);
					available.Remove(num);
					available.TrimExcess();
					i++;
				}
				
				return retorno;
			}
			else
			return actuales;
		}

		/// <summary>
		/// Up to two picks; here the stop condition is an empty pool, not the size of the original
		/// table.
		/// </summary>
		public List<int> TwoMoreLoading(List<int> actuales, List<int> available)
		{
			if(rnd==null)
				rnd = new Random();
			
			int index = 0;
			int i = 0;
			List<int> retorno = new List<int>(actuales);

			if(available.Count>0)
			{
				while(i<2)
				{
					if(available.Count==0)
						break;

					index  = rnd.Next(available.Count);
					int num = available[index] ;
					retorno.Add(num);
					available.Remove(num);
					available.TrimExcess();
					i++;
				}

				return retorno;
			}
			else
			return actuales;
		}


		/// <summary>
		/// Up to five picks, ending early when the pool runs out.
		/// </summary>
		public List<int> FiveMoreLoading(List<int> actuales, List<int> available)
		{
			if(rnd==null)
				rnd = new Random();
			
			int index = 0;
			int i=0;
			List<int> retorno = new List<int>(actuales);

			if(available.Count>0)
			{
				while(i<5)
				{
					if(available.Count==0)
						break;

					index  = rnd.Next(available.Count);
					int num = available[index] ;
					retorno.Add(num);
					available.Remove(num);
					available.TrimExcess();
					i++;
				}
				
				return retorno;
			}
			else
			return actuales;
		}

        /// <summary>
        /// Writes the four keys the serialization constructor reads; _readOk is not written, and
        /// that constructor sets it to true.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        	info.AddValue("Champions",_champions);
			info.AddValue("NumChampions",_numChampions);
			info.AddValue("NumCards",_numCards);
            info.AddValue("ChampionsOriginal", _championsOriginal);
        }

        /// <summary>
        /// Serializes this instance to memory, encrypts the bytes in a single TransformFinalBlock
        /// call, and writes them to a newly created or truncated file.
        /// </summary>
        public void GuardarFicheroCifrado(FileInfo file)
        {
            byte[] keyArray = Key.KeyArray;

            FileStream fs = file.Create();

            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, this);
            byte[] serializedArray = ms.ToArray();

            //Configuramos proveedor de criptografía RijndaelManaged.
            RijndaelManaged rDel = new RijndaelManaged();
            // The load methods set the same key, mode and padding, which decryption needs in order
            // to succeed.
            rDel.Key = keyArray;

            rDel.Mode = System.Security.Cryptography.CipherMode.ECB;

            rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();

            // PKCS7 pads up to the 16-byte Rijndael block, so 100 serialized bytes become 112, and
            // a length already divisible by 16 gains one full block.
            byte[] resultArray = cTransform.TransformFinalBlock(serializedArray, 0, serializedArray.Length);

            fs.Write(resultArray, 0, resultArray.Length);
            fs.Close();

        }


        /// <summary>
        /// Does nothing when the file is missing. A decryption error throws out of the method,
        /// while a deserialization or cast error is swallowed and leaves the current fields
        /// untouched.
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
                // Type resolution during deserialization goes through Tipos, which is built from
                // the three listed types.
                BinaryFormatter formatter = new BinaryFormatter() { Binder = Tipos };
                try
                {
                    ListaChampions lOut = (ListaChampions)formatter.Deserialize(ms);
                    
                    this._champions = lOut.Champions;
                    this._numChampions = lOut.NumChampions;
                    this._numCards = lOut.NumCards;
                    this._championsOriginal = lOut.ChampionsOriginal;

                    // A load counts as good only when the original table came back non-null.
                    this._readOk = this._championsOriginal == null ? false : true;
                }
                catch (Exception ex) { }

                ms.Close();
            }
        }


        /// <summary>
        /// Same as CargarFicheroCifrado, but decrypts a byte array already in memory; null input
        /// does nothing.
        /// </summary>
        public void CargarByteCifrado(byte[] entrada)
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
                try
                {
                    ListaChampions lOut = (ListaChampions)formatter.Deserialize(ms);

                    this._champions = lOut.Champions;
                    this._numChampions = lOut.NumChampions;
                    this._numCards = lOut.NumCards;
                    this._championsOriginal = lOut.ChampionsOriginal;

                    this._readOk = this._championsOriginal == null ? false : true;
                }
                catch (Exception ex) { }

                ms.Close();
            }
        }
	}
}
