/*
 * Provides key-checked insert and update, and a direct delete, for this imported record type on
 * top of the generic repository. Each method logs its own failures and reports them as a null or
 * false result rather than throwing. The ITransacao constructor lets these calls join a
 * transaction the caller already opened.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeVeiculo : Repositorio<Model.ImportacaoModelo.PreXmlNfeVeiculo>, IDisposable
    {
        public PreXmlNfeVeiculo() : base()
        {
        }

        public PreXmlNfeVeiculo(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Three results are possible: the existing row for a duplicate key, the inserted row on
        /// success, or null when insert throws (the lookup's null is never overwritten).
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeVeiculo inserir(Model.ImportacaoModelo.PreXmlNfeVeiculo preXmlNfeVeiculo)
        {
            Model.ImportacaoModelo.PreXmlNfeVeiculo preXmlNfeVeiculoRetorno = get(preXmlNfeVeiculo.key());
            if (preXmlNfeVeiculoRetorno == null)
            {
                try
                {
                    preXmlNfeVeiculoRetorno = insert(preXmlNfeVeiculo);
                    return preXmlNfeVeiculoRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeVeiculoRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeVeiculo :" + preXmlNfeVeiculo.keyToString() + " Já existe");
                return preXmlNfeVeiculoRetorno;
            }
        }

        /// <summary>
        /// Returns false without writing when get finds no row, and also when update throws.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeVeiculo preXmlNfeVeiculo)
        {
            if (get(preXmlNfeVeiculo.key()) != null)
            {
                try
                {
                    update(preXmlNfeVeiculo);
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
                Logger.Logger.debug(ToString(), "PreXmlNfeVeiculo :" + preXmlNfeVeiculo.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// Does not confirm the key exists; true only means delete did not throw.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeVeiculo preXmlNfeVeiculo)
        {
            try
            {
                delete(preXmlNfeVeiculo);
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
