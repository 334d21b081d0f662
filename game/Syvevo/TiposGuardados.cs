using System;
using System.Runtime.Serialization;

namespace Syvevo
{
    /// <summary>
    /// Solo se admiten los tipos que forman parte de los datos guardados; cualquier otro nombre de tipo
    /// lanza SerializationException y la carga falla. Un genérico se compara hasta su primer
    /// argumento, sin los datos de ensamblado (List&lt;int&gt; llega con los de mscorlib).
    /// </summary>
    internal sealed class TiposGuardados : SerializationBinder
    {
        private readonly Type[] _tipos;

        internal TiposGuardados(params Type[] tipos)
        {
            _tipos = tipos;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type tipo in _tipos)
            {
                if (typeName == tipo.FullName || (tipo.IsGenericType && typeName.StartsWith(tipo.FullName.Split(',')[0] + ",", StringComparison.Ordinal)))
                    return tipo;
            }

            throw new SerializationException("Tipo no permitido: " + typeName);
        }
    }
}
