/*
 * Gives the generic repository for this imported record type three guarded operations: insert only
 * when the key is absent, update only when it is present, and delete. Each operation catches its
 * own exceptions, logs them and reports failure through its return value. The ITransacao
 * constructor lets a caller run these calls inside a transaction it already holds.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeIde : Repositorio<Model.ImportacaoModelo.PreXmlNfeIde>, IDisposable
    {
        public PreXmlNfeIde() : base()
        {
        }

        public PreXmlNfeIde(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// When get finds the key, the existing row comes back unchanged and a debug line notes the
        /// duplicate. If insert throws, the result is null, since nothing replaced the failed
        /// lookup's null.
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeIde inserir(Model.ImportacaoModelo.PreXmlNfeIde preXmlNfeIde)
        {
            Model.ImportacaoModelo.PreXmlNfeIde preXmlNfeIdeRetorno = get(preXmlNfeIde.key());
            if (preXmlNfeIdeRetorno == null)
            {
                try
                {
                    preXmlNfeIdeRetorno = insert(preXmlNfeIde);
                    return preXmlNfeIdeRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeIdeRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeIde :" + preXmlNfeIde.keyToString() + " Já existe");
                return preXmlNfeIdeRetorno;
            }
        }

        /// <summary>
        /// A missing key and a failed update both yield false.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeIde preXmlNfeIde)
        {
            if (get(preXmlNfeIde.key()) != null)
            {
                try
                {
                    update(preXmlNfeIde);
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
                Logger.Logger.debug(ToString(), "PreXmlNfeIde :" + preXmlNfeIde.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// True whenever delete completes, whether or not a row with that key existed beforehand.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeIde preXmlNfeIde)
        {
            try
            {
                delete(preXmlNfeIde);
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
