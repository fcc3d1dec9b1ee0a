/*
 * Both stop hooks only set one event. The queue loop checks that event between passes, and after
 * the loop ends the exporter thread is asked to stop before Main returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RaldeNor
{
    /// <summary>
    /// Starts the service: the scheduled exports on a thread of their own, and every
    /// TempoVerificacaoFila minutes a pass of the three queues, until Ctrl+C or SIGTERM.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            RaldeNor raldeNor = new RaldeNor();
            ManualResetEventSlim parada = new ManualResetEventSlim();
            // Cancelling the default action keeps the process alive, so the loop ends on its own
            // and the stop call after it still runs.
            Console.CancelKeyPress += (origem, evento) => { evento.Cancel = true; parada.Set(); };
            using PosixSignalRegistration sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, contexto => { contexto.Cancel = true; parada.Set(); });
            // A background thread does not keep the process running once Main returns.
            new Thread(raldeNor.IniciaExportacaoDocumento) { IsBackground = true }.Start();

            ExecutaHorario executaHorario = new ExecutaHorario();
            GeracaoEmailOcorrencia geracaoEmailOcorrencia = new GeracaoEmailOcorrencia();
            PreExportacaoArquivo preExportacaoArquivo = new PreExportacaoArquivo();
            TimeSpan intervalo = TimeSpan.FromMinutes(int.Parse(Logger.Logger.buscaParametro("TempoVerificacaoFila")));
            // The do-while runs the queues once at start. Wait returns true only when the event is
            // signalled, which ends the loop; a timeout starts another pass.
            do
            {
                executaHorario.ExecutarRegeracao();
                geracaoEmailOcorrencia.executar();
                preExportacaoArquivo.IniciaPreExportacaoArquivo();
            }
            while (!parada.Wait(intervalo));

            Logger.Logger.debug(typeof(Program).ToString(), "Parando: aguardando as exportações em execução");
            raldeNor.ForacarParada();
        }
    }
}
