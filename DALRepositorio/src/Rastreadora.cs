/*
 * Runs three tracker-related database functions and returns the first row each one produces. Every
 * method builds a labelled parameter string, calls executaFuncao, and writes the debug line only
 * after the call succeeds. On an exception it logs the error and returns null instead.
 */
using System;
using System.Text;
using System.Linq;
using Model;
using DAL.Repositorio.FuncaoSchema.Ixlanor;
using Model.FuncaoSchema.Ixlanor;
using DAL.Repositorio.Base;

namespace DAL.Repositorio
{
    public class Rastreadora : Repositorio<Model.Rastreadora>, IDisposable
    {
        public Rastreadora() : base()
        {
        }

        public Rastreadora(ITransacao trx) : base(trx)
        {
        }

        /// <summary>
        /// Returns null when the function yields no rows or throws; on failure only the exception
        /// is logged, not the parameters.
        /// </summary>
        public RetGeraDadosMacroRastreadora GeraDadosMacro(int pGrupo, int pEmpresa, int pIdRastreadora)
        {
            RetGeraDadosMacroRastreadora retorno = null;
            StringBuilder log = new StringBuilder();
            log.AppendFormat("grupo {0}, ", pGrupo);
            log.AppendFormat("empresa {0}, ", pEmpresa);
            log.AppendFormat("idRastreadaora {0}, ", pIdRastreadora);
            try
            {
                retorno = executaFuncao(new GeraDadosMacroRastreadora(pGrupo, pEmpresa, pIdRastreadora)).FirstOrDefault();
                // Each log string ends with a trailing comma and space, for example "grupo 1,
                // empresa 2, idRastreadaora 3, ".
                Logger.Logger.debug(ToString(), "GeraDadosMacro " + log.ToString());
            }
            catch (Exception ex)
            {
                Logger.Logger.error(ToString(), ex);
            }
            return retorno;
        }

        /// <summary>
        /// Sends a new password for one tracker configuration; null means no row came back or the
        /// call failed.
        /// </summary>
        public RetPadrao AtualizaSenhaConfiguracaoRastreadora(int pIdRastreadoraConfiguracao, string pSenha)
        {
            RetPadrao retorno = null;
            StringBuilder log = new StringBuilder();
            log.AppendFormat("idRastreadoraConfiguracao {0}, ", pIdRastreadoraConfiguracao);
            // The password is replaced by *** so pSenha itself never reaches the log.
            log.AppendFormat("senha {0}, ", "***");
            try
            {
                retorno = executaFuncao(new AtualizaSenhaConfiguracaoRastreadora(pIdRastreadoraConfiguracao, pSenha)).FirstOrDefault();
                Logger.Logger.debug(ToString(), "AtualizaSenhaConfiguracaoRastreadora " + log.ToString());
            }
            catch (Exception ex)
            {
                Logger.Logger.error(ToString(), ex);
            }
            return retorno;
        }

        /// <summary>
        /// The boolean is formatted with its default text, so true appears as True in the log, and
        /// it is passed unchanged to ProcessaMacrosRastreadora.
        /// </summary>
        public RetPadrao ProcessaMacrosAdmnistradora(int pIdRastreadora, int pCodigoMacro, string pDescricaoMacro, bool pDeletarRegistros)
        {
            RetPadrao retorno = null;
            StringBuilder log = new StringBuilder();
            log.AppendFormat("idrastreadora {0}, ", pIdRastreadora);
            log.AppendFormat("codigoMacro {0}, ", pCodigoMacro);
            log.AppendFormat("DescricaoMacro {0}, ", pDescricaoMacro);
            log.AppendFormat("deletarRegistros {0}, ", pDeletarRegistros);
            try
            {
                retorno = executaFuncao(new ProcessaMacrosRastreadora(pIdRastreadora, pCodigoMacro, pDescricaoMacro, pDeletarRegistros)).FirstOrDefault();
                Logger.Logger.debug(ToString(), "ProcessaMacrosAdmnistradora " + log.ToString());
            }
            catch (Exception ex)
            {
                Logger.Logger.error(ToString(), ex);
            }
            return retorno;
        }
    }
}
