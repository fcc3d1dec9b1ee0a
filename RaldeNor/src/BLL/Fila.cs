using System;
using DAL.Repositorio.Base;
using Model;

namespace BLL
{
    /// <summary>
    /// Works a queue table: each pending row is processed, which marks it, and is stored again. A row
    /// that fails is logged and stays queued, and the others go on; nothing is thrown to the caller.
    /// </summary>
    internal static class Fila
    {
        public static void processa<T>(string origem, Func<T, bool> pendente, Action<T> processaItem) where T : Entidade
        {
            try
            {
                Repositorio<T> fila = new Repositorio<T>();
                foreach (T item in fila.getWhere(pendente))
                {
                    try
                    {
                        processaItem(item);
                        fila.update(item);
                    }
                    catch (Exception e)
                    {
                        Logger.Logger.error(origem, e);
                        Logger.Logger.error(origem, "Item da fila não processado", item.keyToString());
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Logger.error(origem, e);
            }
        }
    }
}
