/*
 * Adds lookup-first insert and update, and a direct delete, for this record type over the generic
 * repository. Every base call is wrapped so that exceptions are logged and returned as null or
 * false. The ITransacao constructor shares the caller's transaction with these operations.
 */
using System;
using Model;
using DAL.Repositorio.Base;


namespace DAL.Repositorio
{
    public class TabelaXml : Repositorio<Model.TabelaXml>, IDisposable
    {
        public TabelaXml() : base()
        {
        }

        public TabelaXml(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// A duplicate key returns the row already stored; a failed insert returns null, because
        /// the lookup's null was never replaced.
        /// </summary>
        public Model.TabelaXml inserir(Model.TabelaXml tabelaXml)
        {
            Model.TabelaXml tabelaXmlRetorno = get(tabelaXml.key());
            if (tabelaXmlRetorno == null)
            {
                try
                {
                    tabelaXmlRetorno = insert(tabelaXml);
                    return tabelaXmlRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return tabelaXmlRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "TabelaXml :" + tabelaXml.keyToString() + " Já existe");
                return tabelaXmlRetorno;
            }
        }

        /// <summary>
        /// False is returned both for a key that get cannot find and for an update that throws.
        /// </summary>
        public bool alterar(Model.TabelaXml tabelaXml)
        {
            if (get(tabelaXml.key()) != null)
            {
                try
                {
                    update(tabelaXml);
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
                Logger.Logger.debug(ToString(), "TabelaXml :" + tabelaXml.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// True means only that delete raised nothing; the key is not checked beforehand.
        /// </summary>
        public bool deletar(Model.TabelaXml tabelaXml)
        {
            try
            {
                delete(tabelaXml);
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
