namespace DAL.Repositorio.FuncaoSchema
{
    /// <summary>
    /// A database function and its arguments, in the order of its signature; each result row maps
    /// to TRetorno.
    /// </summary>
    public abstract class Funcao<TRetorno>
    {
        public string nome { get; }
        public object[] argumentos { get; }

        protected Funcao(string nome, params object[] argumentos)
        {
            this.nome = nome;
            this.argumentos = argumentos;
        }
    }
}
