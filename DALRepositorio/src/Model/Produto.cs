using System.ComponentModel.DataAnnotations;

namespace Model
{
    public class Produto : Entidade
    {
        [Key] public int grupo { get; set; }
        [Key] public int empresa { get; set; }
        [Key] public string codigo { get; set; }
        public int tipoCombustivel { get; set; }
        public string codigoCombustivelCtf { get; set; }
    }

    public class ProdutoAgrupamento : Entidade
    {
        [Key] public int grupo { get; set; }
        [Key] public int empresa { get; set; }
        [Key] public string produto_id { get; set; }
        [Key] public string agrupamento { get; set; }
        public int padrao { get; set; }
    }

    public class ProdutoCliforFornecedor : Entidade
    {
        [Key] public int grupo { get; set; }
        [Key] public int empresa { get; set; }
        [Key] public string cnpjCpfCodigo { get; set; }
        [Key] public string produtoOrigem { get; set; }
        public string produto { get; set; }
    }

    /// <summary>
    /// Its data lives in the tables that ixlanor.fnc_programacaoentrega_processar_importacao writes.
    /// </summary>
    public class ProgramacaoEntrega : Entidade
    {
    }

    /// <summary>
    /// Its data lives in the tables that the tracker functions write.
    /// </summary>
    public class Rastreadora : Entidade
    {
    }
}
