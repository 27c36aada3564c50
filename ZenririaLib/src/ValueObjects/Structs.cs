/*
 * Declares structs whose fields the marshaler copies, in declaration order and with ANSI text, to
 * and from native memory blocks. TextoMenu and ValorMenu each wrap one fixed-length text buffer.
 * PW_GetData embeds 40 of each inline as menu labels and values, next to prompt, mask, size and
 * value limits, and message texts. PW_OperationsEx holds one type byte and two short texts. Field
 * order, types and SizeConst values fix every byte offset, so changing one field moves all the
 * fields after it.
 */
using System.Runtime.InteropServices;

namespace Zenriria.Lib.ValueObjects.Structs
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TextoMenu
    {
        /// <summary>
        /// ByValTStr with SizeConst 41 reserves 41 one-byte ANSI characters inline, which holds up
        /// to 40 characters plus the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string szTextoMenu;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ValorMenu
    {
        /// <summary>
        /// A 256-byte inline buffer, which holds up to 255 characters plus the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szValorMenu;
    }

    /// <summary>
    /// One capture asked by PW_iExecTransac (PWRET.MOREDATA): what to ask, how, and its limits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PW_GetData
    {
        public ushort wIdentificador;
        public byte bTipoDeDado;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 84)]
        public string szPrompt;
        public byte bNumOpcoesMenu;
        /// <summary>
        /// ByValArray always marshals exactly 40 entries inline, whatever bNumOpcoesMenu holds: 40
        /// × 41 bytes here and 40 × 256 bytes for the values below.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public TextoMenu[] vszTextoMenu;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public ValorMenu[] vszValorMenu;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string szMascaraDeCaptura;
        public byte bTiposEntradaPermitidos;
        public byte bTamanhoMinimo;
        public byte bTamanhoMaximo;
        /// <summary>
        /// No Pack is given, so the marshaler pads before multi-byte fields to their natural
        /// alignment, and that padding must match the native struct's packing.
        /// </summary>
        public int ulValorMinimo;
        public int ulValorMaximo;
        public byte bOcultarDadosDigitados;
        public byte bValidacaoDado;
        public byte bAceitaNulo;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string szValorInicial;
        public byte bTeclasDeAtalho;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 84)]
        public string szMsgValidacao;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 84)]
        public string szMsgConfirmacao;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 84)]
        public string szMsgDadoMaior;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 84)]
        public string szMsgDadoMenor;
        public byte bCapturarDataVencCartao;
        public uint ulTipoEntradaCartao;
        public byte bItemInicial;
        public byte bNumeroCapturas;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 84)]
        public string szMsgPrevia;
        public byte bTipoEntradaCodigoBarras;
        public byte bOmiteMsgAlerta;
        public byte bStartFromLeft;
        public byte bNotificarCancelamento;
    }

    /// <summary>
    /// One entry of PW_iGetOperationsEx: type, network and value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct PW_OperationsEx
    {
        public byte bOperType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string szAuthSyst;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string szValue;
    }
}
