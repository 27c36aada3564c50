/*
 * Shows the name and tax id of Aplicacao.Pessoa, filling both text blocks once at construction, so
 * later changes to that object do not appear here.
 */
using System.Windows.Controls;
using BO.GartaFen.Services;

namespace App.Controls
{
    public sealed partial class PersonInfoPanel : UserControl
    {
        public PersonInfoPanel()
        {
            InitializeComponent();
            DataContext = this;
            NameTextBlock.Text = GetDisplayName();
            TaxIdTextBlock.Text = FormatTaxId();
        }

        public string FormatTaxId()
        {
            ulong taxId;
            // Parsing fails for null, empty or non-numeric text, which yields the fallback string;
            // on success, PessoaJuridica picks the format string.
            if (ulong.TryParse(Aplicacao.Pessoa.CpfCnpj, out taxId))
            {
                if (Aplicacao.Pessoa.PessoaJuridica)
                {
                    return string.Format(StringDecoder.DecodeString(-1820055211), taxId);
                }
                return string.Format(StringDecoder.DecodeString(-1820055178), taxId);
            }
            return StringDecoder.DecodeString(-1820055270);
        }

        public string GetDisplayName()
        {
            if (!string.IsNullOrEmpty(Aplicacao.Pessoa.SobrenomeNomeFantasia))
            {
                return Aplicacao.Pessoa.SobrenomeNomeFantasia;
            }
            // Null or empty names fall back to a fixed decoded string.
            return StringDecoder.DecodeString(-1820055261);
        }
    }
}
