/*
 * Runs one scheduled export slot. It looks up the schedule's configuration by the slot's id, and
 * only when that row exists with active flag 1 does it load the linked document configuration. It
 * then hands both to ExecutaExportacao. Every exception is logged and swallowed, so callers
 * running it on background tasks always return to their own cleanup.
 */
using BLL.Service.RaldeNor;
using Logger;
using Model;
using Model.Service;
using System;

namespace RaldeNor
{
    public class ExecutaHorario
    {
        public void Executar(Horario horario, bool ishorarioNaoExecutado)
        {
            try
            {
                Model.ExportacaoDocumentoHorario exportacaoDocumentoHorario = new BLL.ExportacaoDocumentoHorario().busca(horario.id);
                // A missing configuration row ends the call silently, with no log.
                if (exportacaoDocumentoHorario != null)
                {
                    if(exportacaoDocumentoHorario.ativoInativo == 1)
                    {
                        Model.ExportacaoDocumento exportacaoDocumento = new BLL.ExportacaoDocumento().Busca(exportacaoDocumentoHorario.idExportacaoDocumento_id);
                        ExecutaExportacao execucaoDocumento = new ExecutaExportacao();
                        // The flag and the slot's own dataHora pass through unchanged, so the
                        // export time comes from the slot, not the clock.
                        execucaoDocumento.Executar(horario, exportacaoDocumento, exportacaoDocumentoHorario, ishorarioNaoExecutado, horario.dataHora);
                    }
                    else
                    {
                        Logger.Logger.debug(ToString(), "Não é possivel Executar um Horario Inativo", exportacaoDocumentoHorario.keyToString());
                    }
                }
            }catch(Exception e)
            {
                Logger.Logger.error(this.ToString(), e);
            }
        }
        
        /// <summary>
        /// Starts regeneration through ExecutaExportacao, logging instead of rethrowing any
        /// failure.
        /// </summary>
        public void ExecutarRegeracao()
        {
            try
            {
                ExecutaExportacao execucaoDocumento = new ExecutaExportacao();
                execucaoDocumento.ExecutarRegeracao();
            }
            catch (Exception e)
            {
                Logger.Logger.error(this.ToString(), e);
            }
        }

    }
}
