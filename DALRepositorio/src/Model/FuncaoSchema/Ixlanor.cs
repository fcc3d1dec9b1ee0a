/*
 * Row shapes of the function results; Dapper fills each property from the returned column of the
 * same name.
 */
namespace Model.FuncaoSchema.Ixlanor
{
    public class ProgramacaoEntregaProcessarImportacao
    {
        public int sequencia { get; set; }
    }

    public class RetGeraDadosMacroRastreadora
    {
        public int quantidade { get; set; }
    }

    public class RetPadrao
    {
        public bool sucesso { get; set; }
        public string mensagem { get; set; }
    }
}
