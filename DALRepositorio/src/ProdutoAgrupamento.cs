/*
 * Fetches the default grouping row of a product, meaning the one whose padrao equals 1.
 */
using System;
using System.Linq;
using DAL.Repositorio.Base;
using Model;

namespace DAL.Repositorio
{
    public class ProdutoAgrupamento : Repositorio<Model.ProdutoAgrupamento>, IDisposable
    {
        public ProdutoAgrupamento() : base()
        {
        }

        public ProdutoAgrupamento(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Never returns null: with no matching default row, the caller gets a newly constructed
        /// ProdutoAgrupamento with its fields unset. Check its fields rather than the reference.
        /// </summary>
        public Model.ProdutoAgrupamento buscaDadosProduto(int grupo, int empresa, string codigoProduto)
        {
            Model.ProdutoAgrupamento ret = new Model.ProdutoAgrupamento();
            Model.ProdutoAgrupamento retorno = getWhere(p => p.grupo == grupo && p.empresa == empresa && p.produto_id == codigoProduto && p.padrao == 1).FirstOrDefault();
            if (retorno != null)
            {
                ret = retorno;
            }
            return ret;
        }
    }
}
