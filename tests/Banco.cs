using System;
using System.Collections.Generic;
using System.IO;
using Dapper;
using Npgsql;

namespace Testes
{
    /// <summary>
    /// Rows and folders of one test: keys drawn at random so that tests and runs do not meet.
    /// </summary>
    internal static class Banco
    {
        private static readonly Random aleatorio = new Random();

        public static int novoId()
        {
            lock (aleatorio)
            {
                return aleatorio.Next(1_000_000, int.MaxValue);
            }
        }

        public static NpgsqlConnection conexao()
        {
            return new NpgsqlConnection(Logger.Logger.buscaParametro("ConexaoBanco"));
        }

        public static T valor<T>(string sql, object parametros = null)
        {
            using (NpgsqlConnection c = conexao())
            {
                return c.QuerySingle<T>(sql, parametros);
            }
        }

        public static void executa(string sql, object parametros = null)
        {
            using (NpgsqlConnection c = conexao())
            {
                c.Execute(sql, parametros);
            }
        }

        public static List<T> linhas<T>(string sql, object parametros = null)
        {
            using (NpgsqlConnection c = conexao())
            {
                return c.Query<T>(sql, parametros).AsList();
            }
        }

        public static string novaPasta()
        {
            return Directory.CreateTempSubdirectory("raldenor").FullName;
        }

        /// <summary>
        /// A document named doc that exports to a new folder.
        /// </summary>
        public static (int documento, string pasta) novoDocumento(string consulta)
        {
            string pasta = novaPasta();
            return (valor<int>("INSERT INTO ixlanor.exportacao_documento (descricao, consulta, diretorio) VALUES ('doc', @consulta, @pasta) RETURNING id", new { consulta, pasta }), pasta);
        }

        /// <summary>
        /// The last whole minute before now: a slot of today that has already passed.
        /// </summary>
        public static DateTime slotPassado()
        {
            DateTime agora = DateTime.Now;
            return new DateTime(agora.Year, agora.Month, agora.Day, agora.Hour, agora.Minute, 0).AddMinutes(-1);
        }
    }
}
