/*
 * Each class ties one ixlanor database function to its result type. Its constructor passes the
 * function name and its own parameters to Funcao in signature order, and Repositorio.executaFuncao
 * binds them as @p0, @p1 and so on, then maps every returned row onto the type argument. Only
 * position links a value to a function parameter, so reordering constructor arguments of the same
 * type shifts values without any error.
 */
using Model.FuncaoSchema.Ixlanor;

namespace DAL.Repositorio.FuncaoSchema.Ixlanor
{
    public class ProgramacaoEntregaProcessarImportacao : Funcao<Model.FuncaoSchema.Ixlanor.ProgramacaoEntregaProcessarImportacao>
    {
        public ProgramacaoEntregaProcessarImportacao(int tipoIntegracao, int codigoUsuario, int tipoInclusao, int grupo, int empresa, int filial, int unidade, int? sequencia, string vpc, string railHead, string shipmentNumber, string ediControlNo, string carrier, string Quote, string salesOrder, string identificacaoIntercambio, string razaoSocialRemetente, string pcPaisRemetente, string ufRemetente, string cidadeRemetente, string enderecoRemetente, string cepRemetente, string identificationCodeRemetente, string dataPrazoInicial, string dataPrazoFinal, string interchangeIdCliente, string interchangeIdTransportadora, string material, string materialDescription, string destinationCode, string destinationCity, string destinationState, string destinationName, string serialNumber, string vehicle, string vehicleName, string vehicleType, string accessory)
            : base("ixlanor.fnc_programacaoentrega_processar_importacao", tipoIntegracao, codigoUsuario, tipoInclusao, grupo, empresa, filial, unidade, sequencia, vpc, railHead, shipmentNumber, ediControlNo, carrier, Quote, salesOrder, identificacaoIntercambio, razaoSocialRemetente, pcPaisRemetente, ufRemetente, cidadeRemetente, enderecoRemetente, cepRemetente, identificationCodeRemetente, dataPrazoInicial, dataPrazoFinal, interchangeIdCliente, interchangeIdTransportadora, material, materialDescription, destinationCode, destinationCity, destinationState, destinationName, serialNumber, vehicle, vehicleName, vehicleType, accessory)
        {
        }
    }

    public class GeraDadosMacroRastreadora : Funcao<RetGeraDadosMacroRastreadora>
    {
        public GeraDadosMacroRastreadora(int grupo, int empresa, int idRastreadora)
            : base("ixlanor.fnc_gera_dados_macro_rastreadora", grupo, empresa, idRastreadora)
        {
        }
    }

    public class AtualizaSenhaConfiguracaoRastreadora : Funcao<RetPadrao>
    {
        public AtualizaSenhaConfiguracaoRastreadora(int idRastreadoraConfiguracao, string senha)
            : base("ixlanor.fnc_atualiza_senha_configuracao_rastreadora", idRastreadoraConfiguracao, senha)
        {
        }
    }

    public class ProcessaMacrosRastreadora : Funcao<RetPadrao>
    {
        public ProcessaMacrosRastreadora(int idRastreadora, int codigo, string descricao, bool deletarRegistros)
            : base("ixlanor.fnc_processa_macros_rastreadora", idRastreadora, codigo, descricao, deletarRegistros)
        {
        }
    }
}
