using Common.Util;
using GALMEZA.Cliente.ValueObjects;

namespace GALMEZA.Cliente.Arquivos
{

    /// <summary>
    /// classe para traduzir arquivos de erro gp e pgwebclient
    /// </summary>
    public class ErroArquivoTranduz
    {

        public ErroArquivoTranduz()
        {
        }

        /// <summary>
        /// traduz mensagem de erro do client
        /// </summary>
        public static string TraduzMsgErr(int Erro)
        {
            // Codes strictly between -2010 and -2001 are read as GP errors; every other code,
            // including -2010 and -2001 themselves, is cast to the client enum.
            string ret;
            if (Erro > -2010 && Erro < -2001)
                ret = $"[GP.{GetDescription((ErroGp)Erro)}]";
            else
                ret = $"[Client.{GetDescription((ErrPGClient)Erro)}]";
            return ret;
        }

        /// <summary>
        /// Overloads that only pick the enum type, so EnumHelper reads the description from the
        /// matching enum.
        /// </summary>
        private static string GetDescription(ErroGp Erro)
        {
            return EnumHelper.GetDescription(Erro);
        }

        private static string GetDescription(ErrPGClient Erro)
        {
            return EnumHelper.GetDescription(Erro);

        }

    }
}
