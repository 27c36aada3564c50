namespace BO.ClienteLib.ValueObjects
{
    // Codes of the automação's IntPos fields used by Conversao.cs. The values come from the
    // compiled twins of its methods in PaymentCodeMapper.cs (ResolveTransactionCode,
    // FormatInstallmentCount, FormatPaymentField, BuildFlagsString, GetCurrencyName).

    /// <summary>
    /// Tipo de transação (campo 011).
    /// </summary>
    public enum TipoTR
    {
        TrGerencialPGWeb = 0,
        TrGerencial_TabelaRedes = 1,
        TR_EMISSOR_CRED_A_VISTA = 10,
        TR_ESTAB_CRED_PARCELADO = 11,
        TR_ADM_CRED_PARCELADO = 12,
        TR_DEBITO_EMISSOR_CREDITO = 13,
        TR_EMISSOR_DEBITO = 20,
        TR_ADM_CRED_PRE_PARCELADO = 21,
        TR_ESTAB_DEBITO_PARCELADO = 22,
        TR_ESTAB_CRED_PRE_PARCELADO = 24,
        TR_EMISSOR_CREDITO = 30,
        TR_ADM_DEBITO_PARCELADO = 40,
        TrPreAut = 41,
        TrVoucher = 60,
        TrAdministrativa = 70,
        TipoTrInvalido = 99,
    }

    /// <summary>
    /// Tipo de financiamento da automação (campo 732).
    /// </summary>
    public enum TipoFinanciamento
    {
        EMISSOR_VISTA = 1,
        ADM_PARCELADO = 2,
        ESTAB_PARCELADO = 3,
        ADM_PRE_PARCELADO = 4,
        ESTABELECIMENTO_PRE_PARCELADO = 5,
    }

    /// <summary>
    /// Tipo de financiamento da biblioteca (PWINFO FINTYPE).
    /// </summary>
    public enum TipoFinanciamento_CLI
    {
        EMISSOR_VISTA = 1,
        ADM_PARCELADO = 2,
        ESTAB_PARCELADO = 4,
        ADM_PRE_PARCELADO = 8,
    }

    /// <summary>
    /// AUTO_* são os códigos do campo moeda da automação; DOLAR e EURO os códigos ISO 4217 da biblioteca.
    /// </summary>
    public enum Moeda
    {
        AUTO_REAL = 0,
        AUTO_DOLAR = 1,
        AUTO_EURO = 2,
        DOLAR = 840,
        EURO = 978,
    }

    /// <summary>
    /// Operação da automação (campo 730).
    /// </summary>
    public enum OperacaoEx
    {
        TransacaoBasica = 1,
        Cancelamento = 2,
        PreAutorizacao = 3,
        Administrativo = 4,
        Confirmacao = 5,
        GerencialRedeAdquirente = 48,
        GerencialPGWeb = 49,
        ConfirmacaoManual = 50,
        EsperarConfirmacao = 51,
        CancelamentoParcial = 52,
    }

    /// <summary>
    /// Tipo de cartão da automação (campo 731).
    /// </summary>
    public enum TipoCartao
    {
        CREDITO = 1,
        DEBITO = 2,
        PREPAGO = 3,
        DEBITO_MAESTRO = 3,
    }

    /// <summary>
    /// Capacidades da automação (bits do campo 706).
    /// </summary>
    public enum Capacidades
    {
        LER_CHIP = 1,
        LER_QR = 2,
        NFC = 8,
        VISOR_MENSAGENS = 16,
        LER_CODIGOS_BARRAS = 32,
    }
}
