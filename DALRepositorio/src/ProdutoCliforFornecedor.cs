/*
 * Translates a supplier's product code into the local product code.
 */
using System;
using System.Linq;
using DAL.Repositorio.Base;
using Model;

namespace DAL.Repositorio
{
    public class ProdutoCliforFornecedor : Repositorio<Model.ProdutoCliforFornecedor>, IDisposable 
    {
        public ProdutoCliforFornecedor() : base()
        {
        }

        public ProdutoCliforFornecedor(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// First tries the mapping stored for this supplier's cnpjCpfCodigo. With no mapping, it
        /// retries the origin code as a fuel code through Produto on the same trx, and returns null
        /// if that lookup also misses.
        /// </summary>
        public string buscaProdutoPorProdutoOrigem(int grupo, int empresa, string codigoProdutoOrigem, string fornecedor)
        {
            
            string retorno = getWhere(p => p.grupo == grupo && p.empresa == empresa && p.produtoOrigem == codigoProdutoOrigem && p.cnpjCpfCodigo == fornecedor).Select(p => p.produto).FirstOrDefault();
            if (retorno == null)
            {
                Produto produto = new Produto(trx);
                retorno = produto.buscaProdutoPorTipoCombustivel(grupo, empresa, codigoProdutoOrigem);
            }
            return retorno;
        }
    }
}
