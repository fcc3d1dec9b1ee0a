using System;
using System.Collections.Generic;
using System.Linq;
using DAL.Repositorio.Base;

namespace BLL
{
    public class ExportacaoDocumento
    {
        public Model.ExportacaoDocumento Busca(int id)
        {
            return new Repositorio<Model.ExportacaoDocumento>().get(id);
        }
    }

    public class ExportacaoDocumentoHorario
    {
        public Model.ExportacaoDocumentoHorario busca(int id)
        {
            return new Repositorio<Model.ExportacaoDocumentoHorario>().get(id);
        }

        /// <summary>
        /// Null gives every schedule; a time gives every schedule when at least one was inserted or
        /// changed since then, else none. A reload is always whole, since the scheduler prunes
        /// what it lacks.
        /// </summary>
        public List<Model.ExportacaoDocumentoHorario> buscaHorarios(DateTime? apartirDe)
        {
            List<Model.ExportacaoDocumentoHorario> horarios = new Repositorio<Model.ExportacaoDocumentoHorario>().getWhere(h => true);
            if (apartirDe == null || horarios.Any(h => h.dataAlteracao > apartirDe || h.dataInclusao > apartirDe))
            {
                return horarios;
            }
            return new List<Model.ExportacaoDocumentoHorario>();
        }
    }
}
