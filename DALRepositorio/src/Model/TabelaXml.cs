/*
 * Two keyed models; TabelaXmlCampo's key is idTabelaXml then tag, the order in which
 * Repositorio.get takes its values.
 */
using System.ComponentModel.DataAnnotations;

namespace Model
{
    public class TabelaXml : Entidade
    {
        [Key] public int id { get; set; }
        public string tag { get; set; }
        public string tabela { get; set; }
    }

    public class TabelaXmlCampo : Entidade
    {
        [Key] public int idTabelaXml { get; set; }
        [Key] public string tag { get; set; }
        public string campo { get; set; }
    }
}
