/*
 * A setup transaction first resets or seeds every row the later calls depend on and commits, so
 * the program can run again with the same keys. Each call after it uses a repository built without
 * a transaction. The tracker configuration id settled in setup is the one whose password is
 * changed at the end.
 */
using System;
using Dapper;
using DAL.Repositorio;
using DAL.Repositorio.Base;

// Example of the library: stages an NF-e section, alters and reads it back, looks a product up
// through a supplier's code, imports a delivery schedule and runs the tracker functions.
int idConfiguracao;
using (Transacao trx = new Transacao())
{
    trx.conexao.Execute("DELETE FROM ixlanor.pre_xml_nfe_ide WHERE idPreXmlNfe = 1");
    trx.conexao.Execute("DELETE FROM ixlanor.produto_clifor_fornecedor WHERE grupo = 1 AND empresa = 1");
    // ON CONFLICT DO NOTHING keeps a product row that is already present, so a rerun neither fails
    // nor changes it.
    trx.conexao.Execute("INSERT INTO ixlanor.produto VALUES (1, 1, 'DIESEL-S10', 2, '820101034') ON CONFLICT DO NOTHING");
    // min(id) yields one NULL row when tracker 7 has no configuration; ?? then inserts one and
    // takes the id that RETURNING gives back.
    idConfiguracao = trx.conexao.ExecuteScalar<int?>("SELECT min(id) FROM ixlanor.rastreadora_configuracao WHERE idRastreadora = 7")
        ?? trx.conexao.ExecuteScalar<int>("INSERT INTO ixlanor.rastreadora_configuracao (idRastreadora, senha) VALUES (7, 'antiga') RETURNING id");
    // Without this commit, Dispose would roll the reset and the inserts back.
    trx.commit();
}

DAL.Repositorio.PreXmlNfeIde ide = new DAL.Repositorio.PreXmlNfeIde();
Model.ImportacaoModelo.PreXmlNfeIde gravada = ide.inserir(new Model.ImportacaoModelo.PreXmlNfeIde { idPreXmlNfe = 1, numero = 1001, serie = 1 });
Console.WriteLine($"inserir: {gravada.keyToString()}, numero {gravada.numero}, serie {gravada.serie}");
Console.WriteLine($"alterar: {ide.alterar(new Model.ImportacaoModelo.PreXmlNfeIde { idPreXmlNfe = 1, numero = 1002, serie = 3 })}");
// Reading key 1 back shows whether the alterar values, numero 1002 and serie 3, reached the row.
Model.ImportacaoModelo.PreXmlNfeIde lida = ide.get(1);
Console.WriteLine($"lida: numero {lida.numero}, serie {lida.serie}");

ProdutoCliforFornecedor fornecedor = new ProdutoCliforFornecedor();
Console.WriteLine($"produto do fornecedor pelo código 820101034: {fornecedor.buscaProdutoPorProdutoOrigem(1, 1, "820101034", "12345678000199")}");
Console.WriteLine($"tipo de combustível de DIESEL-S10: {new Produto().buscaTipoCombustivel(1, 1, "DIESEL-S10")}");

Model.FuncaoSchema.Ixlanor.ProgramacaoEntregaProcessarImportacao importada = new ProgramacaoEntrega().programacaoEntregaProcessarImportacao(1, 10, 1, 1, 1, 1, 1, null, "VPC1", null, "SHP-1", "EDI-1", "CARRIER", null, "SO-1", "INT-1", "Remetente SA", "BR", "SP", "Santos", "Rua A, 1", "11000000", "ID-1", "2026-12-14", "2026-12-20", "CLI", "TRP", "MAT-1", "Diesel", "DST-1", "Paulínia", "SP", "Base Paulínia", "SER-1", "ABC1D23", "Carreta", "Tanque", null);
Console.WriteLine($"programação de entrega importada: sequencia {importada.sequencia}");

Rastreadora rastreadora = new Rastreadora();
Model.FuncaoSchema.Ixlanor.RetPadrao macro = rastreadora.ProcessaMacrosAdmnistradora(7, 1, "Início de viagem", true);
Console.WriteLine($"macro: {macro.sucesso} {macro.mensagem}");
Model.FuncaoSchema.Ixlanor.RetPadrao senha = rastreadora.AtualizaSenhaConfiguracaoRastreadora(idConfiguracao, "nova");
Console.WriteLine($"senha: {senha.sucesso} {senha.mensagem}");
Console.WriteLine($"macros copiadas para grupo 1, empresa 1: {rastreadora.GeraDadosMacro(1, 1, 7).quantidade}");
