/*
 * Writes trace and error entries through LogHelper, formatting titled messages as "title ->
 * message". LogTransac first looks for a tagged field in the message and, when MaskingHelper says
 * that tag must be masked, replaces everything from the field onward with masked text; messages
 * whose resulting mask type is Track2 are not written at all.
 */
using Common.Log;
using Zenriria.Lib.Helpers;
using Zenriria.Lib.ValueObjects.Enums;
using System;

namespace GALMEZA.Cliente.Arquivos
{
    public static class LogQuadaNexClient
    {

        public static void LogGerPadr(string mensagem)
        {
            LogHelper.Trace(mensagem);
        }

        public static void LogArquivoIntPos(string Titulo, string Mensagem)
        {
            string mensagemGravar = $"{Titulo} -> {Mensagem}";
            LogHelper.Trace(mensagemGravar);
        }

        public static void LogArquivoErr(string Mensagem, Exception ex)
        {
            LogHelper.Error(Mensagem, ex);
        }

        public static void LogTransac(string Titulo, string Mensagem)
        {
            //mascara PAN que é tag 1 do segmento 3
            /* procura a posição da tag 03 pois este campo segue o campo 01 de tamanho fixo
             * ou (12346020300820) o tamanho do campo 03 = 08 e o PAN Tag = 20
             */
            var tag = MaskingHelper.FindPwinfoInString(Mensagem, out int position);
            // Pan is only the default; ShouldMaskValue overwrites it when a tag is found, and the
            // Track2 check below uses whichever value results.
            ZenririaEnums.MaskType maskType = ZenririaEnums.MaskType.Pan;
            if (!string.IsNullOrEmpty(tag) && position >= 0)
            {
                var shouldMask = MaskingHelper.ShouldMaskValue(tag, out maskType);
                if (shouldMask)
                {
                    // The whole tail from position to the end of the message is masked, not just
                    // the single field.
                    var mask = MaskingHelper.MaskValue(Mensagem.Substring(position), shouldMask, maskType);
                    Mensagem = Mensagem.Remove(position).Insert(position, mask);
                }
            }

            if (maskType == ZenririaEnums.MaskType.Track2)
                return;

            string mensagemGravar = $"{Titulo} -> {Mensagem}";
            LogHelper.Trace(mensagemGravar);
        }
    }
}
