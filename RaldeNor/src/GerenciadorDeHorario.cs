/*
 * Keeps an in-memory list of active export schedules and runs a blocking loop that refreshes the
 * list from the database, sleeps until the next due slot or refresh, and dispatches due slots to
 * background tasks. Start owns the loop on its caller's thread, while Stop and ForceStop end it
 * from another thread through the _stoped and _forceStoped flags. A counter guarded by a lock
 * tracks background jobs so that Stop can wait for them. Adding a schedule replays its missed
 * slots through GeraIntervaloAgendamento, and each on-time dispatch regenerates the schedule the
 * same way.
 */
using Model.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Logger;
using Logger.Util.Enums;
using Model;

namespace RaldeNor
{
    public class GerenciadorDeHorario
    {
        /// <summary>
        /// Schedules held for execution, at most one per id, since additions skip ids already
        /// present.
        /// </summary>
        private List<Horario> _horario = new List<Horario>();
        /// <summary>
        /// Backing field for current, created on first read.
        /// </summary>
        private static GerenciadorDeHorario _current;
        /// <summary>
        /// Number of background jobs in flight, changed only under runningTasksLock.
        /// </summary>
        private int runningTasks;
        private bool _primeiraExecucao { get; set; } = true;
        private bool _stoped { get; set; }
        private bool _forceStoped { get; set; }
        private static readonly object runningTasksLock = new object();

        public GerenciadorDeHorario() { }

        public GerenciadorDeHorario(params Horario[] horarios) : this()
        {
            AddHorarioExecucao(horarios);
        }

        /// <summary>
        /// Shared instance used by RaldeNor and by Start's own refresh steps.
        /// </summary>
        public static GerenciadorDeHorario current
        {
            get
            {
                return _current ?? (_current = new GerenciadorDeHorario());
            }
        }

        /// <summary>
        /// True when no background job is counted, which is the condition Stop waits for.
        /// </summary>
        public bool IsRunningTask()
        {
            return runningTasks == 0;
        }

        private void AddTask()
        {
            lock (runningTasksLock)
            {
                runningTasks++;
            }
        }

        private void RemoveTask()
        {
            lock (runningTasksLock)
            {
                runningTasks--;
            }
        }

        private void AddHorarioExecucao(Horario horario)
        {
            // FirstOrDefault yields null when no held schedule has this id, Contains(null) is then
            // false, and the schedule is added. An id already held is ignored and the held object
            // is kept.
            if (!_horario.Contains(_horario.Where(hora => hora.id == horario.id).FirstOrDefault()))
            {
                // Runs before adding, so the schedule's missed slots start replaying as it joins
                // the list.
                GeraIntervaloAgendamento(horario);
                _horario.Add(horario);
            }
        }

        public void removeHorarioExecucao(long id)
        {
            // Removes the first match by id. An unknown id passes null to Remove and changes
            // nothing.
            _horario.Remove(_horario.Where(horario => horario.id == id).FirstOrDefault());
        }

        public void RemoveTodosHorarioEmExecucao()
        {
            _horario.Clear();
        }

        /// <summary>
        /// Keeps only held schedules whose id appears in horarios and removes every other one. It
        /// iterates over a copy because removal changes _horario.
        /// </summary>
        internal void RemoveHorarioExecucao(params Horario[] horarios)
        {
            if (_horario != null)
            {
                Horario[] horarioCopiado = new Horario[_horario.Count];
                _horario.CopyTo(horarioCopiado);
                foreach (Horario horario in horarioCopiado)
                {
                    if (!horarios.Contains(horarios.Where(hora => hora.id == horario.id).FirstOrDefault()))
                    {
                        Logger.Logger.debug(ToString(), "removendo Horarios deletados", null);
                        this.removeHorarioExecucao(horario.id);
                    }
                }
            }
        }

        internal void AddHorarioExecucao(params Horario[] horarios)
        {
            if (_horario != null)
            {
                // Only schedules with ativoInativo 1 are added, earliest dataHora first, so
                // missed-slot replays are started in that order.
                foreach (Horario horario in horarios.OrderBy(x => x.dataHora))
                {
                    if (horario.ativoInativo == 1)
                    {
                        AddHorarioExecucao(horario);
                    }
                }
            }
            _primeiraExecucao = false;
        }

        public int quantidadeHorarioEmExecucao()
        {
            return _horario.Count;
        }

        public List<Horario> horarioEmExecucao()
        {
            // Returns a copy, so callers can enumerate it while the loop changes the list.
            return new List<Horario>(_horario);
        }

        public void Start()
        {
            Logger.Logger.debug(ToString(), $"{_horario.Count}, {_stoped}, {_forceStoped}", "");
            // Returns at once while already running with schedules, or while a forced stop waits
            // for its jobs. Once stopped, it starts again.
            if ((_horario.Count > 0 || _forceStoped) && !_stoped)
                return;
            try
            {
                _stoped = false;
                _forceStoped = false;
                // One minute in the past, so the first pass loads schedules at once.
                DateTime novaBuscaHorario = DateTime.Now.AddMinutes(-1);
                DateTime? apartirDe = null;
                List<Horario> horarioAlterados = new List<Horario>();
                while (!_stoped)
                {
                    // Compares against the clock with its seconds dropped, so refreshes fall on
                    // whole-minute boundaries.
                    if (novaBuscaHorario <= DateTime.Now.AddSeconds(-DateTime.Now.Second))
                    {
                        // apartirDe is null until schedules are held, so those passes load every
                        // schedule. Later passes reload every row, but only when one changed within
                        // the last 20 minutes.
                        horarioAlterados = BuscaHorarios(apartirDe);
                        if (horarioAlterados.Count > 0)
                        {
                            // An empty list takes every active schedule. Otherwise this pass only
                            // drops schedules that are no longer returned.
                            if (_horario.Count == 0)
                            {
                                current.AddHorarioExecucao(horarioAlterados.ToArray());
                            }
                            else
                            {
                                current.RemoveHorarioExecucao(horarioAlterados.ToArray());
                            }
                            // Latest alteration or inclusion time among held schedules; returned
                            // rows newer than this count as changed.
                            DateTime dataVerificacao = MaiorData(current.horarioEmExecucao());
                            // For example, if the newest held change is 10:00 and a returned
                            // active row has dataAltercao 10:05, that row is selected, removed and
                            // re-added so its new values and missed slots take effect. Inactive
                            // rows are never re-added here.
                            List<Horario> horariosParaAlterar = horarioAlterados.Where(x => (x.dataAltercao > dataVerificacao || x.dataInclusao > dataVerificacao) && x.ativoInativo == 1).ToList();
                            if (horariosParaAlterar.Count > 0)
                            {
                                Logger.Logger.debug(ToString(), "Alterando e Incluindo Horarios novos", null);
                                foreach (Horario horarioAlterar in horariosParaAlterar)
                                {
                                    current.removeHorarioExecucao(horarioAlterar.id);
                                    current.AddHorarioExecucao(horarioAlterar);
                                }
                            }
                        }
                        // Next refresh is now plus the parameter in minutes, with seconds dropped:
                        // with parameter 5 at 10:03:42 it is 10:08:00 plus the current
                        // milliseconds. A non-numeric parameter throws into the outer catch, which
                        // ends the loop.
                        novaBuscaHorario = DateTime.Now.AddMinutes(int.Parse(Logger.Logger.buscaParametro("TempoVerificacaoAlteracaoHorario"))).AddSeconds(-DateTime.Now.Second);
                        apartirDe = _horario.Count > 0 ? DateTime.Now.AddMinutes(-20) : null;
                    }
                    Horario[] horarioCopiado = new Horario[_horario.Count];
                    _horario.CopyTo(horarioCopiado);
                    // By default the sleep runs until the next refresh.
                    TimeSpan timeSpan = novaBuscaHorario.Subtract(DateTime.Now);
                    if (horarioCopiado.Count() > 0)
                    {
                        // Sleeps until the earlier of the first held slot and the next refresh.
                        // For example, a slot at 10:05 and a refresh at 10:08 give a wake-up at
                        // 10:05.
                        timeSpan =
                            horarioCopiado.Min(x => x.dataHora).Subtract(DateTime.Now) < novaBuscaHorario.Subtract(DateTime.Now) ?
                                horarioCopiado.Min(x => x.dataHora).Subtract(DateTime.Now) :
                                novaBuscaHorario.Subtract(DateTime.Now);

                    }
                    // Overdue slots give a negative span, so the sleep is skipped and they are
                    // dispatched at once.
                    if (timeSpan.TotalMilliseconds > 0)
                    {
                        Thread.Sleep(timeSpan);
                    }
                    if (horarioCopiado.Count() > 0)
                    {
                        // Due slots are dispatched in time order, while slots in a later minute
                        // wait for the next wake-up.
                        foreach (Horario horario in horarioCopiado.OrderBy(x => x.dataHora))
                        {
                            // Comparison is to the minute.
                            if (DateTime.Now.AddSeconds(-DateTime.Now.Second) >= horario.dataHora.AddSeconds(-horario.dataHora.Second))
                            {
                                // ForceStop halts further dispatches within this pass, but slots
                                // already dispatched keep running.
                                if (this._forceStoped)
                                    break;
                                this.Executar(horario, false);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure ends the loop and drops all schedules. Because _stoped is set, a
                // later Start passes its guard and begins afresh.
                _stoped = true;
                _horario = new List<Horario>();
                Logger.Logger.error(ToString(), e);
            }
        }

        /// <summary>
        /// Blocks the caller, checking every 10 seconds, until no background job is counted, then
        /// signals the loop and empties the list. The loop sees the flag only after its current
        /// sleep and dispatch pass end.
        /// </summary>
        public void Stop()
        {
            while (!current.IsRunningTask())
            {
                Thread.Sleep(new TimeSpan(0, 0, 10));
            }
            _stoped = true;
            _horario = new List<Horario>();
        }

        public void ForceStop()
        {
            // Set first so the loop stops dispatching before Stop starts waiting. It stays set
            // until Start clears it.
            this._forceStoped = true;
            this.Stop();
        }


        private void GeraIntervaloAgendamento(Horario horario)
        {
            try
            {
                // GeraProximoIntervaloHorario fills dataHoraNaoExecutado with missed runs, which
                // this method then replays in the background, counted so that Stop waits for it.
                horario.GeraProximoIntervaloHorario();
                if (horario.dataHoraNaoExecutado.Count > 0)
                {
                    // Counted before the task starts, so Stop cannot see zero while the replay is
                    // pending.
                    AddTask();
                    Task.Factory.StartNew(() =>
                    {
                        ExecutaHorario executaHorario = new ExecutaHorario();
                        // Each missed slot runs once, in time order.
                        foreach (Horario horarioNaoExecutado in horario.dataHoraNaoExecutado.OrderBy(x => x.dataHora))
                        {
                            // Each missed slot runs on its own copy and is passed as a replay.
                            Horario clonedhorario = horarioNaoExecutado.DeepCopy();
                            executaHorario.Executar(clonedhorario, true);
                        }
                        // Clearing the list after the replay marks the schedule's catch-up as done.
                        horario.dataHoraNaoExecutado = new List<Horario>();
                        RemoveTask();
                    });
                }
            }
            catch (Exception e)
            {
                Logger.Logger.error(ToString(), e);
                Logger.Logger.error(ToString(), $"Horario {horario.dataHora}, ID Exportação {horario.identificadorProcedimento}", "");
            }
        }

        /// <summary>
        /// Runs the slot on a background task and then regenerates the held schedule. Regeneration
        /// happens only when ishorarioNaoExecutado is false, as it is in Start's calls.
        /// </summary>
        protected virtual void Executar(Horario horario, bool ishorarioNaoExecutado)
        {
            try
            {
                AddTask();
                // The task works on a copy, so updates that GeraIntervaloAgendamento makes to the
                // held object do not reach it.
                Horario horarioCopia = horario.DeepCopy();
                Task.Factory.StartNew(() =>
                {
                    ExecutaHorario executaHorario = new ExecutaHorario();
                    executaHorario.Executar(horarioCopia, ishorarioNaoExecutado);
                    // Reached on every outcome, since ExecutaHorario.Executar catches its own
                    // exceptions.
                    RemoveTask();
                });
                if (!ishorarioNaoExecutado)
                {
                    GeraIntervaloAgendamento(horario);
                }
                // Reports normal status after each dispatch.
                Logger.Logger.status(Status.NORMAL);
            }
            catch (Exception e)
            {
                // Undoes the count taken at the start of this method.
                RemoveTask();
                Logger.Logger.error(ToString(), e);
                Logger.Logger.error(ToString(), $"Horario {horario.dataHora}, ID Exportação {horario.identificadorProcedimento}", "");
                if (!ishorarioNaoExecutado)
                {
                    // A failed dispatch still goes through the same regeneration as a successful
                    // one.
                    GeraIntervaloAgendamento(horario);
                }
            }
        }

        private DateTime MaiorData(List<Horario> horario)
        {
            // DateTime.MinValue for an empty list, so every returned row then counts as newer.
            DateTime maiorDataComparacao = DateTime.MinValue;
            if (horario.Count > 0)
                maiorDataComparacao = horario.Max(x => x.dataAltercao) > horario.Max(x => x.dataInclusao) ? horario.Max(x => x.dataAltercao) : horario.Max(x => x.dataInclusao);
            return maiorDataComparacao;
        }


        private List<Horario> BuscaHorarios(DateTime? apartirDe)
        {
            List<Horario> horario = new List<Horario>();
            try
            {
                Logger.Logger.debug(ToString(), $"Buscando os Horarios {DateTime.Now}", "");
                List<ExportacaoDocumentoHorario> exportacaoDocumentoHorarioList = new BLL.ExportacaoDocumentoHorario()
                                                                                .buscaHorarios(apartirDe);
                horario = ConvertDadosTabelaToAgendamento(exportacaoDocumentoHorarioList);
            }
            catch (Exception e)
            {
                // Failures are logged and give an empty list, which Start treats as no change.
                Logger.Logger.error(ToString(), e);
            }
            return horario;
        }

        /// <summary>
        /// A conversion failure returns an empty list, which the loop treats as "no changes".
        /// </summary>
        private List<Horario> ConvertDadosTabelaToAgendamento(List<ExportacaoDocumentoHorario> exportacaoDocumentoHorarioList)
        {
            List<Horario> horario = new List<Horario>();

            try
            {
                foreach (ExportacaoDocumentoHorario exportacaoDocumentoHorario in exportacaoDocumentoHorarioList)
                {
                    Horario horarioParaExecucao = new Horario();
                    // Each row's dtUltimaGeracao is passed as the conversion's second argument.
                    horarioParaExecucao.convertExportacaoDocumentoHorarioToHorario(exportacaoDocumentoHorario, exportacaoDocumentoHorario.dtUltimaGeracao);
                    horario.Add(horarioParaExecucao);
                }
            }catch(Exception e)
            {
                horario = new List<Horario>();
                Logger.Logger.error(ToString(), e);
            }
            return horario;
        }
    }
}
