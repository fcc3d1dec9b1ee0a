/*
 * Lazily creates one BLL.GeracaoEmailOcorrencia and reuses it on every call to run its
 * ProcessaFilaExportacao pass.
 */
namespace RaldeNor
{
    public class GeracaoEmailOcorrencia
    {
        private BLL.GeracaoEmailOcorrencia geracaoEmailOcorrencia;
        public void executar()
        {
            if(geracaoEmailOcorrencia == null)
            {
                geracaoEmailOcorrencia = new BLL.GeracaoEmailOcorrencia();
            }

            geracaoEmailOcorrencia.ProcessaFilaExportacao();
        }
    }
}
