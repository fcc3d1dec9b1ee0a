/*
 * Guards the generic repository operations for this imported record type. Insert and update both
 * look the entity up by key first: insert proceeds only for a new key, update only for a known
 * one. Delete goes straight to the base method. All base-call exceptions are logged here and
 * surface to the caller only as null or false. The ITransacao constructor binds the work to the
 * caller's transaction.
 */
using System;
using Model.ImportacaoModelo;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class PreXmlNfeTransportadora : Repositorio<Model.ImportacaoModelo.PreXmlNfeTransportadora>, IDisposable
    {
        public PreXmlNfeTransportadora() : base()
        {
        }

        public PreXmlNfeTransportadora(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// A key that already exists returns the stored row, so the caller may get back a different
        /// object from the one passed in. When insert throws, the result is null.
        /// </summary>
        public Model.ImportacaoModelo.PreXmlNfeTransportadora inserir(Model.ImportacaoModelo.PreXmlNfeTransportadora preXmlNfeTransportadora)
        {
            Model.ImportacaoModelo.PreXmlNfeTransportadora preXmlNfeTransportadoraRetorno = get(preXmlNfeTransportadora.key());
            if (preXmlNfeTransportadoraRetorno == null)
            {
                try
                {
                    preXmlNfeTransportadoraRetorno = insert(preXmlNfeTransportadora);
                    return preXmlNfeTransportadoraRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return preXmlNfeTransportadoraRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "PreXmlNfeTransportadora :" + preXmlNfeTransportadora.keyToString() + " Já existe");
                return preXmlNfeTransportadoraRetorno;
            }
        }

        /// <summary>
        /// Both a missing key and an exception from update end in false.
        /// </summary>
        public bool alterar(Model.ImportacaoModelo.PreXmlNfeTransportadora preXmlNfeTransportadora)
        {
            if (get(preXmlNfeTransportadora.key()) != null)
            {
                try
                {
                    update(preXmlNfeTransportadora);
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
                Logger.Logger.debug(ToString(), "PreXmlNfeTransportadora :" + preXmlNfeTransportadora.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// True only means delete raised no exception; the key is not looked up first.
        /// </summary>
        public bool deletar(Model.ImportacaoModelo.PreXmlNfeTransportadora preXmlNfeTransportadora)
        {
            try
            {
                delete(preXmlNfeTransportadora);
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
