/*
 * Fetches the current terminal's external payments of origin TEF and TEFWeb through the SDK, shows
 * them, and imports the chosen one into the local database. Every load goes through
 * Next_BuscaPagamentoExterno, either with Pendente alone or with Pendente plus EmOperacao. Loads
 * run from the constructor, from the refresh command and from the in-operation toggle. The
 * continue command uses one NHibernate session to copy the selected payment into local records,
 * along with its person, terminal link and optional sale intent, then asks the view to close. The
 * static Aplicacao.PagamentoExternoInProcess flag makes a second import wait while one is running.
 */
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using PagamentoExternoStatus = BO.GartaFen.ValueObjects.Enums.PagamentoExternoStatus;
using Common.Log;
using DAO;
using DAO.GartaFen;
using DAO.Helpers;
using Estatistica;
using NHibernate;
using ReactiveUI;
using SDKGartaFen;
using SDKGartaFen.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;

internal sealed class PagamentoExternoViewModel : AppViewModel
{
    /// <summary>
    /// Chooses whether reloads ask for EmOperacao payments as well as Pendente ones; it starts
    /// false, matching the Pendente-only load in the constructor.
    /// </summary>
    private bool _exibeTransacoesEmOperacao;

    private List<GartaFenPagamentoExterno> _pagamentoExterno;

    private string _dataUltimaAtualizacao;

    /// <summary>
    /// The payment picked in the list; while it is null, the continue command only shows a warning.
    /// </summary>
    private GartaFenPagamentoExterno _selectedCustomer;

    private readonly ReactiveCommand<Unit, Unit> _atualizarListReactiveCommand;

    private readonly ReactiveCommand<Unit, Unit> _continuareactiveCommand;

    public PagamentoExternoViewModel()
    {
        LogHelper.Trace(new string[4] { string.Empty, Environment.NewLine, "init", Environment.NewLine });

        // The SDK client is built here, before the first load below, because
        // Next_BuscaPagamentoExterno calls through it.
        _sdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente);
        _sdkGartaFen.Debug = Aplicacao.LogSdkGartaFen;

        _atualizarListReactiveCommand = ReactiveCommand.Create(NextAtualizarListCmdOnExecute);
        _continuareactiveCommand = ReactiveCommand.Create(NextContinuarCmdOnExecute);

        // The first load runs synchronously in the constructor; a failure is only logged and
        // leaves PagamentoExterno null.
        Next_BuscaPagamentoExterno(new PagamentoExternoStatus[] { PagamentoExternoStatus.Pendente });
    }

    public GartaFenPagamentoExterno SelectedCustomer
    {
        get
        {
            return _selectedCustomer;
        }
        set
        {
            this.RaiseAndSetIfChanged(ref _selectedCustomer, value, "SelectedCustomer");
        }
    }

    public string DataUltimaAtualizacao
    {
        get
        {
            return _dataUltimaAtualizacao;
        }
        set
        {
            this.RaiseAndSetIfChanged(ref _dataUltimaAtualizacao, value, "DataUltimaAtualizacao");
        }
    }

    public List<GartaFenPagamentoExterno> PagamentoExterno
    {
        get
        {
            return _pagamentoExterno;
        }
        set
        {
            this.RaiseAndSetIfChanged(ref _pagamentoExterno, value, "PagamentoExterno");
        }
    }

    public bool ExibeTransacoesEmOperacao
    {
        get
        {
            return _exibeTransacoesEmOperacao;
        }

        set
        {
            new LogicaEstatistica().AdicionaEvento(EventoContador.PAE_ExibirTransacoesPendentesCheck);

            _exibeTransacoesEmOperacao = !_exibeTransacoesEmOperacao;

            // With the flag on, the reload asks for Pendente and EmOperacao payments; with it off,
            // only Pendente.
            if (_exibeTransacoesEmOperacao)
            {
                Next_BuscaPagamentoExterno(new PagamentoExternoStatus[] { PagamentoExternoStatus.Pendente, PagamentoExternoStatus.EmOperacao });
                return;
            }

            Next_BuscaPagamentoExterno(new PagamentoExternoStatus[] { PagamentoExternoStatus.Pendente });

        }
    }

    public ReactiveCommand<Unit, Unit> AtualizarListCmd
    {
        get
        {
            return _atualizarListReactiveCommand;
        }
    }
    public ReactiveCommand<Unit, Unit> ContinuarCmd
    {
        get
        {
            return _continuareactiveCommand;
        }
    }

    /// <summary>
    /// Reloads with the same status choice the toggle uses, without changing the flag.
    /// </summary>
    private void NextAtualizarListCmdOnExecute()
    {
        new LogicaEstatistica().AdicionaEvento(EventoContador.PAE_AtualizarListaPedidosDeVendaBotao);

        if (_exibeTransacoesEmOperacao)
        {
            Next_BuscaPagamentoExterno(new PagamentoExternoStatus[] { PagamentoExternoStatus.Pendente, PagamentoExternoStatus.EmOperacao });
            return;
        }

        Next_BuscaPagamentoExterno(new PagamentoExternoStatus[] { PagamentoExternoStatus.Pendente });
    }

    private void NextContinuarCmdOnExecute()
    {
        new LogicaEstatistica().AdicionaEvento(EventoContador.PAE_ContinuarPagamentoExternoBotao);
        LogHelper.Trace(new string[4] { string.Empty, Environment.NewLine, "init", Environment.NewLine });

        // Both guards return before the try, so they leave the in-process flag as it was.
        if (SelectedCustomer == null)
        {
            InfoDialogHelper.ShowInfoDialog("ATENÇÃO", "Por favor selecione o pagamento externo", false, "OK", "Layout.DialogModalHostMessage", InfoDialogImage.Warning, false);
            return;
        }

        if (Aplicacao.PagamentoExternoInProcess)
        {
            InfoDialogHelper.ShowInfoDialog("ATENÇÃO", "Um pagamento externo está em processamento, por favor aguarde.", false, "OK", "Layout.DialogModalHostMessage", InfoDialogImage.Warning, false);
            LogHelper.Trace(string.Empty, "aguardando processamento", "Um pagamento externo está em processamento, por favor aguarde.");
            return;
        }

        try
        {
            using (ISession session = NHibernateHelper.OpenSession())
            {
                // The flag is raised only after the session opens, and finally clears it whether
                // the import returns normally or throws.
                Aplicacao.PagamentoExternoInProcess = true;

                GartaFenPagamentoExterno objModalPayload = SelectedCustomer;

                GartaFenIntencaoVenda objPayloadIntencaoVenda;

                GartaFenTerminal objPayloadTerminal;

                GartaFenPessoa objPayloadPessoa;

                BO.GartaFen.Entities.Pessoa objPessoa;

                PagamentoExternoDAO dao = new PagamentoExternoDAO(session);

                // Any local record with the payment's id is deleted first, so the insert below
                // replaces it with a copy built from the current payload.
                BO.GartaFen.Entities.PagamentoExterno newPagamento = dao.GetById(objModalPayload.id);

                if (newPagamento != null)
                {
                    dao.Delete(newPagamento);
                }

                newPagamento = BO.GartaFen.Entities.PagamentoExterno.Create(objModalPayload);

                // When Create has not attached a person, the person is looked up locally by the
                // payload's person id, and is created from the payload and inserted when absent.
                if (newPagamento.Pessoa == null)
                {
                    objPayloadPessoa = objModalPayload.pessoa;
                    PessoaDAO pessoaDAO = new PessoaDAO(session);
                    objPessoa = pessoaDAO.GetById(objPayloadPessoa.id);

                    if (objPessoa == null)
                    {
                        objPessoa = BO.GartaFen.Entities.Pessoa.Create(objPayloadPessoa);
                        pessoaDAO.Insert(objPessoa);
                    }
                    newPagamento.Pessoa = objPessoa;
                }

                objPayloadTerminal = objModalPayload.terminal;
                TerminalDAO terminalDAO = new TerminalDAO(session);
                BO.GartaFen.Entities.Terminal objTerminal = terminalDAO.GetById(objPayloadTerminal.id);

                // A terminal missing from the local table is never created here: the user is told
                // to contact support, a new instance of the running executable is started, and
                // this process ends with exit code -1.
                if (objTerminal == null)
                {
                    LogHelper.Trace(new string[1] { $"terminal com id {objPayloadTerminal.id} não existe na base de dados" });
                    InfoDialogHelper.ShowInfoDialog("ATENÇÃO", "Entre em contato com o suporte.", false, "OK", "Layout.DialogModalHostMessage", InfoDialogImage.Warning, false);
                    System.Diagnostics.Process.Start(Environment.ProcessPath);
                    Environment.Exit(-1);
                }

                newPagamento.TerminalId = objTerminal.Id;

                // The sale intent is inserted before the payment is added to it, and the payment
                // itself is inserted last.
                if (objModalPayload.intencaoVenda != null)
                {
                    IntencaoVendaDAO intencaoVendaDAO = new IntencaoVendaDAO(session);
                    objPayloadIntencaoVenda = objModalPayload.intencaoVenda;

                    BO.GartaFen.Entities.IntencaoVenda newIntencaoVenda = BO.GartaFen.Entities.IntencaoVenda.Create(objPayloadIntencaoVenda);

                    intencaoVendaDAO.Insert(newIntencaoVenda);
                    newIntencaoVenda.Add(newPagamento);
                }

                // Only EmOperacao payments get the local status End; Pendente and any other status
                // keep what Create set.
                switch (objModalPayload.pagamentoExternoStatus.id)
                {
                    case (int)PagamentoExternoStatus.Pendente:
                        break;
                    case (int)PagamentoExternoStatus.EmOperacao:
                        newPagamento.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.End;
                        break;
                    default:
                        break;
                }

                dao.Insert(newPagamento);

                // Reached only when every insert succeeded; on an exception the view stays open
                // and the error is only logged.
                RaiseRequestClose();
            }
            return;
        }
        catch (Exception ex)
        {
            LogHelper.Error("Erro ao criar uma novo pagamento externo.", ex);
        }
        finally
        {
            Aplicacao.PagamentoExternoInProcess = false;
        }
        return;
    }

    private void Next_BuscaPagamentoExterno(PagamentoExternoStatus[] statusList)
    {
        // Origins and statuses go out as enum names joined by a comma and space, for example "TEF,
        // TEFWeb" and "Pendente, EmOperacao".
        PagamentoExternoOrigem[] origemArray = new PagamentoExternoOrigem[2]
        {
                PagamentoExternoOrigem.TEF,
                PagamentoExternoOrigem.TEFWeb
        };
        PagamentoExternoRequestFilter requestFilter = new PagamentoExternoRequestFilter()
        {
            status = string.Join(", ", statusList),
            terminalFisicoId = Aplicacao.TerminalFisicoId.ToString(),
            origem = string.Join(", ", origemArray)
        };

        try
        {
            PagamentoExternoFilterResponse externoFilterResponse = _sdkGartaFen.PagamentoExternoGetByFiltros(Aplicacao.TerminalFisicoKey, requestFilter);
            // A null response or any status other than 200 returns without touching the list or
            // the update time.
            if (externoFilterResponse == null || externoFilterResponse.StatusCode != 200)
                return;

            // The list comes from CompleteJsonResponse deserialized again, not from the response
            // object the SDK returned.
            var deserializeMessage = System.Text.Json.JsonSerializer.Deserialize<PagamentoExternoFilterResponse>(externoFilterResponse.CompleteJsonResponse);
            // The list is published before the loop, so the loop rewrites fields on the same
            // objects the property already exposes.
            this.PagamentoExterno = deserializeMessage.pagamentosExternos;
            foreach (GartaFenPagamentoExterno element in deserializeMessage.pagamentosExternos)
            {
                // The sale date is rewritten as day-month-year text. A payment without a sale
                // intent is left as it is; an unparsable date throws here and the refresh is only logged.
                if (element.intencaoVenda == null)
                    continue;
                DateTime dateTimePagamento = DateTime.Parse(element.intencaoVenda.data);
                element.intencaoVenda.data = dateTimePagamento.ToString("dd-MM-yyyy");
                // Formatting to two decimals and parsing back in the current culture rounds the
                // value to two places and keeps two decimal digits, so 7.5 becomes 7.50.
                element.intencaoVenda.valorFinal = Decimal.Parse(element.intencaoVenda.valorFinal.ToString("F2"));
            }
            // Set only after a successful load, as 24-hour time such as "Atualizado em 14:05:09".
            this.DataUltimaAtualizacao = $"Atualizado em {DateTime.Now.ToString("HH:mm:ss")}";
            return;
        }
        catch (Exception ex)
        {
            LogHelper.Error("Erro ao Buscar pagamento externo.", ex);
            return;
        }
    }
}
