using System;
using Npgsql;

namespace DAL.Repositorio.Base
{
    /// <summary>
    /// One connection and its transaction, shared by every repository built on it.
    /// </summary>
    public interface ITransacao : IDisposable
    {
        NpgsqlConnection conexao { get; }
        NpgsqlTransaction transacao { get; }
        void commit();
        void rollback();
    }

    /// <summary>
    /// Opens a connection from the setting ConexaoBanco and begins a transaction; disposing it
    /// without commit rolls the work back.
    /// </summary>
    public class Transacao : ITransacao
    {
        public NpgsqlConnection conexao { get; }
        public NpgsqlTransaction transacao { get; }

        public Transacao()
        {
            conexao = new NpgsqlConnection(Logger.Logger.buscaParametro("ConexaoBanco"));
            conexao.Open();
            transacao = conexao.BeginTransaction();
        }

        public void commit()
        {
            transacao.Commit();
        }

        public void rollback()
        {
            transacao.Rollback();
        }

        public void Dispose()
        {
            transacao.Dispose();
            conexao.Dispose();
        }
    }
}
