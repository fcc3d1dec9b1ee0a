/*
 * Reads single product fields filtered by group and company: the fuel type stored for a product
 * code, and the product code that matches a fuel code.
 */
using System;
using System.Linq;
using DAL.Repositorio.Base;
using Model;

namespace DAL.Repositorio
{
    public class Produto : Repositorio<Model.Produto>, IDisposable
    {
        public Produto() : base()
        {
        }

        public Produto(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Converts the first match's tipoCombustivel to text. If several rows match, which one
        /// wins depends on the order getWhere returns them in.
        /// </summary>
        public string buscaTipoCombustivel(int grupo, int empresa, string codigoProduto)
        {
            return getWhere(p => p.grupo == grupo
                                && p.empresa == empresa
                                && p.codigo == codigoProduto).Select(p => p.tipoCombustivel).FirstOrDefault().ToString();
        }

        /// <summary>
        /// Matches on codigoCombustivelCtf, not tipoCombustivel. Returns the first matching product
        /// code, or null when no row matches.
        /// </summary>
        public string buscaProdutoPorTipoCombustivel(int grupo, int empresa, string tipoCombustivel)
        {
            var retorno = getWhere(p => p.grupo == grupo
                         && p.empresa == empresa
                         && p.codigoCombustivelCtf == tipoCombustivel).Select(p => p.codigo).FirstOrDefault();

            if (retorno != null)
            {
                return retorno;
            }
            else
            {
                return null;
            }
        }
    }
}
