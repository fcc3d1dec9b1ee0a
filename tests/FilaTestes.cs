/*
 * Each test seeds its own rows, keeping the ids from RETURNING, and runs one queue pass against
 * the live database. It then checks both the files or mail produced and that those same ids were
 * marked processed. Folders come from Banco.novaPasta and e-mail subjects carry a random number,
 * so leftovers of other runs are not counted.
 */
using System;
using System.IO;
using System.Linq;
using RaldeNor;
using Xunit;

namespace Testes
{
    public class FilaTestes
    {
        [Fact]
        public void RegeracaoGeraUmArquivoPorReferenciaUmaVez()
        {
            var (documento, pasta) = Banco.novoDocumento("SELECT @dataReferencia AS referencia");
            // Two references a month apart. Through yyyyMMddHHmm, 2026-01-02 03:04 becomes
            // doc_202601020304.csv and 2026-02-03 04:05 becomes doc_202602030405.csv.
            int[] ids = Banco.linhas<int>("INSERT INTO ixlanor.exportacao_documento_regeracao (idExportacaoDocumento_id, dataReferencia) VALUES (@documento, '2026-01-02 03:04'), (@documento, '2026-02-03 04:05') RETURNING id", new { documento }).ToArray();

            new ExecutaHorario().ExecutarRegeracao();
            // The names are sorted, since GetFiles returns them in no set order.
            Assert.Equal(new[] { "doc_202601020304.csv", "doc_202602030405.csv" }, Directory.GetFiles(pasta).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(0, Banco.valor<int>("SELECT count(*)::int FROM ixlanor.exportacao_documento_regeracao WHERE id = ANY(@ids) AND dataProcessamento IS NULL", new { ids }));

            Array.ForEach(Directory.GetFiles(pasta), File.Delete);
            // With both rows already stamped, a second pass must find nothing pending for this
            // document and write no file.
            new ExecutaHorario().ExecutarRegeracao();
            Assert.Empty(Directory.GetFiles(pasta));
        }

        /// <summary>
        /// Needs the SMTP server that tests/preparar.sh starts, which keeps messages in /tmp/raldenor-mail.
        /// </summary>
        [Fact]
        public void EmailsVaoPeloSmtpEUmSemDestinatarioFicaNaFila()
        {
            string assunto = "Ocorrencia " + Banco.novoId();
            int[] ids = Banco.linhas<int>("INSERT INTO ixlanor.ocorrencia_email (destinatario, assunto, mensagem) VALUES ('a@exemplo.com', @assunto || ' A', 'Mensagem A'), ('', @assunto || ' X', 'Mensagem X'), ('b@exemplo.com', @assunto || ' B', 'Mensagem B') RETURNING id", new { assunto }).ToArray();

            new GeracaoEmailOcorrencia().executar();
            // Ordered by id, the flags line up with A, X, B; only the row with the empty recipient
            // is expected to stay unsent.
            Assert.Equal(new[] { false, true, false }, Banco.linhas<bool>("SELECT dataEnvio IS NULL FROM ixlanor.ocorrencia_email WHERE id = ANY(@ids) ORDER BY id", new { ids }));
            // The random subject filters out messages that other tests and runs leave in the
            // shared mail folder.
            string[] recebidas = Directory.GetFiles("/tmp/raldenor-mail/new").Select(File.ReadAllText).Where(m => m.Contains(assunto)).ToArray();
            Assert.Equal(2, recebidas.Length);
            foreach (string letra in new[] { "a", "b" })
            {
                Assert.Contains(recebidas, m => m.Contains($"To: {letra}@exemplo.com") && m.Contains($"Subject: {assunto} {letra.ToUpper()}") && m.Contains($"Mensagem {letra.ToUpper()}"));
            }
            Banco.executa("DELETE FROM ixlanor.ocorrencia_email WHERE id = ANY(@ids)", new { ids });
        }

        [Fact]
        public void PreExportacaoGravaCadaArquivoEMarcaALinha()
        {
            string pasta = Banco.novaPasta();
            int[] ids = Banco.linhas<int>("INSERT INTO ixlanor.pre_exportacao_arquivo (diretorio, nomeArquivo, conteudo) VALUES (@pasta, 'a.txt', 'conteúdo a'), (@pasta, 'b.txt', 'conteúdo b') RETURNING id", new { pasta }).ToArray();

            new PreExportacaoArquivo().IniciaPreExportacaoArquivo();
            Assert.Equal("conteúdo a", File.ReadAllText(Path.Combine(pasta, "a.txt")));
            Assert.Equal("conteúdo b", File.ReadAllText(Path.Combine(pasta, "b.txt")));
            Assert.Equal(0, Banco.valor<int>("SELECT count(*)::int FROM ixlanor.pre_exportacao_arquivo WHERE id = ANY(@ids) AND dataProcessamento IS NULL", new { ids }));
        }
    }
}
