/*
 * Tracks one achievement: a progress value (_estado) is compared with a target (_condicion), and
 * the first time it reaches the target the achievement is marked completed and stamped with the
 * current date. UpdateStatus picks the progress source from two flags. A simple achievement reads
 * a named property by reflection, from GameState or, for a meta achievement, from Logroneitor. A
 * list achievement counts distinct required ids, taken either from GameState.LastSolvedState or
 * from completed achievements in Logroneitor's General, Games and Score groups.
 * CalcCondicionForList sets a list achievement's target to the number of required ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Reflection;

namespace Syvevo
{
    [Serializable]
    public class Logro
    {
        private int _idLogro;
        private int _puntosLogro;
        private string _nombrePropiedad;
        private string _uriImgLogro;
        private string _uriImgRecompensa;
        private string _fechaPrimero;
        private bool _completado;
        private bool _hasRecompensa;
        private bool _recompensaActiva;
        private bool _hasBarraProgreso;
        private bool _metaLogro;
        private bool _simple;

        /// <summary>
        /// Progress and target; the achievement completes once _estado &gt;= _condicion.
        /// </summary>
        private int _estado;
        private int _condicion;
        /// <summary>
        /// Required ids, and the distinct ids among them gathered so far, whose count becomes
        /// _estado for list achievements.
        /// </summary>
        private List<int> _requisitos;
        private List<int> _estadoLista;

        public int IDLogro
        {
            get { return _idLogro; }
            set { _idLogro = value; }
        }

        public int PuntosLogro
        {
            get { return _puntosLogro; }
            set { _puntosLogro = value; }
        }
        public string NombrePropiedad
        {
            get { return _nombrePropiedad; }
            set { _nombrePropiedad = value; }
        }
        public string UriImgLogro
        {
            get { return _uriImgLogro; }
            set { _uriImgLogro = value; }
        }
        public string UriImgRecompensa
        {
            get { return _uriImgRecompensa; }
            set { _uriImgRecompensa = value; }
        }
        public string FechaPrimero
        {
            get { return _fechaPrimero; }
            set { _fechaPrimero = value; }
        }
        public bool Completado
        {
            get { return _completado; }
            set { _completado = value; }
        }
        public bool HasRecompensa
        {
            get { return _hasRecompensa; }
            set { _hasRecompensa = value; }
        }
        public bool RecompensaActiva
        {
            get { return _recompensaActiva; }
            set { _recompensaActiva = value; }
        }

        public bool HasBarraProgreso
        {
            get { return _hasBarraProgreso; }
            set { _hasBarraProgreso = value; }
        }

        public bool Simple
        {
            get { return _simple; }
            set { _simple = value; }
        }
        public bool MetaLogro
        {
            get { return _metaLogro; }
            set { _metaLogro = value; }
        }

        public int Estado
        {
            get { return _estado; }
            set { _estado = value; }
        }
        public int Condicion
        {
            get { return _condicion; }
            set { _condicion = value; }
        }

        public List<int> Requisitos
        {
            get { return _requisitos; }
            set { _requisitos = value; }
        }

        public List<int> EstadoLista
        {
            get { return _estadoLista; }
            set { _estadoLista = value; }
        }


        /// <summary>
        /// For each completed achievement in the list whose id is required, adds the id once. For
        /// example, requisitos {3, 5} with 3, 4 and 5 completed gives {3, 5} and progress 2. Ids
        /// are never removed, so scanning several groups accumulates.
        /// </summary>
        private void CheckForIndividualList(List<Logro> listado)
        {
            foreach (var logro in listado)
            {
                int id = logro.IDLogro;
                if (logro.Completado)
                {
                    // The list is created on first use; _requisitos must already be set once any
                    // completed achievement is seen.
                    if (_estadoLista == null)
                        _estadoLista = new List<int>();

                    if (_requisitos.Contains(id))
                    {
                        if (!_estadoLista.Contains(id))
                            _estadoLista.Add(id);
                    }

                    _estado = _estadoLista.Count;
                }
            }
        }

        /// <summary>
        /// With checkUpdate true and a non-null update, merges those ids; otherwise, including an
        /// update of null, scans the three Logroneitor groups. An empty update changes nothing.
        /// </summary>
        private void UpdateStatusForList(bool checkUpdate, List<int> update, Logroneitor logros)
        {
            if (checkUpdate && update != null)
            {
                foreach (var value in update)
                {
                    if (_requisitos.Contains(value))
                    {
                        // This branch does not create the list, so _estadoLista must already exist
                        // when ids arrive here.
                        if (!_estadoLista.Contains(value))
                            _estadoLista.Add(value);
                    }

                    _estado = _estadoLista.Count;
                }
            }
            else
            {
                // Each group is skipped when null, so a partial Logroneitor only counts the groups
                // it has.
                if (logros != null)
                {
                    if (logros.General != null)
                    {
                        CheckForIndividualList(logros.General.Logros);
                    }

                    if (logros.Games != null)
                    {
                        CheckForIndividualList(logros.Games.Logros);
                    }

                    if (logros.Score != null)
                    {
                        CheckForIndividualList(logros.Score.Logros);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes progress from the game state or from the other achievements, then checks for
        /// completion; once completed, it never becomes uncompleted here.
        /// </summary>
        public void UpdateStatus(GameState gameState, Logroneitor logros)
        {
            if (!_metaLogro)
            {
                if (_simple)
                {
                    Type tipo = typeof(GameState);

                    // _nombrePropiedad must name a public property; an unknown name gives null and
                    // the next line throws.
                    PropertyInfo info = tipo.GetProperty(_nombrePropiedad);
                    if (info.PropertyType == typeof(int))
                    {
                        // Int progress only rises: stored 7 and property 4 leaves 7. A bool
                        // property writes 1 or 0 and can drop back; other property types leave
                        // progress as it is.
                        var resultado = (int)info.GetValue(gameState, null);

                        // Control para que no me jodan
                        if (resultado > _estado)
                            _estado = resultado;
                    }
                    if (info.PropertyType == typeof(bool))
                    {
                        _estado = (bool)info.GetValue(gameState, null) ? 1 : 0;
                    }
                }
                else
                {
                    UpdateStatusForList(true, gameState.LastSolvedState, logros);
                }

                if (!_completado)
                {
                    // With condicion 10, progress 10 completes it and 9 does not.
                    _completado = _estado >= _condicion;
                    if (_completado)
                    {
                        // The date is written only at the first completion, as a short date in the
                        // current culture.
                        _fechaPrimero = DateTime.Now.ToShortDateString();
                    }
                }
            }
            else
            {
                if (_simple)
                {
                    Type tipo = typeof(Logroneitor);

                    PropertyInfo info = tipo.GetProperty(_nombrePropiedad);
                    // Meta simple progress is overwritten with the property value and can
                    // decrease; the property must be an int or the cast throws.
                    _estado = (int)info.GetValue(logros, null);
                }
                else
                {
                    // Passing false forces the scan of the Logroneitor groups, so LastSolvedState
                    // plays no part here.
                    UpdateStatusForList(false, gameState.LastSolvedState, logros);
                }

                if (!_completado)
                {
                    _completado = _estado >= _condicion;
                    if (_completado)
                    {
                        _fechaPrimero = DateTime.Now.ToShortDateString();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the target to the number of required ids, so a list achievement completes when all
        /// of them are gathered; _requisitos must not be null.
        /// </summary>
        public void CalcCondicionForList()
        {
            _condicion = _requisitos.Count;
        }
        public Logro()
            : base()
        {
        }
        /// <summary>
        /// Reads the same sixteen keys that GetObjectData writes; a missing key makes GetValue
        /// throw.
        /// </summary>
        public Logro(SerializationInfo info, StreamingContext ctxt)
        {
            _idLogro = (int)info.GetValue("IdLogro", typeof(int));
            _puntosLogro = (int)info.GetValue("PuntosLogro", typeof(int));
            _nombrePropiedad = (string)info.GetValue("NombrePropiedad", typeof(string));
            _uriImgLogro = (string)info.GetValue("UriImgLogro", typeof(string));
            _uriImgRecompensa = (string)info.GetValue("UriImgRecompensa", typeof(string));
            _fechaPrimero = (string)info.GetValue("FechaPrimero", typeof(string));
            _completado = (bool)info.GetValue("Completado", typeof(bool));
            _hasRecompensa = (bool)info.GetValue("HasRecompensa", typeof(bool));
            _recompensaActiva = (bool)info.GetValue("RecompensaActiva", typeof(bool));
            _hasBarraProgreso = (bool)info.GetValue("HasBarraProgreso", typeof(bool));

            _simple = (bool)info.GetValue("Simple", typeof(bool));
            _metaLogro = (bool)info.GetValue("MetaLogro", typeof(bool));

            _estado = (int)info.GetValue("Estado", typeof(int));
            _condicion = (int)info.GetValue("Condicion", typeof(int));
            _requisitos = (List<int>)info.GetValue("Requisitos", typeof(List<int>));
            _estadoLista = (List<int>)info.GetValue("EstadoLista", typeof(List<int>));
        }
        /// <summary>
        /// Key names must match the constructor's strings exactly, including "IdLogro"; the order
        /// of the calls does not matter.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IdLogro", _idLogro);
            info.AddValue("PuntosLogro", _puntosLogro);
            info.AddValue("NombrePropiedad", _nombrePropiedad);
            info.AddValue("UriImgLogro", _uriImgLogro);
            info.AddValue("FechaPrimero", _fechaPrimero);
            info.AddValue("UriImgRecompensa", _uriImgRecompensa);
            info.AddValue("Completado", _completado);
            info.AddValue("HasRecompensa", _hasRecompensa);
            info.AddValue("RecompensaActiva", _recompensaActiva);
            info.AddValue("HasBarraProgreso", _hasBarraProgreso);
            info.AddValue("MetaLogro", _metaLogro);
            info.AddValue("Simple", _simple);

            info.AddValue("Estado", _estado);
            info.AddValue("Condicion", _condicion);
            info.AddValue("Requisitos", _requisitos);
            info.AddValue("EstadoLista", _estadoLista);
        }
    }
}
