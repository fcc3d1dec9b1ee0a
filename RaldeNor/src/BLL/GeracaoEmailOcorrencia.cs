using System;
using System.Net.Mail;

namespace BLL
{
    public class GeracaoEmailOcorrencia
    {
        /// <summary>
        /// Sends each queued e-mail through the SMTP server of the settings and stamps dataEnvio.
        /// </summary>
        public void ProcessaFilaExportacao()
        {
            Fila.processa<Model.OcorrenciaEmail>(ToString(), o => o.dataEnvio == null, ocorrencia =>
            {
                using (SmtpClient smtp = new SmtpClient(Logger.Logger.buscaParametro("ServidorSmtp"), int.Parse(Logger.Logger.buscaParametro("PortaSmtp"))))
                {
                    smtp.Send(Logger.Logger.buscaParametro("EmailRemetente"), ocorrencia.destinatario, ocorrencia.assunto, ocorrencia.mensagem);
                }
                ocorrencia.dataEnvio = DateTime.Now;
            });
        }
    }
}
