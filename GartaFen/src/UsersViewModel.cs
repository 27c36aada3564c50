/*
 * Backs a user-management screen: it reads users from the local database through short-lived
 * NHibernate sessions, adds, edits and soft-removes them, and sends each change to a remote
 * service through the SDK client. Commands created in the constructor open input dialogs or act on
 * the selected row, and each write path reloads the active-user list afterwards. Whether user
 * control is on lives in the shared Aplicacao.ControleUsuario and is copied into a local flag. The
 * static CheckPermission finds the Windows account that owns explorer.exe, looks it up by name and
 * maps its stored profile to an allow/deny for one screen action.
 */
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using DAO.GartaFen;
using DAO.Helpers;
using Common.Log;
using Estatistica;
using ReactiveUI;
using SDKGartaFen;
using SDKGartaFen.Entities;
using SDKGartaFen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reactive;
using NHibernate;
using GartaFen.Views;
using static Estatistica.Valores.TagsEstatistica;

sealed partial class UsersViewModel : AppViewModel
{
    #region Atributos
    /// <summary>
    /// Form input read by SaveUser; EditarControleUsuario fills it with the Windows user name
    /// before calling SaveUser.
    /// </summary>
    string nomeUsuario;
    string dominioUsuario;
    int id;
    /// <summary>
    /// Stored profile code written on save or edit; ConsultaPermissao reads stored 0 and 1 as its
    /// two named tiers and any other value as the lowest tier.
    /// </summary>
    byte perfilUsuario;
    /// <summary>
    /// Local copy of the shared user-control flag, read in the constructor and overwritten by
    /// HabilitaDesabilitaControleUsuario from the server reply.
    /// </summary>
    bool habilitaControleUsuarios = false;
    /// <summary>
    /// Holds only active users, because BuscaListaUsuarios always asks BuscaUsuarios(false).
    /// </summary>
    List<Usuarios> _usuariosLista;
    Usuarios _selectedCustomer;
    #endregion

    /// <summary>
    /// Wires every command to its handler, builds the SDK client that the Envia and Habilita
    /// helpers call, then loads the initial state; a failure while loading is logged and leaves the
    /// list null.
    /// </summary>
    public UsersViewModel()
    {
        LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Inicializacao", "=============================" });
        // inicia comandos
        RemoverCmd = ReactiveCommand.Create(() => UsuarioRemove());
        IncluirCmd = ReactiveCommand.Create(() => UsuarioSalva());
        SalvarUserCmd = ReactiveCommand.Create(() => UsuarioGrava());
        EditarCmd = ReactiveCommand.Create(() => UsuarioEdita());
        SalvarEditarCmd = ReactiveCommand.Create(() => UsuarioSalvarEditar());
        // Built before any command can run, so every later call to the remote service goes through
        // this client and the shared terminal settings.
        _sdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente);
        HabilitaCmd = ReactiveCommand.Create(() => AlternaControleUsuario());


        try
        {
            // A missing shared control or a null flag leaves the local flag at its default of
            // false.
            if(Aplicacao.ControleUsuario != null && Aplicacao.ControleUsuario.HabControleUsuarios != null)
            {
                habilitaControleUsuarios = (bool)Aplicacao.ControleUsuario.HabControleUsuarios;
            }
            BuscaListaUsuarios();
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error Init-UsuariosViewModel ", ex); return;
        }
    }

    /// <summary>
    /// Plain fields with no change notification; the input view or another caller sets them before
    /// SaveUser or UsuarioSalvarEditar reads them.
    /// </summary>
    public string NomeUsuario
    {
        get { return nomeUsuario; }
        set { nomeUsuario = value; }
    }

    public string DominioUsuario
    {
        get { return dominioUsuario; }
        set { dominioUsuario = value; }
    }

    public byte PerfilUsuario
    {
        get { return perfilUsuario; }
        set { perfilUsuario = value; }
    }
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    /// <summary>
    /// Raises a change notification only when a different list instance is assigned, so each reload
    /// after a write refreshes the bound grid.
    /// </summary>
    public List<Usuarios> UsuariosLista 
    {
        get => _usuariosLista; 
        set => this.RaiseAndSetIfChanged(ref _usuariosLista, value);
    }
    /// <summary>
    /// The row bound to the grid selection; edit and remove bail out with a dialog while it is
    /// null.
    /// </summary>
    public Usuarios SelectedCustomer 
    {
        get => _selectedCustomer;
        set => this.RaiseAndSetIfChanged(ref _selectedCustomer, value);
    }
    /// <summary>
    /// Each set flips the stored flag whatever value is assigned, writes it to the shared control
    /// only when that control already holds a non-null flag, and then reloads the list on both
    /// outcomes.
    /// </summary>
    public bool HabilitaControleUsuarios
    {
        get => habilitaControleUsuarios;
        set
        {
            habilitaControleUsuarios = !habilitaControleUsuarios;
            if(Aplicacao.ControleUsuario != null)
            {
                if (Aplicacao.ControleUsuario.HabControleUsuarios != null)
                {
                    Aplicacao.ControleUsuario.HabControleUsuarios = habilitaControleUsuarios;
                }
            }
            // Both branches reload the same active-only list, so the flag does not change what is
            // shown.
            if (habilitaControleUsuarios == true)
            {
                BuscaListaUsuarios();
            } else
            {
                BuscaListaUsuarios();
            }
        }
    }

    /// <summary>
    /// Each command is created once in the constructor and runs its handler with no parameter.
    /// </summary>
    public ReactiveCommand<Unit, Unit> RemoverCmd { get; }
    public ReactiveCommand<Unit, Unit> SalvarUserCmd { get; }
    public ReactiveCommand<Unit, Unit> IncluirCmd { get; }
    public ReactiveCommand<Unit, Unit> EditarCmd { get; }
    public ReactiveCommand<Unit, Unit> SalvarEditarCmd { get; }
    public ReactiveCommand<Unit, Unit> HabilitaCmd { get; }

    #region Metodos Publicos
    /// <summary>
    /// Seeds the users table only when it holds no row at all, inactive ones included; with any
    /// stored row, or an empty input list, nothing is written.
    /// </summary>
    public static void ImportUsersIfEmpty(NHibernate.ISession session, List<Usuarios> usuarios)
    {
        UsuariosDAO daoUsuario = new UsuariosDAO(session);

        //se não existir nenhum user na base aplica o padrão
        IList<Usuarios> userLista = daoUsuario.GetAll();
        if (userLista.Count == 0)
        {
            foreach (Usuarios x in usuarios)
            {
                // Zeroing the id before insert lets the data layer assign the key instead of
                // keeping the incoming id.
                x.Id = 0;
                daoUsuario.Insert(x);
            }
        }
    }
    //========================================================================================
    /// <summary>
    /// Método que retorna True ou False se o usuário autenticado tem acesso a determinada funcionalidade
    /// </summary>
    public static bool CheckPermission(ControleUsuarios cu, int opcao, TelasAplicacao telaAplicacao)
    {
        // Starts at true so that a null control or a flag that is not true grants access without
        // touching the database.
        bool retorno = true;
        // Verifica se o controle de usuario esta ativom caso nao esteja ativo sempre retorna true
        if (cu == null || cu.HabControleUsuarios != true) { return retorno; }

        // Declared outside the try so the finally block can log it; it stays null when the WMI
        // lookup fails.
        string user =null;
        try
        {
            // verifica se o usuario existe cadastrado na lista de usuarios

            user = UsuarioAutenticado().Split("\\", StringSplitOptions.None)[1];
            string dominio = UsuarioAutenticado().Split("\\", StringSplitOptions.None)[0];

            // Own session per check, so the method can be called from any screen without shared
            // state.
            using (ISession session = NHibernateHelper.OpenSession())
            {
                UsuariosDAO ud = new UsuariosDAO(session);
                Usuarios usuarioLogado = ud.GetByNome(user);

                // Name, domain and active status must all match; e.g. a stored row with the right
                // name but another domain is denied.
                if (usuarioLogado != null && dominio == usuarioLogado.Dominio && usuarioLogado.Status == (byte)StatusUsuario.Ativo)
                {
                    // The lookup is by name, and only an active user gets the permissions of its
                    // stored profile here; a user deactivated by removal is refused.
                    retorno = ConsultaPermissao(usuarioLogado, opcao);
                } else
                {
                    // An unknown, foreign-domain or inactive user is denied every action, even
                    // those open to every profile.
                    retorno = false;
                }
            }

        }
        catch (Exception ex)
        {
            // Any lookup error denies; e.g. no running explorer.exe makes First throw and lands
            // here.
            retorno = false;
            LogHelper.Error("Error ControleUsuario-ConsultaPermissao ", ex);
        }
        finally
        {
            // Logged on every path, so each check leaves one trace line with the screen, action,
            // control state and user name.
            LogHelper.Trace(new string[] { $"Aplicacao: {Enum.GetName(typeof(TelasAplicacao), telaAplicacao)}| Opcao:{Enum.GetName(typeof(UserAction), opcao)}|Controle ativado:{((cu is null) ? "Não encontrado" : ((cu.HabControleUsuarios == true) ? "Sim" : "Não"))}|Usuario logado:{((user is null) ? "Não encontrado" : user)}" });
        }
        return retorno;
    }
    #endregion
    #region Metodos Privados
    //========================================================================================
    /// <summary>
    /// método que valida se o usuario autenticado tem acess a determinada opcao de uma tela
    /// </summary>
    private static bool ConsultaPermissao(Usuarios usuarioLogado, int opcao)
    {
        // define tipo de perfil do usuário
        byte perfilUsuario = 0;
        // With a null user no branch below runs, so perfilUsuario stays 0 and only actions 2 and 4
        // are granted.
        bool resultado = false;

        if (usuarioLogado != null)
        {
            // Remaps the stored profile to a tier: stored 0 becomes 1, stored 1 becomes 2, any
            // other stored value becomes 0.
            if (usuarioLogado.Perfil == 0)
            {
                perfilUsuario = 1;
            }
            else if (usuarioLogado.Perfil == 1)
            {
                perfilUsuario = 2;
            }
            else
            {
                perfilUsuario = 0;
            }
        }

        switch (opcao)
        {
            // usuário master (administrador) somente pode visualizar determinadas telas e necessita autenticação para modificar
            case (int)UserAction.TelaPadrao://0
            // Actions 0, 5 and 7 are allowed only at tier 2, i.e. stored profile 1; e.g. stored
            // Perfil 0 asking for action 5 gets tier 1 and is denied.
            case (int)UserAction.TelaAdmPerifericos://5
            case (int)UserAction.RdTransacoes://7
                if (perfilUsuario == 1 || perfilUsuario == 0) { resultado = false; }
                else if (perfilUsuario == 2) { resultado = true; }
                break;

            // usuário somente consegue visualizar determinadas opções das telas
            case (int)UserAction.OpSistemaAtualizar: //1
            case (int)UserAction.OpSistemaConfiguracoes: //3
            case (int)UserAction.OpSistemaSair: //6
            case (int)UserAction.OpBalcaoReimprimir: //8
            // Actions 1, 3, 6 and 8 are allowed at tiers 1 and 2; e.g. stored Perfil 0 asking for
            // action 3 maps to tier 1 and is granted, stored Perfil 5 maps to tier 0 and is
            // refused.
            if (perfilUsuario == 1 || perfilUsuario == 2) { resultado = true; }
                else if (perfilUsuario == 0) { resultado = false; }
                break;

            // qualquer usuário tem acesso a opção
            case (int)UserAction.OpSistemaLoja: //2
            case (int)UserAction.OpSistemaSobre: //4
                // Actions 2 and 4 are granted to any resolved profile, but CheckPermission only
                // gets here for an active matching user.
                resultado = true;
                break;

            default:
                // Any action number not listed above is treated like the restricted group: only
                // tier 2 passes.
                if (perfilUsuario == 2)
                {
                    resultado = true;
                }
                else
                {
                    resultado = false;
                }
                break;
        }

        return resultado;
    }
    //##########################################################################################
    /// <summary>
    /// método que habilita/desabilita o controle de usuários e atualiza a lista
    /// </summary>
    private void AlternaControleUsuario()
    {
        try
        {
            // Counts the click for statistics before any state changes, so a failed toggle is
            // still counted.
            new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_CKBHABILITACONTROLEUSUARIOS);
            IsBusy = true;
            LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Habilitar/Desabilitar controle", "=============================" });
            // The server decides the new state; the local flag is set from its reply, not flipped
            // locally.
            HabilitaDesabilitaControleUsuario();
            // When control was just turned on and the table has no users at all, the logged
            // Windows user is added so that someone holds a profile.
            if (habilitaControleUsuarios)
            {
                EditarControleUsuario();
            }
            // Runs whether the toggle succeeded or not, and IsBusy is cleared in finally on every
            // path.
            BuscaListaUsuarios();
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-AlternaControleUsuario ", ex);
        }
        finally
        {
            IsBusy = false;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que busca a lista atulizada de usuários
    /// </summary>
    private void BuscaListaUsuarios()
    {
        try
        {
            // Errors are logged here instead of rethrown, so the constructor and the commands keep
            // running with the previous list.
            UsuariosLista = BuscaUsuarios(false);
            
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error Init-UsuariosViewModel ", ex);
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que insere um novo usuário e envia dados para o GartaFen
    /// </summary>
    public void SaveUser()
    {
        try
        {
            // A null name aborts the save through the catch below, which only logs it.
            if (nomeUsuario == null) { throw new Exception("Nome obrigatório."); }
            using (ISession session = NHibernateHelper.OpenSession())
            {
                UsuariosDAO ud = new UsuariosDAO(session);

                //verifica se já existe usuário na base com este nome
                List<Usuarios> listaUser = BuscaUsuarios(true);

                // Looks at all users, inactive ones too, so a name removed earlier is found and
                // reactivated instead of duplicated.
                if (VerificaUsuario(listaUser, nomeUsuario))
                {
                    // Example: name "ana" stored as inactive is reused with the new domain and
                    // profile and set active; "ana" stored as active instead shows the duplicate
                    // dialog.
                    if (VerificaUsuarioInativo(listaUser, nomeUsuario, out Usuarios userInativo))
                    {
                        userInativo.Nome = nomeUsuario;
                        userInativo.Dominio = dominioUsuario;
                        userInativo.Perfil = perfilUsuario;
                        userInativo.Status = (byte)StatusUsuario.Ativo;
                        // The reactivated row keeps its stored id, and the edit call, not the
                        // insert call, carries that id to the remote service.
                        ud.Insert(userInativo);
                        EnviaControleUsuariosAlterado(userInativo);
                        return;
                    } else
                    {
                        // The exception thrown next is caught by this method's own catch, so
                        // callers only see the dialog and a log line.
                        InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Usuário já existe!", false, "Ok");
                        throw new Exception("Usuário já existe!");
                    }
                }
                // New users are inserted with id 0, leaving key assignment to the data layer.
                id = 0;
                // Adiciona novo usuario caso lista de usuarios esteja vazia
                if (ud.GetAll().Count == 0)
                {
                    // For an empty table the row is built through Usuarios.Create; the value
                    // returned by GetById is replaced on the next line.
                    Usuarios userAtual =  ud.GetById(id);
                    userAtual = Usuarios.Create(id, nomeUsuario, dominioUsuario, perfilUsuario, (byte)StatusUsuario.Ativo);
                    ud.Insert(userAtual);
                    EnviaUsuariosPorComunicacao(userAtual);
                    return;
                }
                else
                {
                    // Same fields as the first-user branch, set one by one, with status active.
                    Usuarios userAtual = new Usuarios();
                    userAtual.Nome = nomeUsuario;
                    userAtual.Dominio = dominioUsuario;
                    userAtual.Perfil = perfilUsuario;
                    userAtual.Status = (byte)StatusUsuario.Ativo;
                    userAtual.Id = id;
                    ud.Insert(userAtual);
                    // The insert call sends id 0 to the remote service, so it never receives the
                    // locally assigned key.
                    EnviaUsuariosPorComunicacao(userAtual);
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-UsuarioInsere ", ex);
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que grava o usuário digitado
    /// </summary>
    private void UsuarioGrava()
    {
        // Counts the click and writes a trace header before saving, so a failed save still leaves
        // both.
        new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNSALVARUSUARIO);
        LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Salvar usuario", "=============================" });
        try
        {
            // SaveUser catches its own errors, so this catch only sees failures from outside its
            // try.
            SaveUser();
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-UsuarioGrava ", ex);
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que atualiza dados de um usuário id selecionado na lista e envia comunicacao para GartaFen
    /// </summary>
    private void UsuarioSalvarEditar()
    {
        new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNSALVAREDITARUSUARIOS);
        LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Salvar edicao", "=============================" });
        // Record 1 is never edited here; the same id is also refused by UsuarioRemove.
        if (id == 1)
        {
            LogHelper.Error("Usuário de número '1' não poderá ser editado");
            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Usuário de número '1' não poderá ser editado", false, "Ok");
            return;
        }
        try
        {
            using (ISession session = NHibernateHelper.OpenSession())
            {
                UsuariosDAO ud = new UsuariosDAO(session);

                // Uses the id field, not SelectedCustomer, so Id must have been set to the record
                // being edited beforehand.
                Usuarios userSelecionado = ud.GetById(id);
                userSelecionado.Perfil = perfilUsuario;
                // Only the profile changes; name, domain and status keep their stored values
                // before the row is written back and sent as an edit.
                ud.Insert(userSelecionado);
                EnviaControleUsuariosAlterado(userSelecionado);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-UsuarioSalvarEditar ", ex); return;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que abre tela para editar o usuário selecionado e atualiza lista de usuarios
    /// </summary>
    private void UsuarioEdita()
    {
        try
        {
            new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNEDITARUSUARIO);
            IsBusy = true;
            LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Editar usuario", "=============================" });
            // The dialog is shown only when a row is selected; the early return still passes
            // through finally, so IsBusy is cleared.
            if(SelectedCustomer == null)
            {
                LogHelper.Error("Nenhum usuário foi selecionado!");
                InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Selecione um usuário para editar!", false, "Ok");
                return;
            }
            // false plus the selected row puts the input view in edit mode; the modal ShowDialog
            // blocks until it closes.
            UsuarioInputView telaInputUsuario = new UsuarioInputView(false, SelectedCustomer);
            telaInputUsuario.ShowDialog();
            // Reloads after the dialog closes so that a profile changed inside it shows up in the
            // grid.
            BuscaListaUsuarios();
            
            return;

        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-UsuarioEdita ", ex); return;
        }
        finally
        {
            IsBusy = false;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que abre tela para digitar novo usuarios e salva dados no dado
    /// </summary>
    private void UsuarioSalva()
    {
        try
        {
            new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNADICIONARUSUARIO);
            IsBusy = true;
            LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Incluir usuario", "=============================" });
            // true with no row puts the input view in insert mode; the save itself happens inside
            // that view.
            UsuarioInputView telaInputUsuario = new UsuarioInputView(true, null);
            telaInputUsuario.ShowDialog();
            // Runs only after the modal dialog closes, picking up any user it added.
            BuscaListaUsuarios();
            return;

        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-UsuarioEdita ", ex); return;
        }
        finally
        {
            IsBusy = false;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que remove usuário
    /// </summary>
    private void UsuarioRemove()
    {
        new LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNREMOVERUSUARIO);
        LogHelper.Trace(new string[] { string.Empty, "=============================", "Usuarios - Remover usuario", "=============================" });
        // Nothing is written without a selection; the user gets a dialog and the handler returns.
        if (SelectedCustomer == null) { LogHelper.Error("Nenhum usuário foi selecionado!"); InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Selecione um usuário para remover!", false, "Ok"); return; }
        // Record 1 cannot be removed, which keeps at least that user in the table.
        if (SelectedCustomer.Id == 1) { LogHelper.Error("Usuário de número '1' não poderá ser removido."); InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Usuário de número '1' não poderá ser removido.", false, "Ok"); return; }

        try
        {
            using (ISession session = NHibernateHelper.OpenSession())
            {
                UsuariosDAO ud = new UsuariosDAO(session);

                
                // pega usuario do banco para altear status para 0-removido
                Usuarios userAtual = ud.GetById(SelectedCustomer.Id);
                // The row can be gone from the database while still shown in the grid; the list is
                // reloaded in both cases.
                if(userAtual == null)
                {
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, "Não foi possivel localizar o usuário selecionado", false, "Ok");
                }
                else
                {
                    String nome = userAtual.Nome;
                    // Removal is a status change, not a delete, so SaveUser can later reactivate
                    // the same name.
                    userAtual.Status = (byte)StatusUsuario.Inativo;
                    ud.Update(userAtual);

                    EnviaControleUsuariosAlterado(userAtual);
                    InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, $"Usuário '{nome}' removido!", false, "Ok", type: InfoDialogImage.Ok);
                }
            }
            // Runs after the session is disposed, since BuscaUsuarios opens its own session.
            BuscaListaUsuarios();
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error usuario-UsuarioRemove ", ex); return;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que busca os usuários do banco de dados
    /// </summary>
    private List<Usuarios> BuscaUsuarios(bool mostraTodos)
    {
        // Rows are copied into a new list so the caller can use it after the session is closed.
        List<Usuarios> listaCompleta = new List<Usuarios>();
        using (ISession session = NHibernateHelper.OpenSession())
        {
            UsuariosDAO ud = new UsuariosDAO(session);
            var novaLista = ud.GetAll();

            foreach (Usuarios user in novaLista)
            {
                // false keeps only active rows, for the grid; true returns every row, for name
                // checks and the empty-table test.
                if (mostraTodos == false)
                {
                    // pega os usuários com status 1-ativo do banco
                    if (user.Status == (byte)StatusUsuario.Ativo) { listaCompleta.Add(user); }
                }
                else
                {
                    listaCompleta.Add(user);
                }
            }
        }
        return listaCompleta;
    }
    //##########################################################################################
    /// <summary>
    /// método que valida de usuario ja esta cadastrado na base
    /// </summary>
    private bool VerificaUsuario(List<Usuarios> listaUser, string nomeUser)
    {
        foreach (Usuarios user in listaUser)
        {
            // Ordinal, case-sensitive match on the name alone; domain and status are ignored.
            if (user.Nome.Equals(nomeUser))
            {
                return true;
            }
        }
        return false;
    }
    //##########################################################################################
    /// <summary>
    /// método que busca usuarios inativos para reativar caso o nome seja igual
    /// </summary>
    private bool VerificaUsuarioInativo(List<Usuarios> listaUser, string nomeUser, out Usuarios userInativo)
    {
        foreach (Usuarios user in listaUser)
        {
            // Returns the first row that matches both the name and the inactive status; with no
            // match the out value is null.
            if (user.Nome.Equals(nomeUser) && user.Status == (byte)StatusUsuario.Inativo)
            {
                userInativo = user;
                return true;
            }
        }
        userInativo = null;
        return false;
    }
    //##########################################################################################
    /// <summary>
    /// método que retorna o usuario logado no sistema
    /// </summary>
    private static string UsuarioAutenticado()
    {
        return (string)new ManagementObjectSearcher("SELECT UserName FROM Win32_Process WHERE Name = 'explorer.exe'")
            .Get().Cast<ManagementBaseObject>().First()["UserName"];
    }
    //##########################################################################################
    /// <summary>
    /// método que atualiza status de controle de usuários e busca usuário logado para incluir na lista de usuários no GartaFen
    /// </summary>
    private void EditarControleUsuario()
    {
        // Counts inactive users too, so a table holding only removed users gets no automatic
        // entry.
        if (BuscaUsuarios(true).Count == 0)
        {
            string user = UsuarioAutenticado();
            nomeUsuario = user.Split("\\", StringSplitOptions.None)[1];
            dominioUsuario = user.Split("\\", StringSplitOptions.None)[0];
            // Stored profile 1 maps to tier 2 in ConsultaPermissao, which passes every action.
            perfilUsuario = 1;
            SaveUser();
        }
    }
    //##########################################################################################
    /// <summary>
    /// metodo que envia para GartaFen comunicacao informando para usuários foram alterados
    /// </summary>
    private int EnviaControleUsuariosAlterado(Usuarios usuario)
    {
        try
        {
            // Copies the stored id and all fields so the remote service can match the existing
            // record.
            var usuariosSdk = new UsuariosSDK();
            usuariosSdk.id = usuario.Id;
            usuariosSdk.nome = usuario.Nome;
            usuariosSdk.dominio = usuario.Dominio;
            usuariosSdk.perfil = usuario.Perfil;
            usuariosSdk.status = usuario.Status;
            var request = new ControleUsuariosRequest
            {
                terminalFisicoId = Aplicacao.TerminalFisico.Id,
                usuario = usuariosSdk
            };
            // Returns the service status code; on any exception the user sees a dialog and 404 is
            // returned instead.
            var response = _sdkGartaFen.UsuarioEdit(Aplicacao.TerminalFisicoKey, request);
            return response.StatusCode;
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error Init-UsuariosViewModel ", ex);
            InfoDialogHelper.ShowInfoDialog("Erro de Comunicação!", ex.Message, false, "Ok", type: InfoDialogImage.Erro);
            return 404;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que envia para ControllPay evento inserindo usuário
    /// </summary>
    private int EnviaUsuariosPorComunicacao(Usuarios usuario)
    {
        try
        {
            var usuariosSdk = new UsuariosSDK();
            // The id is always sent as 0 for inserts, whatever id the local row holds.
            usuariosSdk.id = 0;
            usuariosSdk.nome = usuario.Nome;
            usuariosSdk.dominio = usuario.Dominio;
            usuariosSdk.perfil = usuario.Perfil;
            usuariosSdk.status = usuario.Status;
            var request = new ControleUsuariosRequest
            {
                terminalFisicoId = Aplicacao.TerminalFisico.Id,
                usuario = usuariosSdk
            };
            // Returns the insert status code; failures show a dialog and return 404, the same as
            // the edit call.
            var response = _sdkGartaFen.UsuarioInsert(Aplicacao.TerminalFisicoKey, request);
            return response.StatusCode;
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error Init-UsuariosViewModel ", ex);
            InfoDialogHelper.ShowInfoDialog("Erro de Comunicação!", ex.Message, false, "Ok", type: InfoDialogImage.Erro);
            return 404;
        }
    }
    //##########################################################################################
    /// <summary>
    /// método que envia para GartaFen evento Habilita/Desabilita Usuários 
    /// </summary>
    private int HabilitaDesabilitaControleUsuario()
    {
        try
        {
            // The server toggles the state for this terminal and replies with the control record
            // id and the new flag.
            var response = _sdkGartaFen.MudaStatusControleUsuario(Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisico.Id);
            // Created on first use so the reply can be stored even when user control was never
            // loaded.
            if (Aplicacao.ControleUsuario == null)
            {
                Aplicacao.ControleUsuario = new ControleUsuarios();
            }
            Aplicacao.ControleUsuario.Id = response.controleUsuariosId;
            Aplicacao.ControleUsuario.HabControleUsuarios = response.habControleUsuarios;
            // A null flag in the reply is read as off.
            habilitaControleUsuarios = ((Aplicacao.ControleUsuario.HabControleUsuarios == null) ? false : Aplicacao.ControleUsuario.HabControleUsuarios.Value) ;
            return response.StatusCode;
        }
        catch (Exception ex)
        {
            LogHelper.Error("Error Init-UsuariosViewModel ", ex);
            InfoDialogHelper.ShowInfoDialog("Erro de Comunicação!", ex.Message, false, "Ok", type: InfoDialogImage.Erro);
            // On failure the shared control and the local flag keep their previous values.
            return 404;
        }
    }
    #endregion
}
