/*
 * Entry points for the shared scheduler; IniciaExportacaoDocumento blocks its thread while the
 * scheduling loop runs.
 */
using BLL;
using Model;
using Model.Service;

namespace RaldeNor
{
    public class RaldeNor
    {
        public void IniciaExportacaoDocumento()
        {
            GerenciadorDeHorario.current.Start();
        }

        public void ForacarParada()
        {
            GerenciadorDeHorario.current.ForceStop();
        }
    }
}
