/*
 * Every level goes through escreve, which prints one line with the local time to the second, the
 * level, the origin, the message and the data. The exception overload prints the exception's
 * ToString, stack trace included.
 */
using System;
using System.Configuration;
using Logger.Util.Enums;

namespace Logger
{
    /// <summary>
    /// Writes timestamped lines to standard output and reads the settings of the program's
    /// App.config (appSettings).
    /// </summary>
    public static class Logger
    {
        public static void debug(string origem, string mensagem, string dados = null)
        {
            escreve("DEBUG", origem, mensagem, dados);
        }

        public static void error(string origem, Exception e)
        {
            escreve("ERROR", origem, e.ToString(), null);
        }

        public static void error(string origem, string mensagem, string dados)
        {
            escreve("ERROR", origem, mensagem, dados);
        }

        public static void status(Status status)
        {
            escreve("STATUS", null, status.ToString(), null);
        }

        public static string buscaParametro(string nome)
        {
            // Returns null for a key missing from appSettings, so callers that int.Parse the value
            // then throw.
            return ConfigurationManager.AppSettings[nome];
        }

        private static void escreve(string nivel, string origem, string mensagem, string dados)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {nivel} {origem}: {mensagem} {dados}");
        }
    }
}

namespace Logger.Util.Enums
{
    public enum Status
    {
        NORMAL
    }
}
