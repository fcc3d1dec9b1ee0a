using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Dapper;
using DAL.Repositorio.FuncaoSchema;
using Model;
using Npgsql;

namespace DAL.Repositorio.Base
{
    /// <summary>
    /// Reads and writes the table of T (ixlanor.snake_case of its name, one column a property). Built
    /// on a transaction, every call runs in it; built without one, every call opens and closes a
    /// pooled connection of its own from the setting ConexaoBanco.
    /// </summary>
    public class Repositorio<T> : IDisposable where T : Entidade
    {
        protected ITransacao trx;
        private static readonly string tabela = "ixlanor." + Regex.Replace(typeof(T).Name, "(?<=[a-z])([A-Z])", "_$1").ToLower();
        private static readonly PropertyInfo[] colunas = typeof(T).GetProperties();
        private static readonly PropertyInfo[] chaves = Entidade.propriedadesChave(typeof(T));
        private static readonly string condicaoChave = string.Join(" AND ", chaves.Select(p => $"{p.Name} = @{p.Name}"));

        public Repositorio()
        {
        }

        public Repositorio(ITransacao trx)
        {
            this.trx = trx;
        }

        /// <summary>
        /// The row whose key holds these values, in the order of key(), or null.
        /// </summary>
        public T get(params object[] key)
        {
            DynamicParameters parametros = new DynamicParameters();
            for (int i = 0; i < chaves.Length; i++)
            {
                parametros.Add(chaves[i].Name, key[i]);
            }
            return executa((conexao, transacao) => conexao.QueryFirstOrDefault<T>($"SELECT * FROM {tabela} WHERE {condicaoChave}", parametros, transacao));
        }

        public T insert(T entidade)
        {
            string sql = $"INSERT INTO {tabela} ({string.Join(", ", colunas.Select(p => p.Name))}) VALUES ({string.Join(", ", colunas.Select(p => "@" + p.Name))}) RETURNING *";
            return executa((conexao, transacao) => conexao.QuerySingle<T>(sql, entidade, transacao));
        }

        public void update(T entidade)
        {
            string valores = string.Join(", ", colunas.Except(chaves).Select(p => $"{p.Name} = @{p.Name}"));
            executa((conexao, transacao) => conexao.Execute($"UPDATE {tabela} SET {valores} WHERE {condicaoChave}", entidade, transacao));
        }

        public void delete(T entidade)
        {
            executa((conexao, transacao) => conexao.Execute($"DELETE FROM {tabela} WHERE {condicaoChave}", entidade, transacao));
        }

        /// <summary>
        /// The rows of T's table that match the predicate.
        /// </summary>
        public List<T> getWhere(Func<T, bool> predicate)
        {
            return executa((conexao, transacao) => conexao.Query<T>($"SELECT * FROM {tabela}", null, transacao).Where(predicate).ToList());
        }

        /// <summary>
        /// The rows that the database function returns; null arguments reach it as SQL NULL.
        /// </summary>
        public List<TRetorno> executaFuncao<TRetorno>(Funcao<TRetorno> funcao)
        {
            DynamicParameters parametros = new DynamicParameters();
            for (int i = 0; i < funcao.argumentos.Length; i++)
            {
                parametros.Add("p" + i, funcao.argumentos[i]);
            }
            string sql = $"SELECT * FROM {funcao.nome}({string.Join(", ", funcao.argumentos.Select((a, i) => "@p" + i))})";
            return executa((conexao, transacao) => conexao.Query<TRetorno>(sql, parametros, transacao).ToList());
        }

        private R executa<R>(Func<NpgsqlConnection, NpgsqlTransaction, R> acao)
        {
            if (trx != null)
            {
                return acao(trx.conexao, trx.transacao);
            }
            using (NpgsqlConnection conexao = new NpgsqlConnection(Logger.Logger.buscaParametro("ConexaoBanco")))
            {
                return acao(conexao, null);
            }
        }

        /// <summary>
        /// Holds nothing to release: a connection of its own lives for one call, and a transaction
        /// belongs to whoever created it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
