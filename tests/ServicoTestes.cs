/*
 * Checks the scheduled export service against the database. Tests create export documents through
 * Banco.novoDocumento and register schedule rows through novoHorario. They then run
 * ExecutaHorario, GerenciadorDeHorario or Horario's slot calculation and assert on the CSV files
 * written to the document's folder and on the stored dtUltimaGeracao. Document ids are collected
 * as schedules are added, and Dispose deletes their schedule rows. One fact stops and restarts the
 * shared GerenciadorDeHorario.current on a background thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Model.Service;
using RaldeNor;
using Xunit;

namespace Testes
{
    public class ServicoTestes : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so this list holds
        /// only the current test's documents.
        /// </summary>
        private readonly List<int> documentos = new List<int>();

        /// <summary>
        /// Drops the test's schedules, so that a service started later does not run them.
        /// </summary>
        public void Dispose()
        {
            Banco.executa("DELETE FROM ixlanor.exportacao_documento_horario WHERE idExportacaoDocumento_id = ANY(@documentos)", new { documentos });
        }

        private Horario novoHorario(int documento, TimeSpan hora, DateTime? dtUltimaGeracao, int ativoInativo = 1)
        {
            documentos.Add(documento);
            // RETURNING id hands back the new row's key, which busca then uses to read the stored
            // row.
            int id = Banco.valor<int>("INSERT INTO ixlanor.exportacao_documento_horario (idExportacaoDocumento_id, horario, dtUltimaGeracao, ativoInativo) VALUES (@documento, @hora, @dtUltimaGeracao, @ativoInativo) RETURNING id",
                new { documento, hora, dtUltimaGeracao, ativoInativo });
            Horario horario = new Horario();
            // The Horario is filled from the row as stored, with dtUltimaGeracao passed again as
            // its own argument.
            horario.convertExportacaoDocumentoHorarioToHorario(new BLL.ExportacaoDocumentoHorario().busca(id), dtUltimaGeracao);
            return horario;
        }

        [Fact]
        public void ExportacaoAgendadaGravaOArquivoEAvancaAUltimaGeracao()
        {
            // The query reads @dataReferencia, and the file lines show that it receives the slot's
            // time, as in "a;" + slot.
            var (documento, pasta) = Banco.novoDocumento("SELECT 'a' AS letra, @dataReferencia AS referencia UNION ALL SELECT 'b', @dataReferencia");
            Horario horario = novoHorario(documento, new TimeSpan(8, 30, 0), null);
            // Taken before any run, so the later assertion can show that exporting an earlier slot
            // leaves dataAlteracao untouched.
            DateTime alteracao = new BLL.ExportacaoDocumentoHorario().busca(horario.id).dataAlteracao;
            DateTime slot = new DateTime(2026, 12, 1, 8, 30, 0);
            horario.dataHora = slot;

            new ExecutaHorario().Executar(horario, false);
            // The file is named doc_ plus the slot as yyyyMMddHHmm, with a header line and fields
            // separated by ';'.
            Assert.Equal(new[] { "letra;referencia", "a;" + slot, "b;" + slot }, File.ReadAllLines(Path.Combine(pasta, "doc_202612010830.csv")));

            // An earlier slot exports its own file but does not move dtUltimaGeracao back.
            horario.dataHora = slot.AddDays(-1);
            new ExecutaHorario().Executar(horario, true);
            Assert.True(File.Exists(Path.Combine(pasta, "doc_202611300830.csv")));
            Model.ExportacaoDocumentoHorario linha = new BLL.ExportacaoDocumentoHorario().busca(horario.id);
            // dtUltimaGeracao stays at the later slot written by the first run, not the earlier
            // one just exported.
            Assert.Equal((slot, alteracao), (linha.dtUltimaGeracao, linha.dataAlteracao));
        }

        [Fact]
        public void HorarioInativoNaoECarregadoNemExportado()
        {
            var (documento, pasta) = Banco.novoDocumento("SELECT 1 AS um");
            Horario horario = novoHorario(documento, new TimeSpan(8, 30, 0), null, 0);
            // An inactive schedule is not loaded, so the manager reports 0 running schedules.
            Assert.Equal(0, new GerenciadorDeHorario(horario).quantidadeHorarioEmExecucao());
            horario.dataHora = new DateTime(2026, 12, 1, 8, 30, 0);
            new ExecutaHorario().Executar(horario, false);
            Assert.Empty(Directory.GetFiles(pasta));
        }

        [Fact]
        public void ProximoSlotESlotsNaoExecutados()
        {
            DateTime slot = Banco.slotPassado();
            // Last generated three days before slot, so the missed slots are slot-2, slot-1 and
            // slot, and the next one is slot+1.
            Horario horario = new Horario { horario = slot.TimeOfDay, dtUltimaGeracao = slot.AddDays(-3) };
            horario.GeraProximoIntervaloHorario();
            Assert.Equal(new[] { slot.AddDays(-2), slot.AddDays(-1), slot }, horario.dataHoraNaoExecutado.Select(h => h.dataHora));
            Assert.Equal(slot.AddDays(1), horario.dataHora);

            // From the slot just handled the next one follows, with nothing missed.
            horario.GeraProximoIntervaloHorario();
            Assert.Empty(horario.dataHoraNaoExecutado);
            Assert.Equal(slot.AddDays(2), horario.dataHora);

            // Never exported: the first slot after now.
            Horario novo = new Horario { horario = slot.TimeOfDay };
            novo.GeraProximoIntervaloHorario();
            Assert.Empty(novo.dataHoraNaoExecutado);
            Assert.Equal(slot.AddDays(1), novo.dataHora);
        }

        [Fact]
        public void CadaSlotNaoExecutadoEExportadoUmaVez()
        {
            // A per-test sequence counts the exports: each run's query calls nextval, so
            // last_value equals the number of runs.
            string execucoes = "ixlanor.execucoes_" + Banco.novoId();
            Banco.executa($"CREATE SEQUENCE {execucoes}");
            var (documento, pasta) = Banco.novoDocumento($"SELECT nextval('{execucoes}') AS execucao");
            DateTime slot = Banco.slotPassado();
            GerenciadorDeHorario gerenciador = new GerenciadorDeHorario(novoHorario(documento, slot.TimeOfDay, slot.AddDays(-3)));
            Horario emExecucao = gerenciador.horarioEmExecucao().Single();
            // Waits up to 30 seconds for the manager to work through the three missed slots.
            Assert.True(SpinWait.SpinUntil(() => emExecucao.dataHoraNaoExecutado.Count == 0, TimeSpan.FromSeconds(30)));

            string[] esperados = new[] { -2, -1, 0 }.Select(dias => $"doc_{slot.AddDays(dias):yyyyMMddHHmm}.csv").ToArray();
            Assert.Equal(esperados, Directory.GetFiles(pasta).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(slot, new BLL.ExportacaoDocumentoHorario().busca(emExecucao.id).dtUltimaGeracao);
            // A value of 3 shows each missed slot was exported once, with no slot run twice.
            Assert.Equal(3, Banco.valor<long>($"SELECT last_value FROM {execucoes}"));
            Banco.executa($"DROP SEQUENCE {execucoes}");
        }

        [Fact]
        public void ReiniciadoAposParadaForcadaNaoAdiantaUmHorarioEmRecuperacao()
        {
            // The catch-up of three slots outlasts the loop's first wake, which a schedule due in
            // a few seconds brings.
            var (lento, _) = Banco.novoDocumento("SELECT (SELECT 1 FROM pg_sleep(3)) AS espera");
            var (rapido, _) = Banco.novoDocumento("SELECT 1 AS um");
            DateTime slot = Banco.slotPassado();
            Horario atrasado = novoHorario(lento, slot.TimeOfDay, slot.AddDays(-3));
            // This second schedule falls due in five seconds and wakes the loop while the slow
            // catch-up is still running.
            novoHorario(rapido, DateTime.Now.AddSeconds(5).TimeOfDay, null);

            GerenciadorDeHorario.current.ForceStop();
            // Start runs on a background thread so the test can keep polling, and IsBackground
            // keeps that thread from holding the process open.
            new Thread(GerenciadorDeHorario.current.Start) { IsBackground = true }.Start();
            Horario emExecucao = null;
            Assert.True(SpinWait.SpinUntil(() => (emExecucao = GerenciadorDeHorario.current.horarioEmExecucao().FirstOrDefault(h => h.id == atrasado.id)) != null, TimeSpan.FromSeconds(10)));
            // Recorded before the catch-up ends and compared after it, so an advance during
            // recovery would show up as a different dataHora.
            DateTime proximo = emExecucao.dataHora;
            Assert.True(SpinWait.SpinUntil(() => emExecucao.dataHoraNaoExecutado.Count == 0, TimeSpan.FromSeconds(30)));
            GerenciadorDeHorario.current.Stop();
            Assert.Equal(proximo, emExecucao.dataHora);
        }

        [Fact]
        public void RecargaDosHorariosEInteiraQuandoAlgoMudou()
        {
            var (documento, _) = Banco.novoDocumento("SELECT 1 AS um");
            Horario antigo = novoHorario(documento, new TimeSpan(8, 0, 0), null, 0);
            // Read from the database between the two inserts, so only the second schedule changed
            // after this moment.
            DateTime antes = Banco.valor<DateTime>("SELECT localtimestamp");
            Horario novo = novoHorario(documento, new TimeSpan(9, 0, 0), null);

            BLL.ExportacaoDocumentoHorario bll = new BLL.ExportacaoDocumentoHorario();
            Assert.Contains(bll.buscaHorarios(null), h => h.id == antigo.id);
            // Although only the new row changed after antes, both rows come back: any change
            // reloads the full set, including inactive rows.
            Assert.Equal(2, bll.buscaHorarios(antes).Count(h => h.id == antigo.id || h.id == novo.id));
            // Nothing changed after a future moment, so nothing is returned.
            Assert.Empty(bll.buscaHorarios(DateTime.Now.AddHours(1)));
        }
    }
}
