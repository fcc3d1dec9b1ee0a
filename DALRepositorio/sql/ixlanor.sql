-- Schema of the DAL and the RaldeNor service. Column names are the models' property names, which
-- PostgreSQL folds to lower case. Safe to load again: it creates what is missing and replaces the
-- functions.
CREATE SCHEMA IF NOT EXISTS ixlanor;

CREATE TABLE IF NOT EXISTS ixlanor.produto (
    grupo int, empresa int, codigo text, tipoCombustivel int, codigoCombustivelCtf text,
    PRIMARY KEY (grupo, empresa, codigo));
CREATE TABLE IF NOT EXISTS ixlanor.produto_agrupamento (
    grupo int, empresa int, produto_id text, agrupamento text, padrao int,
    PRIMARY KEY (grupo, empresa, produto_id, agrupamento));
CREATE TABLE IF NOT EXISTS ixlanor.produto_clifor_fornecedor (
    grupo int, empresa int, cnpjCpfCodigo text, produtoOrigem text, produto text,
    PRIMARY KEY (grupo, empresa, cnpjCpfCodigo, produtoOrigem));
CREATE TABLE IF NOT EXISTS ixlanor.tabela_xml (id int PRIMARY KEY, tag text, tabela text);
CREATE TABLE IF NOT EXISTS ixlanor.tabela_xml_campo (
    idTabelaXml int, tag text, campo text, PRIMARY KEY (idTabelaXml, tag));

CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_ide (idPreXmlNfe int PRIMARY KEY, numero int, serie int);
CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_remetente (idPreXmlNfe int PRIMARY KEY, cnpjCpf text, razaoSocial text);
CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_destinatario (idPreXmlNfe int PRIMARY KEY, cnpjCpf text, razaoSocial text);
CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_transportadora (idPreXmlNfe int PRIMARY KEY, cnpjCpf text, razaoSocial text);
CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_veiculo (idPreXmlNfe int PRIMARY KEY, placa text, uf text);
CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_total (idPreXmlNfe int PRIMARY KEY, valorTotal numeric(15, 2));
CREATE TABLE IF NOT EXISTS ixlanor.pre_xml_nfe_informacoes_adicionais (idPreXmlNfe int PRIMARY KEY, informacoesComplementares text);

CREATE TABLE IF NOT EXISTS ixlanor.programacao_entrega (
    tipoIntegracao int, codigoUsuario int, tipoInclusao int, grupo int, empresa int, filial int,
    unidade int, sequencia int, vpc text, railHead text, shipmentNumber text, ediControlNo text,
    carrier text, quote text, salesOrder text, identificacaoIntercambio text,
    razaoSocialRemetente text, pcPaisRemetente text, ufRemetente text, cidadeRemetente text,
    enderecoRemetente text, cepRemetente text, identificationCodeRemetente text,
    dataPrazoInicial text, dataPrazoFinal text, interchangeIdCliente text,
    interchangeIdTransportadora text, material text, materialDescription text,
    destinationCode text, destinationCity text, destinationState text, destinationName text,
    serialNumber text, vehicle text, vehicleName text, vehicleType text, accessory text,
    PRIMARY KEY (grupo, empresa, filial, unidade, sequencia));

CREATE TABLE IF NOT EXISTS ixlanor.rastreadora_configuracao (id serial PRIMARY KEY, idRastreadora int, senha text);
CREATE TABLE IF NOT EXISTS ixlanor.rastreadora_macro (
    idRastreadora int, codigo int, descricao text, PRIMARY KEY (idRastreadora, codigo));
CREATE TABLE IF NOT EXISTS ixlanor.rastreadora_macro_empresa (
    grupo int, empresa int, idRastreadora int, codigo int, descricao text,
    PRIMARY KEY (grupo, empresa, idRastreadora, codigo));

CREATE TABLE IF NOT EXISTS ixlanor.exportacao_documento (
    id serial PRIMARY KEY, descricao text, consulta text, diretorio text);
CREATE TABLE IF NOT EXISTS ixlanor.exportacao_documento_horario (
    id serial PRIMARY KEY, idExportacaoDocumento_id int REFERENCES ixlanor.exportacao_documento,
    ativoInativo int NOT NULL DEFAULT 1, horario time NOT NULL, dtUltimaGeracao timestamp,
    dataAlteracao timestamp NOT NULL DEFAULT now(), dataInclusao timestamp NOT NULL DEFAULT now());
CREATE TABLE IF NOT EXISTS ixlanor.exportacao_documento_regeracao (
    id serial PRIMARY KEY, idExportacaoDocumento_id int REFERENCES ixlanor.exportacao_documento,
    dataReferencia timestamp NOT NULL, dataProcessamento timestamp);
CREATE TABLE IF NOT EXISTS ixlanor.ocorrencia_email (
    id serial PRIMARY KEY, destinatario text, assunto text, mensagem text, dataEnvio timestamp);
CREATE TABLE IF NOT EXISTS ixlanor.pre_exportacao_arquivo (
    id serial PRIMARY KEY, diretorio text, nomeArquivo text, conteudo text, dataProcessamento timestamp);

-- Stores one delivery schedule; a null sequencia takes the next one of that unit.
CREATE OR REPLACE FUNCTION ixlanor.fnc_programacaoentrega_processar_importacao(
    p_tipoIntegracao int, p_codigoUsuario int, p_tipoInclusao int, p_grupo int, p_empresa int,
    p_filial int, p_unidade int, p_sequencia int, p_vpc text, p_railHead text,
    p_shipmentNumber text, p_ediControlNo text, p_carrier text, p_quote text, p_salesOrder text,
    p_identificacaoIntercambio text, p_razaoSocialRemetente text, p_pcPaisRemetente text,
    p_ufRemetente text, p_cidadeRemetente text, p_enderecoRemetente text, p_cepRemetente text,
    p_identificationCodeRemetente text, p_dataPrazoInicial text, p_dataPrazoFinal text,
    p_interchangeIdCliente text, p_interchangeIdTransportadora text, p_material text,
    p_materialDescription text, p_destinationCode text, p_destinationCity text,
    p_destinationState text, p_destinationName text, p_serialNumber text, p_vehicle text,
    p_vehicleName text, p_vehicleType text, p_accessory text)
RETURNS TABLE (sequencia int) LANGUAGE sql AS $$
    INSERT INTO ixlanor.programacao_entrega VALUES (
        p_tipoIntegracao, p_codigoUsuario, p_tipoInclusao, p_grupo, p_empresa, p_filial, p_unidade,
        COALESCE(p_sequencia, (SELECT COALESCE(MAX(pe.sequencia), 0) + 1 FROM ixlanor.programacao_entrega pe
            WHERE pe.grupo = p_grupo AND pe.empresa = p_empresa AND pe.filial = p_filial AND pe.unidade = p_unidade)),
        p_vpc, p_railHead, p_shipmentNumber, p_ediControlNo, p_carrier, p_quote, p_salesOrder,
        p_identificacaoIntercambio, p_razaoSocialRemetente, p_pcPaisRemetente, p_ufRemetente,
        p_cidadeRemetente, p_enderecoRemetente, p_cepRemetente, p_identificationCodeRemetente,
        p_dataPrazoInicial, p_dataPrazoFinal, p_interchangeIdCliente, p_interchangeIdTransportadora,
        p_material, p_materialDescription, p_destinationCode, p_destinationCity, p_destinationState,
        p_destinationName, p_serialNumber, p_vehicle, p_vehicleName, p_vehicleType, p_accessory)
    RETURNING programacao_entrega.sequencia;
$$;

-- Replaces that company's copy of the tracker's macros and returns how many it holds.
CREATE OR REPLACE FUNCTION ixlanor.fnc_gera_dados_macro_rastreadora(p_grupo int, p_empresa int, p_idRastreadora int)
RETURNS TABLE (quantidade int) LANGUAGE sql AS $$
    DELETE FROM ixlanor.rastreadora_macro_empresa
        WHERE grupo = p_grupo AND empresa = p_empresa AND idRastreadora = p_idRastreadora;
    WITH copia AS (
        INSERT INTO ixlanor.rastreadora_macro_empresa
        SELECT p_grupo, p_empresa, idRastreadora, codigo, descricao FROM ixlanor.rastreadora_macro
        WHERE idRastreadora = p_idRastreadora RETURNING 1)
    SELECT count(*)::int FROM copia;
$$;

CREATE OR REPLACE FUNCTION ixlanor.fnc_atualiza_senha_configuracao_rastreadora(p_id int, p_senha text)
RETURNS TABLE (sucesso boolean, mensagem text) LANGUAGE sql AS $$
    WITH alterada AS (UPDATE ixlanor.rastreadora_configuracao SET senha = p_senha WHERE id = p_id RETURNING id)
    SELECT count(*) > 0, CASE WHEN count(*) > 0 THEN 'Senha alterada' ELSE 'Configuração ' || p_id || ' não existe' END
    FROM alterada;
$$;

-- With p_deletarRegistros the tracker's macros are deleted first; then the macro is stored or updated.
CREATE OR REPLACE FUNCTION ixlanor.fnc_processa_macros_rastreadora(
    p_idRastreadora int, p_codigo int, p_descricao text, p_deletarRegistros boolean)
RETURNS TABLE (sucesso boolean, mensagem text) LANGUAGE sql AS $$
    DELETE FROM ixlanor.rastreadora_macro WHERE p_deletarRegistros AND idRastreadora = p_idRastreadora;
    INSERT INTO ixlanor.rastreadora_macro VALUES (p_idRastreadora, p_codigo, p_descricao)
        ON CONFLICT (idRastreadora, codigo) DO UPDATE SET descricao = EXCLUDED.descricao;
    SELECT true, 'Macro ' || p_codigo || ' processada';
$$;
