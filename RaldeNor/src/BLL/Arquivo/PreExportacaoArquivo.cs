/*
 * Writes each pending row's conteudo to disk through Fila, which then saves the stamped row back.
 */
using System;
using System.IO;

namespace BLL.Arquivo
{
    public class PreExportacaoArquivo
    {
        /// <summary>
        /// Writes each queued file to diretorio/nomeArquivo and stamps dataProcessamento.
        /// </summary>
        public void ProcessaFilaPreExportacaoArquivo()
        {
            Fila.processa<Model.PreExportacaoArquivo>(ToString(), a => a.dataProcessamento == null, arquivo =>
            {
                File.WriteAllText(Path.Combine(arquivo.diretorio, arquivo.nomeArquivo), arquivo.conteudo);
                // Set only after the write succeeds, so a failing row stays pending for the next
                // pass.
                arquivo.dataProcessamento = DateTime.Now;
            });
        }
    }
}
