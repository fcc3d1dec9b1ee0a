using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.Service
{
    /// <summary>
    /// A schedule as the scheduler holds it: one run a day at horario, next due at dataHora, with
    /// the slots missed since the last generation in dataHoraNaoExecutado.
    /// </summary>
    public class Horario
    {
        public int id { get; set; }
        public int identificadorProcedimento { get; set; }
        public int ativoInativo { get; set; }
        public DateTime dataAltercao { get; set; }
        public DateTime dataInclusao { get; set; }
        public DateTime dataHora { get; set; }
        public List<Horario> dataHoraNaoExecutado { get; set; } = new List<Horario>();
        public TimeSpan horario { get; set; }
        public DateTime? dtUltimaGeracao { get; set; }

        public void convertExportacaoDocumentoHorarioToHorario(ExportacaoDocumentoHorario exportacaoDocumentoHorario, DateTime? dtUltimaGeracao)
        {
            id = exportacaoDocumentoHorario.id;
            identificadorProcedimento = exportacaoDocumentoHorario.idExportacaoDocumento_id;
            ativoInativo = exportacaoDocumentoHorario.ativoInativo;
            dataAltercao = exportacaoDocumentoHorario.dataAlteracao;
            dataInclusao = exportacaoDocumentoHorario.dataInclusao;
            horario = exportacaoDocumentoHorario.horario;
            this.dtUltimaGeracao = dtUltimaGeracao;
        }

        public Horario DeepCopy()
        {
            Horario copia = (Horario)MemberwiseClone();
            copia.dataHoraNaoExecutado = dataHoraNaoExecutado.Select(h => h.DeepCopy()).ToList();
            return copia;
        }

        /// <summary>
        /// From the last slot handled (dataHora once set, else dtUltimaGeracao, else now) lists
        /// every later slot up to now as missed, and sets dataHora to the first slot after now.
        /// </summary>
        public void GeraProximoIntervaloHorario()
        {
            DateTime agora = DateTime.Now;
            DateTime ultimo = dataHora != default ? dataHora : dtUltimaGeracao ?? agora;
            DateTime proximo = ultimo.Date + horario;
            if (proximo <= ultimo)
            {
                proximo = proximo.AddDays(1);
            }
            dataHoraNaoExecutado = new List<Horario>();
            for (; proximo <= agora; proximo = proximo.AddDays(1))
            {
                Horario naoExecutado = (Horario)MemberwiseClone();
                naoExecutado.dataHoraNaoExecutado = new List<Horario>();
                naoExecutado.dataHora = proximo;
                dataHoraNaoExecutado.Add(naoExecutado);
            }
            dataHora = proximo;
        }
    }
}
