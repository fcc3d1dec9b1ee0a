/*
 * Wraps the generic repository for this record type with three operations: insert after checking
 * that the key is new, update after checking that it exists, and delete without any check.
 * Exceptions never escape these methods; they are logged and mapped to null or false. The
 * ITransacao constructor runs the calls inside the caller's transaction.
 */
using System;
using Model;
using DAL.Repositorio.Base;
namespace DAL.Repositorio
{
    public class TabelaXmlCampo : Repositorio<Model.TabelaXmlCampo>, IDisposable
    {
        public TabelaXmlCampo() : base()
        {
        }

        public TabelaXmlCampo(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Possible results are the stored row for an existing key, the inserted row on success, or
        /// null when insert throws.
        /// </summary>
        public Model.TabelaXmlCampo inserir(Model.TabelaXmlCampo tabelaXmlCampo)
        {
            Model.TabelaXmlCampo tabelaXmlCampoRetorno = get(tabelaXmlCampo.key());
            if (tabelaXmlCampoRetorno == null)
            {
                try
                {
                    tabelaXmlCampoRetorno = insert(tabelaXmlCampo);
                    return tabelaXmlCampoRetorno;
                }
                catch (Exception ex)
                {
                    Logger.Logger.error(ToString(), ex);
                    return tabelaXmlCampoRetorno;
                }
            }
            else
            {
                Logger.Logger.debug(ToString(), "TabelaXmlCampo :" + tabelaXmlCampo.keyToString() + " Já existe");
                return tabelaXmlCampoRetorno;
            }
        }

        /// <summary>
        /// Writes nothing and returns false when no row has the key; a throwing update also returns
        /// false.
        /// </summary>
        public bool alterar(Model.TabelaXmlCampo tabelaXmlCampo)
        {
            if (get(tabelaXmlCampo.key()) != null)
            {
                try
                {
                    update(tabelaXmlCampo);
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
                Logger.Logger.debug(ToString(), "TabelaXmlCampo :" + tabelaXmlCampo.keyToString() + " Não Existe");
                return false;
            }
        }

        /// <summary>
        /// The result tells only whether delete threw, not whether a matching row was present.
        /// </summary>
        public bool deletar(Model.TabelaXmlCampo tabelaXmlCampo)
        {
            try
            {
                delete(tabelaXmlCampo);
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
