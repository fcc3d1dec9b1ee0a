/*
 * Sends one delivery-schedule import, passed as 38 separate values, to a database function and
 * returns the first row it yields. The method first writes a debug line showing the call as SELECT
 * text with every argument in order. It then runs a function object built from the same values
 * through executaFuncao. Errors are logged and produce null, so callers must check the result.
 */
using System;
using DAL.Repositorio.Base;
using System.Linq;
using System.Text;
using Model.FuncaoSchema.Ixlanor;

namespace DAL.Repositorio
{
    public class ProgramacaoEntrega : Repositorio<Model.ProgramacaoEntrega>, IDisposable
    {
        public ProgramacaoEntrega() : base()
        {
        }

        public ProgramacaoEntrega(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Dates arrive as strings and are passed on unchanged; nothing here parses or validates
        /// any argument.
        /// </summary>
        public Model.FuncaoSchema.Ixlanor.ProgramacaoEntregaProcessarImportacao programacaoEntregaProcessarImportacao(int tipoIntegracao, int codigoUsuario, int tipoInclusao, int grupo, int empresa, int filial, int unidade, int? sequencia, string vpc, string railHead, string shipmentNumber, string ediControlNo, string carrier, string Quote, string salesOrder, string identificacaoIntercambio, string razaoSocialRemetente, string pcPaisRemetente, string ufRemetente, string cidadeRemetente, string enderecoRemetente, string cepRemetente, string identificationCodeRemetente, string dataPrazoInicial, string dataPrazoFinal, string interchangeIdCliente, string interchangeIdTransportadora, string material, string materialDescription, string destinationCode, string destinationCity, string destinationState, string destinationName, string serialNumber, string vehicle, string vehicleName, string vehicleType, string accessory)
        {
            // Stays null when the function returns no rows or throws.
            ProgramacaoEntregaProcessarImportacao retorno = null;
            StringBuilder log = new StringBuilder();
            log.AppendFormat("({0}, ", tipoIntegracao);
            log.AppendFormat("{0}, ", codigoUsuario);
            log.AppendFormat("{0}, ", tipoInclusao);
            log.AppendFormat("{0}, ", grupo);
            log.AppendFormat("{0}, ", empresa);
            log.AppendFormat("{0}, ", filial);
            log.AppendFormat("{0}, ", unidade);
            // Null arguments are written as the word null so each position in the log line stays
            // filled; a sequencia of 5 prints as 5, and a missing one as null.
            log.AppendFormat("{0}, ", sequencia?.ToString() ?? "null");
            log.AppendFormat("{0}, ", vpc ?? "null");
            log.AppendFormat("{0}, ", railHead ?? "null");
            log.AppendFormat("{0}, ", shipmentNumber ?? "null");
            log.AppendFormat("{0}, ", ediControlNo ?? "null");
            log.AppendFormat("{0}, ", carrier ?? "null");
            log.AppendFormat("{0}, ", Quote ?? "null");
            log.AppendFormat("{0}, ", salesOrder ?? "null");
            log.AppendFormat("{0}, ", identificacaoIntercambio ?? "null");
            log.AppendFormat("{0}, ", razaoSocialRemetente ?? "null");
            log.AppendFormat("{0}, ", pcPaisRemetente ?? "null");
            log.AppendFormat("{0}, ", ufRemetente ?? "null");
            log.AppendFormat("{0}, ", cidadeRemetente ?? "null");
            log.AppendFormat("{0}, ", enderecoRemetente ?? "null");
            log.AppendFormat("{0}, ", cepRemetente ?? "null");
            log.AppendFormat("{0}, ", identificationCodeRemetente ?? "null");
            log.AppendFormat("{0}, ", dataPrazoInicial ?? "null");
            log.AppendFormat("{0}, ", dataPrazoFinal ?? "null");
            log.AppendFormat("{0}, ", interchangeIdCliente ?? "null");
            log.AppendFormat("{0}, ", interchangeIdTransportadora ?? "null");
            log.AppendFormat("{0}, ", material ?? "null");
            log.AppendFormat("{0}, ", materialDescription ?? "null");
            log.AppendFormat("{0}, ", destinationCode ?? "null");
            log.AppendFormat("{0}, ", destinationCity ?? "null");
            log.AppendFormat("{0}, ", destinationState ?? "null");
            log.AppendFormat("{0}, ", destinationName ?? "null");
            log.AppendFormat("{0}, ", serialNumber ?? "null");
            log.AppendFormat("{0}, ", vehicle ?? "null");
            log.AppendFormat("{0}, ", vehicleName ?? "null");
            log.AppendFormat("{0}, ", vehicleType ?? "null");
            // The last value closes the list with ");" instead of ", ", so an accessory of "A1"
            // ends the log with "A1);".
            log.AppendFormat("{0});", accessory ?? "null");
            // Logged before execution, so the arguments are on record even when the call fails.
            // The text itself is never executed, and its strings appear without quotes.
            Logger.Logger.debug(ToString(), "SELECT * FROM ixlanor.fnc_programacaoentrega_processar_importacao" + log.ToString());
            try
            {
                // The argument order here must match the log lines above for the log to describe
                // the real call; only the first returned row is kept.
                retorno = executaFuncao(new DAL.Repositorio.FuncaoSchema.Ixlanor.ProgramacaoEntregaProcessarImportacao(tipoIntegracao, codigoUsuario, tipoInclusao, grupo, empresa, filial, unidade, sequencia, vpc, railHead, shipmentNumber, ediControlNo, carrier, Quote, salesOrder, identificacaoIntercambio, razaoSocialRemetente, pcPaisRemetente, ufRemetente, cidadeRemetente, enderecoRemetente, cepRemetente, identificationCodeRemetente, dataPrazoInicial, dataPrazoFinal, interchangeIdCliente, interchangeIdTransportadora, material, materialDescription, destinationCode, destinationCity, destinationState, destinationName, serialNumber, vehicle, vehicleName, vehicleType, accessory)).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Catching the exception leaves retorno null, which is the only failure signal
                // callers receive.
                Logger.Logger.error(ToString(), ex);
            }
            return retorno;
        }
    }
}
