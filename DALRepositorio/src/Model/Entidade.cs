using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Model
{
    /// <summary>
    /// Base of the table models: the properties marked [Key], in declaration order, form the row's
    /// key. The table is the class name in snake case, in the schema ixlanor.
    /// </summary>
    public abstract class Entidade
    {
        public object[] key()
        {
            return propriedadesChave(GetType()).Select(p => p.GetValue(this)).ToArray();
        }

        public string keyToString()
        {
            return string.Join(", ", propriedadesChave(GetType()).Select(p => p.Name + "=" + p.GetValue(this)));
        }

        public static PropertyInfo[] propriedadesChave(Type tipo)
        {
            return tipo.GetProperties().Where(p => p.IsDefined(typeof(KeyAttribute))).OrderBy(p => p.MetadataToken).ToArray();
        }
    }
}
