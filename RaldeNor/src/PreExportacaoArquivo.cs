/*
 * Lazily creates one BLL.Arquivo.PreExportacaoArquivo and reuses it on every call to process the
 * pre-export file queue.
 */
namespace RaldeNor
{
    public class PreExportacaoArquivo
    {
        BLL.Arquivo.PreExportacaoArquivo preExportacaoArquivo;

        public void IniciaPreExportacaoArquivo()
        {
            if (preExportacaoArquivo == null)
            {
                preExportacaoArquivo = new BLL.Arquivo.PreExportacaoArquivo();
            }

            preExportacaoArquivo.ProcessaFilaPreExportacaoArquivo();
        }
    }
}
