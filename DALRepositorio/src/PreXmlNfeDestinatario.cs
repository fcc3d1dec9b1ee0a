/*
 * Adds existence-checked insert and update, plus a plain delete, on top of the generic repository
 * for one imported record type. Insert and update first read the row by the entity's key through
 * get, then call the base method. Any exception is logged and becomes a null or false result
 * rather than being rethrown. The ITransacao constructor passes the caller's transaction to the
 * base repository.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeDestinatario : Repositorio<Model.ImportacaoModelo.PreXmlNfeDestinatario>, IDisposable
    {
        public PreXmlNfeDestinatario() : base()
        {
        }

        public PreXmlNfeDestinatario(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Returns the stored row (not the argument) when the key already exists, and the inserted
        /// result when insert succeeds. It returns null when insert throws, because the variable
        /// still holds the null from the lookup.
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeDestinatario inserir(Model.ImportacaoModelo.PreXmlNfeDestinatario preXmlNfeDestinatario)
        {
            Model.ImportacaoModelo.PreXmlNfeDestinatario preXmlNfeDestinatarioRetorno = get(preXmlNfeDestinatario.key());
            if (preXmlNfeDestinatarioRetorno == null)
            {
                try
                {
                    preXmlNfeDestinatarioRetorno = insert(preXmlNfeDestinatario);
                    return preXmlNfeDestinatarioRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeDestinatarioRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeDestinatario :" + preXmlNfeDestinatario.keyToString() + " Já existe");
                return preXmlNfeDestinatarioRetorno;
            }
        }

        /// <summary>
        /// Returns false both when no row has the key and when update throws, so only the log tells
        /// the two cases apart.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeDestinatario preXmlNfeDestinatario)
        {
            if (get(preXmlNfeDestinatario.key()) != null)
            {
                try
                {
                    update(preXmlNfeDestinatario);
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return false;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeDestinatario :" + preXmlNfeDestinatario.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// Deletes without checking the key first; true only means delete did not throw.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeDestinatario preXmlNfeDestinatario)
        {
            try
            {
                delete(preXmlNfeDestinatario);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.error(ToString(), ex);
            }
            return false;
        }
    }
}
