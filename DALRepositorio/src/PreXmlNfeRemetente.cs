/*
 * Holds insert, update and delete for this imported record type over the generic repository.
 * Insert skips keys that get already finds, and update skips keys it cannot find. Every failure is
 * logged and reported as a null or false result instead of an exception. The ITransacao overload
 * runs the calls within a transaction the caller supplies.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeRemetente : Repositorio<Model.ImportacaoModelo.PreXmlNfeRemetente>, IDisposable
    {
        public PreXmlNfeRemetente() : base()
        {
        }

        public PreXmlNfeRemetente(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// A duplicate key returns the row already stored; a throwing insert returns null, because
        /// the variable was never reassigned after the null lookup.
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeRemetente inserir(Model.ImportacaoModelo.PreXmlNfeRemetente preXmlNfeRemetente)
        {
            Model.ImportacaoModelo.PreXmlNfeRemetente preXmlNfeRemetenteRetorno = get(preXmlNfeRemetente.key());
            if (preXmlNfeRemetenteRetorno == null)
            {
                try
                {
                    preXmlNfeRemetenteRetorno = insert(preXmlNfeRemetente);
                    return preXmlNfeRemetenteRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeRemetenteRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeRemetente :" + preXmlNfeRemetente.keyToString() + " Já existe");
                return preXmlNfeRemetenteRetorno;
            }
        }

        /// <summary>
        /// The false result covers both an absent key and an update that threw.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeRemetente preXmlNfeRemetente)
        {
            if (get(preXmlNfeRemetente.key()) != null)
            {
                try
                {
                    update(preXmlNfeRemetente);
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
                Logger.Logger.debug(ToString(), "PreXmlNfeRemetente :" + preXmlNfeRemetente.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// Goes straight to delete; true means only that no exception occurred.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeRemetente preXmlNfeRemetente)
        {
            try
            {
                delete(preXmlNfeRemetente);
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
