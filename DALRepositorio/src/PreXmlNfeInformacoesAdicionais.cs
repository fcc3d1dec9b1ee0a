/*
 * Wraps the base repository for this imported record type with lookup-first insert and update,
 * plus a delete. Insert and update call get with the entity's key to decide whether to proceed,
 * then call the base insert or update. Delete calls the base method directly. Exceptions from the
 * base calls are logged under this instance's ToString and never propagate, so callers see only a
 * null or false result.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeInformacoesAdicionais : Repositorio<Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais>, IDisposable
    {
        public PreXmlNfeInformacoesAdicionais() : base()
        {
        }

        public PreXmlNfeInformacoesAdicionais(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// There are three outcomes: an existing row is returned as found, a new row is returned
        /// from insert, or null is returned when insert throws. Callers cannot tell a duplicate
        /// from a fresh insert by the return value alone.
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais inserir(Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais preXmlNfeInformacoesAdicionais)
        {
            Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais preXmlNfeInformacoesAdicionaisRetorno = get(preXmlNfeInformacoesAdicionais.key());
            if (preXmlNfeInformacoesAdicionaisRetorno == null)
            {
                try
                {
                    preXmlNfeInformacoesAdicionaisRetorno = insert(preXmlNfeInformacoesAdicionais);
                    return preXmlNfeInformacoesAdicionaisRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeInformacoesAdicionaisRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeInformacoesAdicionais :" + preXmlNfeInformacoesAdicionais.keyToString() + " Já existe");
                return preXmlNfeInformacoesAdicionaisRetorno;
            }
        }

        /// <summary>
        /// Updates only a row that get can already find; otherwise it logs at debug level and
        /// returns false.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais preXmlNfeInformacoesAdicionais)
        {
            if (get(preXmlNfeInformacoesAdicionais.key()) != null)
            {
                try
                {
                    update(preXmlNfeInformacoesAdicionais);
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
                Logger.Logger.debug(ToString(), "PreXmlNfeInformacoesAdicionais :" + preXmlNfeInformacoesAdicionais.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// No existence check is made, so the result reflects only whether delete threw.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais preXmlNfeInformacoesAdicionais)
        {
            try
            {
                delete(preXmlNfeInformacoesAdicionais);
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
