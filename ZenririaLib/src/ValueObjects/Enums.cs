/*
 * Numeric codes exchanged with the native payment library: information keys for parameters and
 * results, operation and list types, confirmation flags, customer-data kinds and limits, return
 * codes, and a masking kind. Each enum's underlying type matches the parameter or return type of
 * the native function it feeds, so a plain cast passes a member straight through. The numbers are
 * what the library sees, so renumbering a member changes the code the library gets.
 */
namespace Zenriria.Lib.ValueObjects.Enums
{
    /// <summary>
    /// Information codes of the payment library (PW_iAddParam / PW_iGetResult). The numbers are the
    /// ones the library and its stand-in (stubs/pgweblib) share; 82–85 are the receipts, 193 the card
    /// number, 28 and 56 the CPF/CNPJ fields (MaskingHelper).
    /// </summary>
    public enum PWINFO : ushort
    {
        /// <summary>
        /// The run 1 to 114 has no gaps; a new key needs a number the library itself uses.
        /// </summary>
        ACTIVATECPFCNPJ = 1,
        ACTIVATEENV = 2,
        AUTCAP = 3,
        AUTDEV = 4,
        AUTDEVELOPERNUMBER = 5,
        AUTEXTREF = 6,
        AUTHMNGTUSER = 7,
        AUTHSITESESSIONID = 8,
        AUTHSYST = 9,
        AUTLOCREF = 10,
        AUTNAME = 11,
        AUTOMATIONVER = 12,
        AUTVER = 13,
        BOARDINGTAX = 14,
        CAPTUREINNOCP = 15,
        CARDTYPE = 16,
        CLITEMODCODCLI = 17,
        CNCPPMSG = 18,
        CNFREQ = 19,
        CURRENCY = 20,
        CURREXP = 21,
        ChaveExternaServidor = 22,
        DCDAPLICATIONCODE = 23,
        ENV = 24,
        EXTENDEDRETDATA = 25,
        FINTYPE = 26,
        FISCALREF = 27,
        MERCHCNPJCPF = 28,
        INSTALLMENTS = 29,
        MENSAGEMSOCIALNETWORK = 30,
        MERCHADDDATA1 = 31,
        MERCHADDDATA2 = 32,
        MERCHADDDATA3 = 33,
        PAYMNTTYPE = 34,
        PNDAUTEXTREF = 35,
        PNDAUTHSYST = 36,
        PNDAUTLOCREF = 37,
        PNDREQNUM = 38,
        PNDVIRTMERCH = 39,
        PWCNF_PWDVR_PATH = 40,
        PWINFO_APPVERSION = 41,
        PWINFO_AUTHSOURCE = 42,
        PWINFO_CUSTOMER_ID = 43,
        PWINFO_FUNCRESULT = 44,
        PWINFO_TEF_ONDEMAND_SESSIONID = 45,
        PWINFO_USA_CTLS_COM_PINPAD = 46,
        REQNUM = 47,
        RESULTMSG = 48,
        SESSIONID = 49,
        TERMINALID = 50,
        TIPAMOUNT = 51,
        TOKEN = 52,
        TOTAMNT = 53,
        TRNORIGAMNT = 54,
        TRNORIGDATE = 55,
        PWINFO_CPF_CUPOM = 56,
        TRNORIGLOCREF = 57,
        TRNORIGNSU = 58,
        UNIQUEID = 59,
        VIRTMERCH = 60,
        AUTDATE = 61,
        AUTDOC = 62,
        AUTHCODE = 63,
        /// <summary>
        /// Given back in the answer file as 012-000 and appended to the control code built from
        /// HOSTDATETIME.
        /// </summary>
        AUTHSYSLOC = 64,
        AUTHTYPE = 65,
        AUTOMACAO_COMERCIAL_CAPACIDADES = 66,
        AUTOMACAO_COMERCIAL_DESENVOLVEDORA = 67,
        AUTOMACAO_COMERCIAL_NOME = 68,
        AUTOMACAO_COMERCIAL_VERSAO = 69,
        AUTTIME = 70,
        CARDLABEL = 71,
        CLIENTNAME = 72,
        CONFIRMATION_STATUS = 73,
        CPFCNPJENTIDADEPAGADORA = 74,
        DATADUEDATE = 75,
        DESCONTO = 76,
        DSPCODE = 77,
        FORMAPAGTO = 78,
        /// <summary>
        /// The value starts with YYYYMMDDhhmm; the control code reorders it to DDMMYYYY plus hhmm,
        /// so a host value of 203008151230… yields 150820301230 followed by AUTHSYSLOC.
        /// </summary>
        HOSTDATETIME = 79,
        HOSTREF = 80,
        INSTALLMENT = 81,
        /// <summary>
        /// Receipt text whose lines are split on '\r'; the answer file gets the count of those
        /// lines as 028-000 and the first line, quoted, as 1029-001.
        /// </summary>
        PW_iSTAT_TIP_DESCRITIVO = 82,
        PW_iSTAT_COMP_REDUZIDO_LOJ = 83,
        PW_iSTAT_COMP_REDUZIDO_CLI = 84,
        PW_OPERACAO = 85,
        LOGICALNUMBER = 86,
        MERCHANTCODE = 87,
        NOMEENTIDADEPAGADORA = 88,
        NSUHOST = 89,
        NSUSITEF = 90,
        PDLOCALREF = 91,
        /// <summary>
        /// Sent as DDMMYY; a request date of 15082030 goes to the library as 150830.
        /// </summary>
        PREDATE = 92,
        PRODUCTLABEL = 93,
        PRODUCTNAME = 94,
        PWINFO_CONFPEND = 95,
        PWINFO_IDIOMAEMV = 96,
        PWTRNEXTREF = 97,
        SALDO_DEVEDOR = 98,
        SELFATTSTRUCT = 99,
        SESSAO_ID = 100,
        SPLIT_PAY_AMOUNT = 101,
        STANDARD_PRODUCT_LABEL = 102,
        TAXAEMBARQUE = 103,
        TAXASERVICO = 104,
        TRNAMOUNT = 105,
        TRNORIGAUTH = 106,
        TROCO = 107,
        USEROPERATION0001 = 108,
        USEROPERATION0002 = 109,
        USEROPERATION0003 = 110,
        USEROPERATION0004 = 111,
        USER_PORTADOR = 112,
        USRESTABID = 113,
        VALOR_REAJUSTADO = 114,
        /// <summary>
        /// The only key outside the 1 to 114 run; enums accept duplicate values, so another member
        /// set to 193 would silently alias it.
        /// </summary>
        CARDHOLDERNUMBER = 193,
    }

    /// <summary>
    /// Operations started by PW_iNewTransac.
    /// </summary>
    public enum PWOPER : byte
    {
        /// <summary>
        /// Byte values because PW_iNewTransac takes a byte.
        /// </summary>
        INSTALL = 1,
        CAPTUREPARAMS = 2,
        ObterConfiguracoesPOS = 3,
        ConsultarRentabilidade = 4,
        ADMIN = 5,
        SALE = 6,
        SALEVOID = 7,
        REVERSE = 8,
        VOID_PREAUTHORIZATION = 9,
        CONFIRMNO = 10,
        PRINT_LAST_SALE = 11,
        CONFIGURATION = 12,
        SELF_TEST = 13,
        OPEN_CLOSE = 14,
        GETPINPAD = 15,
        PENDING = 16,
        TELECARGA = 17,
        PRINT_LAST = 18,
        CHANGE_CONFIGURATION = 19,
        OTHERS = 20,
        MASTER_CHG = 21,
        AGENCYCODE_CHG = 22,
    }

    /// <summary>
    /// Lists asked of PW_iGetOperationsEx; TRANSFER is the type the AUTHSYS list gives an enabled
    /// network (1: transfer, 2: exception).
    /// </summary>
    public enum PWOPTYPE : byte
    {
        TRANSFER = 1,
        AUTHSYS = 3,
        PWOPERATION = 4,
        PWOPER_SALE = 5,
        PWOPER_ADMIN = 6,
    }

    /// <summary>
    /// PW_iConfirmation flags: the low byte tells confirm (0x21) from undo (0x31).
    /// </summary>
    public enum PWCNF : uint
    {
        /// <summary>
        /// Worked: 0x221 &amp; 0xFF is 0x21, so MANUALCONF confirms, and 0x73231 &amp; 0xFF is
        /// 0x31, so MANUALREV undoes.
        /// </summary>
        AUTOCONF = 0x121,
        MANUALCONF = 0x221,
        AUTOREV = 0x73131,
        MANUALREV = 0x73231,
    }

    /// <summary>
    /// Data asked of the customer by PW_iPPGetUserData.
    /// </summary>
    public enum PWDAT : short
    {
        /// <summary>
        /// Short so a member casts straight to the short iTipoDado argument.
        /// </summary>
        CPFNUM = 1,
        CNPJNUM = 2,
        CPFCNPJNUM = 3,
    }

    /// <summary>
    /// PW_iPPGetUserData limits: least and most digits, buffer size.
    /// </summary>
    public enum PWGUD : short
    {
        DSP_MSG = 11,
        ENTRY_MSG = 14,
        MAX_BUFF = 15,
    }

    /// <summary>
    /// Return codes of the payment library.
    /// </summary>
    public enum PWRET : short
    {
        /// <summary>
        /// Every failure is negative; only OK is zero.
        /// </summary>
        OK = 0,
        INVCALL = -2410,
        PPNOTFOUND = -2420,
        TRNNOTFOUND = -2430,
        NODATA = -2444,
        CANCEL = -2491,
        /// <summary>
        /// Means more input is wanted, such as captures or another PIN pad turn, not that the call
        /// failed.
        /// </summary>
        MOREDATA = -2498,
        /// <summary>
        /// Returned for a new sale while an earlier one is still unconfirmed, as after a CNF
        /// refused for a wrong control code.
        /// </summary>
        PENDTRN = -2599,
    }

    public enum ERROR_CODE : short
    {
        NO_ERROR = 0,
    }

    public static class ZenririaEnums
    {
        /// <summary>
        /// No explicit values, so None is 0 and RemoveFromMessage is 4; inserting a member shifts
        /// every later value.
        /// </summary>
        public enum MaskType
        {
            None,
            Pan,
            CpfCnpj,
            Receipt,
            RemoveFromMessage
        }
    }
}
