/*
 * Checks the data-access repositories against a live database with xUnit facts. Each fact takes a
 * fresh id or group from Banco.novoId so its rows do not meet rows from other runs. The generic
 * cicloDeVida helper drives the insert, duplicate-insert, alter, get and delete sequence for every
 * NF-e section repository and for the XML table mappings. The other facts seed rows with raw SQL,
 * call one lookup repository each and assert the returned values. The supplier fact writes inside
 * a Transacao that it rolls back, then checks that nothing remains visible.
 */
using System;
using System.Linq;
using DAL.Repositorio;
using DAL.Repositorio.Base;
using Dapper;
using Model.ImportacaoModelo;
using Xunit;

namespace Testes
{
    public class RepositorioTestes
    {
        /// <summary>
        /// inserir stores and returns the row, a second inserir with that key returns the stored row
        /// unchanged, alterar changes it, deletar removes it, and alterar of a missing key is false.
        /// </summary>
        private static void cicloDeVida<T>(dynamic repositorio, Func<int, T> cria, Func<T, object> valor) where T : Model.Entidade
        {
            // Values are compared through the valor projection, so a tuple of fields is compared
            // rather than two distinct entity instances; cria(1) is built afresh each time, and
            // only its fields matter.
            T gravado = repositorio.inserir(cria(1));
            Assert.Equal(valor(cria(1)), valor(gravado));
            // For PreXmlNfeIde the second insert carries (2, 2) but must come back as (1, 1), the
            // row already stored under that key.
            Assert.Equal(valor(cria(1)), valor(repositorio.inserir(cria(2))));
            Assert.True(repositorio.alterar(cria(3)));
            // The key is taken from the stored row, so the read goes through the repository's own
            // key rather than through the values of a variant.
            Assert.Equal(valor(cria(3)), valor(repositorio.get(gravado.key())));
            // deletar receives a newly built variant 3 that shares only the key fields with the
            // stored row, so the delete has to find the row by key and not by instance.
            Assert.True(repositorio.deletar(cria(3)));
            Assert.Null(repositorio.get(gravado.key()));
            Assert.False(repositorio.alterar(cria(3)));
        }

        [Fact]
        public void SecoesDaNfeETabelasXmlGravamAlteramEApagam()
        {
            // A single id serves every cycle below; each cycle ends with its row deleted, so the
            // key is absent again when the next repository starts.
            int id = Banco.novoId();
            // The variant v fills both numero and serie, so the projection reads (1, 1) after
            // inserting and (3, 3) after alterar.
            cicloDeVida(new DAL.Repositorio.PreXmlNfeIde(), v => new Model.ImportacaoModelo.PreXmlNfeIde { idPreXmlNfe = id, numero = v, serie = v }, s => (s.numero, s.serie));
            cicloDeVida(new DAL.Repositorio.PreXmlNfeRemetente(), v => new Model.ImportacaoModelo.PreXmlNfeRemetente { idPreXmlNfe = id, cnpjCpf = "r" + v, razaoSocial = "R" + v }, s => (s.cnpjCpf, s.razaoSocial));
            cicloDeVida(new DAL.Repositorio.PreXmlNfeDestinatario(), v => new Model.ImportacaoModelo.PreXmlNfeDestinatario { idPreXmlNfe = id, cnpjCpf = "d" + v, razaoSocial = "D" + v }, s => (s.cnpjCpf, s.razaoSocial));
            cicloDeVida(new DAL.Repositorio.PreXmlNfeTransportadora(), v => new Model.ImportacaoModelo.PreXmlNfeTransportadora { idPreXmlNfe = id, cnpjCpf = "t" + v, razaoSocial = "T" + v }, s => (s.cnpjCpf, s.razaoSocial));
            cicloDeVida(new DAL.Repositorio.PreXmlNfeVeiculo(), v => new Model.ImportacaoModelo.PreXmlNfeVeiculo { idPreXmlNfe = id, placa = "ABC" + v, uf = "S" + v }, s => (s.placa, s.uf));
            // Adding 0.25m makes the stored values 1.25 and then 3.25, so a decimal column that
            // dropped the fraction would fail the comparison.
            cicloDeVida(new DAL.Repositorio.PreXmlNfeTotal(), v => new Model.ImportacaoModelo.PreXmlNfeTotal { idPreXmlNfe = id, valorTotal = v + 0.25m }, s => s.valorTotal);
            cicloDeVida(new DAL.Repositorio.PreXmlNfeInformacoesAdicionais(), v => new Model.ImportacaoModelo.PreXmlNfeInformacoesAdicionais { idPreXmlNfe = id, informacoesComplementares = "i" + v }, s => s.informacoesComplementares);
            // TabelaXml is keyed by its own id rather than idPreXmlNfe; tag stays fixed and only
            // tabela varies between variants.
            cicloDeVida(new DAL.Repositorio.TabelaXml(), v => new Model.TabelaXml { id = id, tag = "det", tabela = "t" + v }, s => (s.tag, s.tabela));
            cicloDeVida(new DAL.Repositorio.TabelaXmlCampo(), v => new Model.TabelaXmlCampo { idTabelaXml = id, tag = "vProd", campo = "c" + v }, s => s.campo);
        }

        [Fact]
        public void ProdutoEAgrupamentoPadrao()
        {
            int grupo = Banco.novoId();
            // Rows are inserted by column position. The product row ties GAS to the values 3 and
            // 320102001, and two grouping rows for GAS differ only in their last two columns.
            Banco.executa(@"INSERT INTO ixlanor.produto VALUES (@grupo, 1, 'GAS', 3, '320102001');
                INSERT INTO ixlanor.produto_agrupamento VALUES (@grupo, 1, 'GAS', 'A', 0), (@grupo, 1, 'GAS', 'B', 1)", new { grupo });

            Assert.Equal("3", new Produto().buscaTipoCombustivel(grupo, 1, "GAS"));
            // An unknown product yields the string "0" rather than null.
            Assert.Equal("0", new Produto().buscaTipoCombustivel(grupo, 1, "NADA"));
            Assert.Equal("GAS", new Produto().buscaProdutoPorTipoCombustivel(grupo, 1, "320102001"));
            // The same code under company 2 has no product row, so the lookup gives null.
            Assert.Null(new Produto().buscaProdutoPorTipoCombustivel(grupo, 2, "320102001"));
            // Of the two grouping rows, the one whose last column is 1 (B) is expected.
            Assert.Equal("B", new ProdutoAgrupamento().buscaDadosProduto(grupo, 1, "GAS").agrupamento);
            // A missing product still returns an object, and only its agrupamento is null.
            Assert.Null(new ProdutoAgrupamento().buscaDadosProduto(grupo, 1, "NADA").agrupamento);
        }

        [Fact]
        public void FornecedorUsaSeuMapeamentoSenaoOCombustivelNaMesmaTransacao()
        {
            int grupo = Banco.novoId();
            using (Transacao trx = new Transacao())
            {
                // Passing trx.transacao puts the inserts in the open transaction, so only
                // repositories built on trx see them.
                trx.conexao.Execute(@"INSERT INTO ixlanor.produto VALUES (@grupo, 1, 'DIESEL', 2, '820101034');
                    INSERT INTO ixlanor.produto_clifor_fornecedor VALUES (@grupo, 1, '123', 'D-10', 'DIESEL-FORN')", new { grupo }, trx.transacao);
                ProdutoCliforFornecedor fornecedor = new ProdutoCliforFornecedor(trx);
                Assert.Equal("DIESEL-FORN", fornecedor.buscaProdutoPorProdutoOrigem(grupo, 1, "D-10", "123"));
                // No supplier mapping exists for origin 820101034, so the lookup falls back to the
                // product whose code column holds that value, DIESEL.
                Assert.Equal("DIESEL", fornecedor.buscaProdutoPorProdutoOrigem(grupo, 1, "820101034", "123"));
                trx.rollback();
            }
            // A repository built without the transaction runs after the rollback and finds
            // nothing, which shows the seeded rows were never committed.
            Assert.Null(new ProdutoCliforFornecedor().buscaProdutoPorProdutoOrigem(grupo, 1, "820101034", "123"));
        }

        [Fact]
        public void ImportacaoDaProgramacaoDeEntregaGravaEDaASequenciaSeguinte()
        {
            int unidade = Banco.novoId();
            ProgramacaoEntrega repositorio = new ProgramacaoEntrega();
            // Only sequencia varies between calls; every other argument is fixed, and a fresh
            // unidade keeps the sequence count at zero to start.
            Func<int?, Model.FuncaoSchema.Ixlanor.ProgramacaoEntregaProcessarImportacao> importa = sequencia => repositorio.programacaoEntregaProcessarImportacao(1, 10, 2, 1, 1, 1, unidade, sequencia, "VPC", null, "SHP", "EDI", "CAR", null, "SO", "INT", "Remetente", "BR", "SP", "Santos", "Rua A", "11000", "IDR", "2026-12-14", "2026-12-20", "CLI", "TRP", "MAT", "Diesel", "DST", "Paulínia", "SP", "Base", "SER", "ABC1D23", "Carreta", "Tanque", "ACC");

            // With a null sequencia the function assigns the next free number: 1, then 2 on the
            // second call.
            Assert.Equal(1, importa(null).sequencia);
            Assert.Equal(2, importa(null).sequencia);
            // Asking explicitly for sequence 2, which now exists, returns null instead of a second
            // row.
            Assert.Null(importa(2));
            var linha = Banco.linhas<dynamic>("SELECT * FROM ixlanor.programacao_entrega WHERE unidade = @unidade AND sequencia = 1", new { unidade }).Single();
            // PostgreSQL folds unquoted column names to lower case, so the dynamic row is read as
            // tipoinclusao, vpc and so on; the two null arguments come back as null columns.
            Assert.Equal((2, "VPC", null, null, "Paulínia", "ACC"), ((int)linha.tipoinclusao, (string)linha.vpc, (string)linha.railhead, (string)linha.quote, (string)linha.destinationcity, (string)linha.accessory));
        }

        [Fact]
        public void FuncoesDaRastreadora()
        {
            int rastreadora = Banco.novoId();
            Rastreadora repositorio = new Rastreadora();
            Assert.True(repositorio.ProcessaMacrosAdmnistradora(rastreadora, 1, "Início", false).sucesso);
            // The second call with code 2 replaces the description, so code 2 ends as "Parada
            // longa" and only two macros exist.
            repositorio.ProcessaMacrosAdmnistradora(rastreadora, 2, "Parada", false);
            repositorio.ProcessaMacrosAdmnistradora(rastreadora, 2, "Parada longa", false);
            // GeraDadosMacro copies the tracker's macros to group 5, company 6; the query orders
            // by codigo to give Início then Parada longa.
            Assert.Equal(2, repositorio.GeraDadosMacro(5, 6, rastreadora).quantidade);
            Assert.Equal(new[] { "Início", "Parada longa" }, Banco.linhas<string>("SELECT descricao FROM ixlanor.rastreadora_macro_empresa WHERE grupo = 5 AND empresa = 6 AND idRastreadora = @rastreadora ORDER BY codigo", new { rastreadora }));

            // After this call with true, the copy holds only Fim, and the rows copied earlier for
            // that company are gone.
            repositorio.ProcessaMacrosAdmnistradora(rastreadora, 3, "Fim", true);
            Assert.Equal(1, repositorio.GeraDadosMacro(5, 6, rastreadora).quantidade);
            Assert.Equal(new[] { "Fim" }, Banco.linhas<string>("SELECT descricao FROM ixlanor.rastreadora_macro_empresa WHERE grupo = 5 AND empresa = 6 AND idRastreadora = @rastreadora", new { rastreadora }));

            int configuracao = Banco.valor<int>("INSERT INTO ixlanor.rastreadora_configuracao (idRastreadora, senha) VALUES (@rastreadora, 'antiga') RETURNING id", new { rastreadora });
            Assert.True(repositorio.AtualizaSenhaConfiguracaoRastreadora(configuracao, "nova").sucesso);
            Assert.Equal("nova", Banco.valor<string>("SELECT senha FROM ixlanor.rastreadora_configuracao WHERE id = @configuracao", new { configuracao }));
            // No configuration has id -1, so the update reports sucesso false.
            Assert.False(repositorio.AtualizaSenhaConfiguracaoRastreadora(-1, "nova").sucesso);
        }
    }
}
