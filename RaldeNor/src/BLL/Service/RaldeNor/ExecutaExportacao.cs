using System;
using System.Data;
using System.IO;
using System.Linq;
using Dapper;
using Model.Service;
using Npgsql;

namespace BLL.Service.RaldeNor
{
    public class ExecutaExportacao
    {
        /// <summary>
        /// Runs the document's consulta for referencia and writes
        /// diretorio/descricao_yyyyMMddHHmm.csv: a header of column names, then one line a row,
        /// fields separated by ';'. Then the schedule's dtUltimaGeracao moves up to referencia, and
        /// its dataAlteracao stays.
        /// </summary>
        public void Executar(Horario horario, Model.ExportacaoDocumento documento, Model.ExportacaoDocumentoHorario exportacaoDocumentoHorario, bool ishorarioNaoExecutado, DateTime referencia)
        {
            string arquivo = Path.Combine(documento.diretorio, $"{documento.descricao}_{referencia:yyyyMMddHHmm}.csv");
            using (NpgsqlConnection conexao = new NpgsqlConnection(Logger.Logger.buscaParametro("ConexaoBanco")))
            {
                using (IDataReader leitor = conexao.ExecuteReader(documento.consulta, new { dataReferencia = referencia }))
                using (StreamWriter escritor = new StreamWriter(arquivo))
                {
                    escritor.WriteLine(string.Join(";", Enumerable.Range(0, leitor.FieldCount).Select(leitor.GetName)));
                    while (leitor.Read())
                    {
                        escritor.WriteLine(string.Join(";", Enumerable.Range(0, leitor.FieldCount).Select(leitor.GetValue)));
                    }
                }
                if (exportacaoDocumentoHorario != null)
                {
                    conexao.Execute("UPDATE ixlanor.exportacao_documento_horario SET dtUltimaGeracao = @referencia WHERE id = @id AND (dtUltimaGeracao IS NULL OR dtUltimaGeracao < @referencia)",
                        new { referencia, exportacaoDocumentoHorario.id });
                }
            }
            Logger.Logger.debug(ToString(), $"Gerado {arquivo}{(ishorarioNaoExecutado ? ", horário não executado" : "")}", exportacaoDocumentoHorario?.keyToString());
        }

        /// <summary>
        /// Each regeneration still unprocessed gets its document's file for its dataReferencia.
        /// </summary>
        public void ExecutarRegeracao()
        {
            Fila.processa<Model.ExportacaoDocumentoRegeracao>(ToString(), r => r.dataProcessamento == null, regeracao =>
            {
                Executar(null, new ExportacaoDocumento().Busca(regeracao.idExportacaoDocumento_id), null, true, regeracao.dataReferencia);
                regeracao.dataProcessamento = DateTime.Now;
            });
        }
    }
}
