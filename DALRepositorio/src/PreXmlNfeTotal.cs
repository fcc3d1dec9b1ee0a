/*
 * Exposes guarded persistence for this imported record type: insert after confirming the key is
 * new, update after confirming it exists, and a direct delete. Exceptions from the base repository
 * are caught, logged and replaced by null or false. The ITransacao overload makes the calls run
 * inside a transaction supplied by the caller.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeTotal : Repositorio<Model.ImportacaoModelo.PreXmlNfeTotal>, IDisposable
    {
        public PreXmlNfeTotal() : base()
        {
        }

        public PreXmlNfeTotal(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// If get finds the key, the stored row is returned and nothing is written. If insert
        /// fails, null is returned, since the lookup left the variable null.
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeTotal inserir(Model.ImportacaoModelo.PreXmlNfeTotal preXmlNfeTotal)
        {
            Model.ImportacaoModelo.PreXmlNfeTotal preXmlNfeTotalRetorno = get(preXmlNfeTotal.key());
            if (preXmlNfeTotalRetorno == null)
            {
                try
                {
                    preXmlNfeTotalRetorno = insert(preXmlNfeTotal);
                    return preXmlNfeTotalRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeTotalRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeTotal :" + preXmlNfeTotal.keyToString() + " Já existe");
                return preXmlNfeTotalRetorno;
            }
        }

        /// <summary>
        /// False can mean either an unknown key or a failed update.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeTotal preXmlNfeTotal)
        {
            if (get(preXmlNfeTotal.key()) != null)
            {
                try
                {
                    update(preXmlNfeTotal);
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
                Logger.Logger.debug(ToString(), "PreXmlNfeTotal :" + preXmlNfeTotal.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// Runs without looking up the key; a true result says only that delete did not throw.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeTotal preXmlNfeTotal)
        {
            try
            {
                delete(preXmlNfeTotal);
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
