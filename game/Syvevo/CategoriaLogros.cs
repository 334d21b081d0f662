/*
 * Holds one category of achievements and splits its list into display pages of three. Assigning
 * Logros recomputes the full-page count and the leftover count, so those two values match the list
 * only when the list is replaced through the property, not when it is edited in place.
 * ActualizarLogrosListado asks each achievement to refresh itself against a GameState and the
 * owning Logroneitor, and reports whether any became newly completed. MarcarRecompensaUnica
 * spreads one achievement's reward flag across the category. The SerializationInfo constructor and
 * GetObjectData use the same five keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syvevo
{
    [Serializable()]
    public class CategoriaLogros
    {
        private int _idCategoria;
        private string _nombreListado;
        private List<Logro> _logros;
        
        /// <summary>
        /// Number of full pages of three achievements; with 8 achievements this is 2.
        /// </summary>
        private int _numPaginasListado;
        /// <summary>
        /// Achievements left over after the full pages; with 8 achievements this is 2, so a third,
        /// partial page holds two.
        /// </summary>
        private int _remPaginasListado;

        public int IDCategoria
        {
            get { return _idCategoria; }
            set { _idCategoria = value; }
        }

        public string NombreListado
        {
            get { return _nombreListado; }
            set { _nombreListado = value; }
        }

        public List<Logro> Logros
        {
            get { return _logros; }
            set 
            { 
                _logros = value;
                // Count is read at once, so assigning null throws here.
                _numPaginasListado = _logros.Count / 3;
                _remPaginasListado = _logros.Count % 3;
            }
        }

        public int NumPaginasListado
        {
            get { return _numPaginasListado; }
        }

        public int RemPaginasListado
        {
            get { return _remPaginasListado; }
        }



        public CategoriaLogros()
        { 
          
        }

        #region metodos
        /// <summary>
        /// Returns true when at least one achievement went from not completed to completed during
        /// this call; every achievement is updated whatever the result so far.
        /// </summary>
        public bool ActualizarLogrosListado(GameState gameState, Logroneitor logros)
        {
            bool logroNuevo = false;
            bool completadoAntes = false;

            foreach (Logro logro in _logros)
            {
                // Captured before UpdateStatus so that a change made by the update can be
                // detected.
                completadoAntes = logro.Completado;
                logro.UpdateStatus(gameState, logros);
                // UpdateStatus on the previous line runs every time, so short-circuiting here only
                // skips the comparison; an achievement that was already complete, or that loses
                // completion, does not count as new.
                logroNuevo = logroNuevo || ( (completadoAntes != logro.Completado) && logro.Completado );
            }
            return logroNuevo;
        }

        /// <summary>
        /// Every achievement whose ID differs from logroEntrada loses its reward flag, and a
        /// matching one copies logroEntrada's flag, so passing one whose flag is false clears the
        /// whole category.
        /// </summary>
        public void MarcarRecompensaUnica(Logro logroEntrada)
        {
            foreach (Logro logro in _logros)
            {
                if (logro.IDLogro != logroEntrada.IDLogro)
                    logro.RecompensaActiva = false;
                else
                    logro.RecompensaActiva = logroEntrada.RecompensaActiva;
            }
        }
        #endregion


        #region serializacion
        /// <summary>
        /// Page counts are read back as stored, not recomputed from the restored list.
        /// </summary>
        public CategoriaLogros(SerializationInfo info, StreamingContext ctxt)
        {
            _idCategoria = (int)info.GetValue("IdCategoria", typeof(int));
            _nombreListado = (string)info.GetValue("NombreListado", typeof(string));
            _logros = (List<Logro>)info.GetValue("Logros", typeof(List<Logro>));
            _numPaginasListado = (int)info.GetValue("NumPaginasListado", typeof(int));
            _remPaginasListado = (int)info.GetValue("RemPaginasListado", typeof(int));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IdCategoria", _idCategoria);
            info.AddValue("NombreListado", _nombreListado);
            info.AddValue("Logros", _logros);
            info.AddValue("NumPaginasListado", _numPaginasListado);
            info.AddValue("RemPaginasListado", _remPaginasListado);
        }
        #endregion 
    }
}
