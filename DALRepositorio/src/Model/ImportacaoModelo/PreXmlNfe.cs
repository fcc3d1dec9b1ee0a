using System.ComponentModel.DataAnnotations;

namespace Model.ImportacaoModelo
{
    /// <summary>
    /// Sections of a staged NF-e, each keyed by the staged invoice.
    /// </summary>
    public abstract class PreXmlNfe : Entidade
    {
        [Key] public int idPreXmlNfe { get; set; }
    }

    public class PreXmlNfeIde : PreXmlNfe
    {
        public int numero { get; set; }
        public int serie { get; set; }
    }

    /// <summary>
    /// A party of the invoice: sender, recipient or carrier.
    /// </summary>
    public abstract class PreXmlNfeParticipante : PreXmlNfe
    {
        public string cnpjCpf { get; set; }
        public string razaoSocial { get; set; }
    }

    public class PreXmlNfeRemetente : PreXmlNfeParticipante
    {
    }

    public class PreXmlNfeDestinatario : PreXmlNfeParticipante
    {
    }

    public class PreXmlNfeTransportadora : PreXmlNfeParticipante
    {
    }

    public class PreXmlNfeVeiculo : PreXmlNfe
    {
        public string placa { get; set; }
        public string uf { get; set; }
    }

    public class PreXmlNfeTotal : PreXmlNfe
    {
        public decimal valorTotal { get; set; }
    }

    public class PreXmlNfeInformacoesAdicionais : PreXmlNfe
    {
        public string informacoesComplementares { get; set; }
    }
}
