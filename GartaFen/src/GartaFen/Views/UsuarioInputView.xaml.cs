/*
 * Dialog for adding or editing a user account made of domain, account name and a two-value
 * profile. In new mode the fields are editable and saving stays disabled until a directory search
 * finds the account. In edit mode the fields come from the given Usuarios and are locked, and
 * search is disabled. The two checkboxes act as a mutually exclusive pair that set _perfil to 0 or
 * 1. Salvar_Click copies the collected values into ControleUsuariosViewModel and closes the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices;
using System.Text;
using System.Text.RegularExpressions;
using BO.GartaFen.Entities;
using Common;
using Common.Log;
using BO.GartaFen.Services;
using BO.GartaFen.ValueObjects.Enums;

namespace GartaFen.Views
{
    /// <summary>
    /// Lógica interna para UsuarioInput.xam
    /// </summary>
    public partial class UsuarioInputView : ViewBase
    {
        /// <summary>
        /// Filled by a successful search or by the edit-mode load; exposed read-only through
        /// NomeUsuarioInput.
        /// </summary>
        private string _nomeUsuario;
        private string _dominio;
        /// <summary>
        /// Defaults to 0, so a new user starts with Gerencial checked.
        /// </summary>
        private byte _perfil;
        private bool _modoNovoUsuario;
        /// <summary>
        /// Read only in edit mode, where it must be non-null.
        /// </summary>
        private Usuarios _usuarios;

        private ControleUsuariosViewModel _controleUsuariosVm;

        private Estatistica.LogicaEstatistica _estatistica = new Estatistica.LogicaEstatistica();
        public UsuarioInputView(bool modoNovoUsuario, Usuarios usuarios)
        {
            IsModal = false;
            _estatistica.TempoInicio = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewUsuarioInput);

            _controleUsuariosVm = new ControleUsuariosViewModel();
            DataContext = _controleUsuariosVm;
            _controleUsuariosVm.OnRequestClose += (s, e) => Close();
            
            Closing += CloseWindowEstatistica;

            _modoNovoUsuario = modoNovoUsuario;
            _usuarios = usuarios;

            InitializeComponent();
            Loaded += UsuarioInputView_Loaded;
        }

        public string NomeUsuarioInput { get { return _nomeUsuario; } } 
        public string DominioInput { get { return _dominio; } }

        private void UsuarioInputView_Loaded(object sender, RoutedEventArgs e)
        {
            if (_modoNovoUsuario)
            {
                TextBoxDominio.IsEnabled = true;
                TextBoxNome.IsEnabled = true;
                btnSalvarUser.IsEnabled = false;
                // The save button runs the new-user command here and the edit command in the other
                // branch.
                btnSalvarUser.Command = _controleUsuariosVm.SalvarUserCmd;
            }
            else
            {
                TextBoxDominio.IsEnabled = false;
                TextBoxNome.IsEnabled = false;
                // Chained assignment fills the text box and the backing field with the same stored
                // value.
                _dominio = TextBoxDominio.Text = _usuarios.Dominio;
                _nomeUsuario =  TextBoxNome.Text = _usuarios.Nome;
                _perfil = _usuarios.Perfil;
                btnSalvarUser.IsEnabled = true;
                btnPesquisar.IsEnabled = false;
                btnSalvarUser.Command = _controleUsuariosVm.SalvarEditarCmd;
            }

            // 0 maps to Gerencial; any other byte value shows as Administrador.
            if (_perfil == 0)
            {
                ckbGerencial.IsChecked = true;
                ckbAdministrador.IsChecked = false;
            } 
            else
            {
                ckbGerencial.IsChecked = false;
                ckbAdministrador.IsChecked = true;
            }
        }

        private void CloseWindowEstatistica(object sender, EventArgs e)
        {
            _estatistica.TempoFim = DateTime.UtcNow;
            _estatistica.AdicionaEvento((int)EventoEstatistica.FecharViewUsuarioInput);
        }

        private void Salvar_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Trace("Salvando novo usuário: " + _nomeUsuario + " - " + _dominio);

            _controleUsuariosVm.NomeUsuario = _nomeUsuario;
            _controleUsuariosVm.DominioUsuario = _dominio;
            _controleUsuariosVm.PerfilUsuario = _perfil;
            // Id is copied only when editing; a new user gets none from this window.
            if (!_modoNovoUsuario)
            {
                _controleUsuariosVm.Id = _usuarios.Id;
            }

            Close();
        }

        private void CkbGerencial_Click(object sender, RoutedEventArgs e)
        {
            var estatistica = new Estatistica.LogicaEstatistica();
            estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewUsuarioInputGerencial);

            // Unchecking the other box by hand keeps the two checkboxes mutually exclusive.
            if (ckbAdministrador.IsChecked == true) ckbAdministrador.IsChecked = false;
            _perfil = 0; // Gerencial
        }

        private void CkbAdministrador_Click(object sender, RoutedEventArgs e)
        {
            var estatistica = new Estatistica.LogicaEstatistica();
            estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewUsuarioInputAdministrador);

            if (ckbGerencial.IsChecked == true) ckbGerencial.IsChecked = false;
            _perfil = 1; // Administrador
        }

        private void PesquisaUsuario_Click(object sender, RoutedEventArgs e)
        {
            var estatistica = new Estatistica.LogicaEstatistica();
            estatistica.AdicionaEvento((int)EventoEstatistica.AbrirViewUsuarioInputPesquisarUsuario);

            string mensagem;

            // An empty domain binds to the default directory entry; otherwise the typed domain
            // becomes an LDAP path.
            DirectoryEntry entry =
                string.IsNullOrEmpty(TextBoxDominio.Text) ? new DirectoryEntry() : new DirectoryEntry("LDAP://" + TextBoxDominio.Text);

            if (string.IsNullOrEmpty(TextBoxNome.Text))
            {
                MessageDialog.Show(Aplicacao.NomeVersao, $@"Você deve informar o nome da conta do usuário a ser consultado.", false, "Não", "Sim",
                    InfoDialogImage.Warning, false);
                return;
            }

            try
            {
                // The account name is escaped before it goes into the SAMAccountName filter, so
                // typed filter characters match literally.
                DirectorySearcher search = new DirectorySearcher(entry, $"SAMAccountName={EscapeLdapFilterValue(TextBoxNome.Text)}");
                SearchResult result = search.FindOne();
                if (result != null)
                {
                    LogHelper.Trace(string.Format("Usuário encontrado: {0}", result.Path));
                    // The text after the first "//" of the result path is kept; a path without
                    // "//" throws here and lands in the catch block.
                    _dominio = result.Path.Split(new string[] { "//" }, StringSplitOptions.None)[1];
                    _nomeUsuario = TextBoxNome.Text;
                    // Removes everything from an '@' that is followed later by a '/'; for example
                    // "abc@x/y" becomes "abc", then "ABC" after ToUpper. Text without such an '@'
                    // is kept whole.
                    _dominio = Regex.Replace(_dominio, @"@.*/.*", string.Empty);
                    _dominio = _dominio.ToUpper();
                    // A domain the user typed is left as typed; only an empty box receives the one
                    // found.
                    if (string.IsNullOrEmpty(TextBoxDominio.Text))
                    {
                        TextBoxDominio.Text = _dominio;
                    }
                    mensagem = $"Usuário: {_dominio}\\{_nomeUsuario} encontrado.\r\nClique em Salvar para confirmar o cadastro.";
                    MessageDialog.Show(Aplicacao.NomeVersao, mensagem, false, "Não", "Sim", InfoDialogImage.Sucess, false);
                    // The save button is enabled only after a successful search.
                    btnSalvarUser.IsEnabled = true;
                }
                else
                {
                    MessageDialog.Show(Aplicacao.NomeVersao, $@"Nenhum domínio foi encontrado para o usuário.", false, "Não", "Sim", InfoDialogImage.Failure, false);
                }
            }

            catch (Exception ex)
            {
                // Any failure, including a directory bind error or an unexpected result path, is
                // shown as its message, and the save button keeps its state.
                MessageDialog.Show(Aplicacao.NomeVersao, ex.Message, false, "Não", "Sim", InfoDialogImage.Failure, false);
                return;
            }
        }

        /// <summary>
        /// Each of the five characters with meaning in an LDAP filter value becomes a backslash
        /// followed by its two hex digits, and all others are copied unchanged; for example "j(s)*"
        /// becomes "j\28s\29\2a".
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            var builder = new StringBuilder();
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\': builder.Append(@"\5c"); break;
                    case '*': builder.Append(@"\2a"); break;
                    case '(': builder.Append(@"\28"); break;
                    case ')': builder.Append(@"\29"); break;
                    case '\0': builder.Append(@"\00"); break;
                    default: builder.Append(c); break;
                }
            }
            return builder.ToString();
        }
    }
}
