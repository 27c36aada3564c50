/*
 * Tests PINPAD communication through PGWebLib, records the outcome in Aplicacao.PinpadAtivo and
 * saves the parameters through ParametroDAO; CheckPinpad runs the test and then reads the flag
 * back.
 */
using BO.GartaFen.Services;
using static BO.GartaFen.ValueObjects.Enums;
using Zenriria.Lib.Services;
using System.Text;

public static class PinpadHelper
{
    /// <summary>
    /// Testa a comunicação com o PINPAD e salva o resultado nos parâmetros.
    /// </summary>
    public static void TestPinpad()
    {
        ushort tamanho = 100;
        StringBuilder mensagem = new StringBuilder(tamanho);
        byte[] buffer = new byte[1];

        short retorno = PGWebLib.PW_iPPCommTest(mensagem, tamanho, buffer);

        // Any nonzero return marks the PINPAD inactive and shows the code in a dialog.
        if (retorno != 0)
        {
            Aplicacao.PinpadAtivo = false;

            InfoDialogHelper.ShowInfoDialog(Aplicacao.NomeVersao, string.Format("Falha no teste de comunicação com o PINPAD. Código: {0}", retorno), false, "OK", "CANCELAR", InfoDialogImage.Question, false);
        }
        else
        {
            Aplicacao.PinpadAtivo = true;
        }

        // Parameters are saved whatever the outcome; an exception here is not caught and reaches
        // the caller.
        using (NHibernate.ISession session = DAO.Helpers.NHibernateHelper.OpenSession())
        {
            Aplicacao.Save(new DAO.GartaFen.ParametroDAO(session));
        }
    }

    public static bool IsPinpadActive()
    {
        return Aplicacao.PinpadAtivo == true;
    }

    public static bool CheckPinpad()
    {
        TestPinpad();

        return IsPinpadActive();
    }
}
