/*
 * Shows the current customer's name and document, read once from Aplicacao.Pessoa when the control
 * is built; later changes appear only in a newly created control.
 */
using System.Windows.Controls;

namespace App.Presentation
{
    public sealed partial class CustomerInfoControl : UserControl
    {

        public CustomerInfoControl()
        {
            InitializeComponent();
            DataContext = this;

            nameText.Text = GetCustomerName();
            documentText.Text = GetDocumentText();
        }
        public string GetDocumentText()
        {
            // A document is shown only if it parses as an unsigned integer, so digits without dots
            // or dashes; null or punctuated text gives "Não Fornecido".
            if (ulong.TryParse(BO.GartaFen.Services.Aplicacao.Pessoa.CpfCnpj, out _))
            {
                if (BO.GartaFen.Services.Aplicacao.Pessoa.PessoaJuridica)
                    return string.Format("CNPJ: {0}", BO.GartaFen.Services.Aplicacao.Pessoa.CpfCnpj.Trim());

                return string.Format("CPF: {0}", BO.GartaFen.Services.Aplicacao.Pessoa.CpfCnpj.Trim());
            }

            return "Não Fornecido";
        }

        public string GetCustomerName()
        {
            // A null or empty name also falls back to "Não Fornecido".
            return !string.IsNullOrEmpty(BO.GartaFen.Services.Aplicacao.Pessoa.SobrenomeNomeFantasia)
                ? BO.GartaFen.Services.Aplicacao.Pessoa.SobrenomeNomeFantasia
                : "Não Fornecido";
        }
    }
}
