using static BO.GartaFen.ValueObjects.Enums;
using Estatistica;
using static Estatistica.Valores.TagsEstatistica;
using System;
using System.DirectoryServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace GartaFen.Views
{
    /// <summary>
    /// Lógica interna para UsuarioInputView.xaml
    /// </summary>
    public partial class UsuarioInputView : ViewBase
    {
        private string _nomeUsuario;
        private string _dominio;
        private byte _perfil;
        private bool _modoNovoUsuario;
        private BO.GartaFen.Entities.Usuarios _usuarios;
        private readonly Estatistica.LogicaEstatistica _estatistica = new LogicaEstatistica();

        private UsersViewModel _controleUsuariosVm;

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="modoNovoUsuario"></param>
        public UsuarioInputView(bool modoNovoUsuario, BO.GartaFen.Entities.Usuarios usuarios)
        {
            this.IsModal = false;
            // Start time is taken first so the statistic covers the window's whole lifetime;
            // CloseWindowEstatistica sets the matching end time.
            this._estatistica.TempoInicio = DateTime.UtcNow;
            this._estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWUSUARIOINPUT);
            this._controleUsuariosVm = new UsersViewModel();
            this.DataContext = this._controleUsuariosVm;
            //reagindo a sinais do VM ao fechamento da janela
            this._controleUsuariosVm.OnRequestClose +=
                (sender, e) => this.Close();
            //Chamado quando a janela está sendo fechada
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CloseWindowEstatistica);
            // These must be set before Loaded fires, because UsuarioInputView_Loaded reads them.
            // In edit mode usuarios must not be null.
            _modoNovoUsuario = modoNovoUsuario;
            _usuarios = usuarios;
            this.InitializeComponent();
            //iniciando eventos
            this.Loaded += UsuarioInputView_Loaded;
        }

        public string NomeUsuarioInput => _nomeUsuario;
        public string DominioInput => _dominio;

        private void UsuarioInputView_Loaded(object sender, RoutedEventArgs e)
        {
            // A new user starts with Save disabled, and only a successful directory lookup enables
            // it.
            if (_modoNovoUsuario)
            {
                TextBoxDominio.IsEnabled = true;
                TextBoxNome.IsEnabled = true;
                btnSalvarUser.IsEnabled = false;
                btnSalvarUser.Command = _controleUsuariosVm.SalvarUserCmd;
            }
            else
            {
                //Não permite editar o nome do Usuário
                TextBoxDominio.IsEnabled = false;
                TextBoxNome.IsEnabled = false;
                // Edit mode loads the stored domain, name and profile, so Save can run without a
                // lookup.
                _dominio = TextBoxDominio.Text = _usuarios.Dominio;
                _nomeUsuario = TextBoxNome.Text = _usuarios.Nome;
                _perfil = _usuarios.Perfil;
                btnSalvarUser.IsEnabled = true;
                btnPesquisar.IsEnabled = false;
                btnSalvarUser.Command = _controleUsuariosVm.SalvarEditarCmd;
            }

            //verifica se o usuario e gerencial(0) ou administrador(1)
            if(_perfil == 0)
            { 
                // Any profile other than 0 shows as administrador. A new user keeps the default 0,
                // so gerencial starts checked.
                ckbGerencial.IsChecked = true;
                ckbAdministrador.IsChecked = false;
            }
            else
            {
                ckbGerencial.IsChecked = false;
                ckbAdministrador.IsChecked = true;
            }
        }

        /// <summary>
        /// Fechamento da janela do usuario input registrando o fim na estatística
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            // Runs on every close path, including Salvar_Click and the view model's close request.
            this._estatistica.TempoFim = DateTime.UtcNow;
            //Evento fim da janela UsuarioInputView
            this._estatistica.AdicionaEvento((int)Tags.ESTAT_TIMERVWCONTROLEUSUARIOS);
        }

        /// <summary>
        /// Botão salvar do usuário insert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Salvar_Click(object sender, RoutedEventArgs e)
        {
            Common.Log.LogHelper.Trace($"Usuario salvo: Nome:{_nomeUsuario} Dominio:{_dominio}");
            // Values reach the view model before Close. Id is copied only when editing, the only
            // mode where _usuarios is read here.
            this._controleUsuariosVm.NomeUsuario = _nomeUsuario;
            this._controleUsuariosVm.DominioUsuario = _dominio;
            this._controleUsuariosVm.PerfilUsuario = _perfil;
            if (!_modoNovoUsuario)
                this._controleUsuariosVm.Id = _usuarios.Id;
            this.Close();
        }

        /// <summary>
        /// Pergunta e verificação se o usuario sera gerencial ao marcar como Checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CkbGerencial_Click(object sender, RoutedEventArgs e)
        {
            new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_CKBGERENCIALUSR);
            // Clearing the other box keeps only one profile checked, matching _perfil.
            if (ckbAdministrador.IsChecked.Equals(true))
            {
                ckbAdministrador.IsChecked = false;
            }
            //perfil primario do usuario
            _perfil = 0;
            
        }

        /// <summary>
        /// Pergunta e verificação se o usuario sera administrador ao marcar como Checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CkbAdministrador_Click(object sender, RoutedEventArgs e)
        {
            new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_CKBADMUSR);
            if (ckbGerencial.IsChecked.Equals(true))
            {
                ckbGerencial.IsChecked = false;
            }
            _perfil = 1;
           
        }

        /// <summary>
        /// Botão que abre a janela e pesquisa o dominio do usuario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PesquisaUsuario_Click(object sender, RoutedEventArgs e)
        {
            new Estatistica.LogicaEstatistica().AdicionaEvento((int)Tags.ESTAT_BTNPESQUISAUSUARIO);
            /*Caso o TextBox esteja vazio pesquisa no domínio atual da máquina,
             caso contrario pesquisa no dominio desejado*/
            var caminhoAd = string.IsNullOrEmpty(TextBoxDominio.Text) ? new DirectoryEntry() : new DirectoryEntry($"LDAP://{TextBoxDominio.Text}");
            // An empty name stops before any directory query is made.
            if(string.IsNullOrEmpty(TextBoxNome.Text))
            {
                //mensagem para informar que o TextBox esta vazio
                InfoDialogHelper.ShowInfoDialog(BO.GartaFen.Services.Aplicacao.NomeVersao, "Digite um nome para pesquisa", false, "Sim", "Não", InfoDialogImage.Warning, false);
                return;
            }
            try
            {
                // The name is escaped so characters such as * or ( match literally instead of
                // changing the filter. FindOne returns null when nothing matches.
                var ds = new DirectorySearcher(caminhoAd, string.Format("(cn={0})", EscapeLdapFilter(TextBoxNome.Text)));
                var sr = ds.FindOne();
                if (sr != null)
                {
                    Common.Log.LogHelper.Trace(string.Format("Pesquisa feita Path:{0}", sr.Path));
                    _dominio = sr.Path.Split(new string[] { "DC=" }, StringSplitOptions.None)[1];
                    _nomeUsuario = TextBoxNome.Text;
                    //remove o "," caso estaja.
                    _dominio = Regex.Replace(_dominio, @"[^a-zA-Z\d\s]", string.Empty);
                    _dominio = _dominio.ToUpper();
                    // A domain typed by the user stays in the box, but the found domain is the one
                    // passed on when saving.
                    if (string.IsNullOrEmpty(TextBoxDominio.Text))
                    {
                        TextBoxDominio.Text = _dominio;
                    }
                    string mensagem = $"O nome {_nomeUsuario} pertence ao domínio {_dominio}.\nAdicionar o usuário {_nomeUsuario}?";
                    InfoDialogHelper.ShowInfoDialog(BO.GartaFen.Services.Aplicacao.NomeVersao, mensagem, false, "Sim", "Não", InfoDialogImage.QuestionYesNo, false);
                    
                    // Reached only when the name was found, and this is what unlocks Save in
                    // new-user mode.
                    btnSalvarUser.IsEnabled = true;
                }
                else
                {
                    InfoDialogHelper.ShowInfoDialog(BO.GartaFen.Services.Aplicacao.NomeVersao, "Nome não encontrado no Domínio, favor informe o nome de um usuário existente!", false, "Sim", "Não", InfoDialogImage.Error, false);
                    return;
                }
            }
            catch (Exception ex)
            {
                // Directory failures, such as an unreachable domain, are shown as a message
                // instead of propagating.
                InfoDialogHelper.ShowInfoDialog(BO.GartaFen.Services.Aplicacao.NomeVersao, ex.Message, false, "Sim", "Não", InfoDialogImage.Error, false);
                return;
            }
        }

        /// <summary>
        /// Escapa os caracteres especiais de um valor usado em filtro LDAP
        /// </summary>
        /// <param name="valor"></param>
        /// <returns></returns>
        private static string EscapeLdapFilter(string valor)
        {
            // Null or empty input comes back unchanged.
            if (string.IsNullOrEmpty(valor))
                return valor;

            var sb = new StringBuilder();
            // Each character is escaped on its own, so backslashes added here are never escaped
            // again. For example, "a*(b" becomes "a\2a\28b".
            foreach (char c in valor)
            {
                switch (c)
                {
                    case '\\': sb.Append(@"\5c"); break;
                    case '*': sb.Append(@"\2a"); break;
                    case '(': sb.Append(@"\28"); break;
                    case ')': sb.Append(@"\29"); break;
                    case '\0': sb.Append(@"\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
