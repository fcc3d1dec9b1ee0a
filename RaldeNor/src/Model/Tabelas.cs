/*
 * Table models that Repositorio maps by reflection: each class becomes the ixlanor table of its
 * name in snake case (ExportacaoDocumentoHorario gives ixlanor.exportacao_documento_horario), each
 * property a column, and the [Key] id the row key.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Model
{
    /// <summary>
    /// A document export: consulta is a stored SELECT that may use the parameter @dataReferencia.
    /// </summary>
    public class ExportacaoDocumento : Entidade
    {
        [Key] public int id { get; set; }
        public string descricao { get; set; }
        /// <summary>
        /// Its result columns become the CSV header that ExecutaExportacao writes.
        /// </summary>
        public string consulta { get; set; }
        public string diretorio { get; set; }
    }

    /// <summary>
    /// One daily run of a document at horario; dtUltimaGeracao is null until the first export.
    /// </summary>
    public class ExportacaoDocumentoHorario : Entidade
    {
        [Key] public int id { get; set; }
        public int idExportacaoDocumento_id { get; set; }
        public int ativoInativo { get; set; }
        public TimeSpan horario { get; set; }
        /// <summary>
        /// ExecutaExportacao only moves it forward, to a later referencia.
        /// </summary>
        public DateTime? dtUltimaGeracao { get; set; }
        public DateTime dataAlteracao { get; set; }
        public DateTime dataInclusao { get; set; }
    }

    /// <summary>
    /// A queued request to regenerate a document's file for dataReferencia, pending while
    /// dataProcessamento is null.
    /// </summary>
    public class ExportacaoDocumentoRegeracao : Entidade
    {
        [Key] public int id { get; set; }
        public int idExportacaoDocumento_id { get; set; }
        public DateTime dataReferencia { get; set; }
        public DateTime? dataProcessamento { get; set; }
    }

    public class OcorrenciaEmail : Entidade
    {
        [Key] public int id { get; set; }
        public string destinatario { get; set; }
        public string assunto { get; set; }
        public string mensagem { get; set; }
        /// <summary>
        /// Null keeps the e-mail queued for GeracaoEmailOcorrencia.
        /// </summary>
        public DateTime? dataEnvio { get; set; }
    }

    public class PreExportacaoArquivo : Entidade
    {
        [Key] public int id { get; set; }
        public string diretorio { get; set; }
        public string nomeArquivo { get; set; }
        public string conteudo { get; set; }
        /// <summary>
        /// Null keeps the file queued for PreExportacaoArquivo.
        /// </summary>
        public DateTime? dataProcessamento { get; set; }
    }
}
