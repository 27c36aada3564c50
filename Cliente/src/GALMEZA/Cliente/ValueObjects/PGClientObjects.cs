using System;

namespace GALMEZA.Cliente.ValueObjects
{
    /// <summary>
    /// Operation codes sent in requests. The numbering has gaps, with nothing at 7 or from 14 to
    /// 47, and the administrative operations start at 48.
    /// </summary>
    public enum PGO_GPOP
    {
        GPOP_VENDA = 1,
        GPOP_PREAUT = 2,
        GPOP_CONSULTA_CARTAO = 3,
        GPOP_CONSULTA_CHEQUE = 4,
        GPOP_GARANTIA_CHEQUE = 5,
        GPOP_SAQUE = 6,
        GPOP_DOACAO_DINHEIRO = 8,
        GPOP_DOACAO_CARTAO = 9,
        GPOP_PAGCONTA_DINHEIRO = 10,
        GPOP_PAGCONTA_CARTAO = 11,
        GPOP_RECARGA_DINHEIRO = 12,
        GPOP_RECARGA_CARTAO = 13,
        GPOP_FECHAMENTO = 48,
        GPOP_ADMOUTRA = 49,
        GPOP_CANCELAMENTO = 50,
    }

    /// <summary>
    /// Financing types. PGO_FIN_next is one past the last real value and can serve as a range
    /// bound.
    /// </summary>
    public enum PGO_FIN
    {
        PGO_FIN_UNKNOWN = 0,
        PGO_FIN_CASH = 1,
        PGO_FIN_INST_ISSUER = 2,
        PGO_FIN_INST_RETAILER = 3,
        PGO_FIN_PREDATED = 4,
        PGO_FIN_PREDATED_FORCED = 5,
        PGO_FIN_next = 6,
    }

    /// <summary>
    /// Confirmation status values reported for a transaction. PGO_CNF_next is one past the last
    /// real value.
    /// </summary>
    public enum PGO_CNF
    {
        PGO_CNF_UNKNOWN = 0          , //  Internal error
	    PGO_CNF_SUCCESS  = 1         , //  Confirmation succeeded
	    PGO_CNF_PRINTER_ERROR = 2    , //  Printer error, transaction canceled
	    PGO_CNF_SERVER_COMM_FAILURE = 3, //  There was a communication failure with the server
	    PGO_CNF_OTHER_ERROR = 4      , //  There is no additional information about error
	    PGO_CNF_CURRENCY_NOT_SUPPORTED = 5,//  Currency informed is not supported
	
	    //  The user decided to cancel the transaction, because there were errors
	    // while printing the receipt. This should never happen when using
	    // the Dialog, but could happen when using the Server
	    PGO_CNF_BYUSER_PRNERR_SUCCESS  = 6, //  Transaction was successful at the issuer, user decided to confirm

	    PGO_CNF_BYUSER_PRNERR_FAILURE  = 7, //  Transaction successful at the issuer, user decided to cancel
	
	    //  The user decided to cancel the transaction without having printed the receipt
	    // This can only happen when using the Server.
	    PGO_CNF_BYUSER_NOCNF_SUCCESS   = 8, //  Confirm, although issuer approbation failed
	    PGO_CNF_BYUSER_NOCNF_FAILURE  = 9, //  Cancel, although issuer approbation succeeded
	    PGO_CNF_PENDING               = 10, //  Transaction pending on client

	    PGO_CNF_NOTPERFORMED          = 11, //  Transaction NOT performed

	    PGO_CNF_next = 12,
    }

    /// <summary>
    /// Type markers for field values. Every value here is negative, so a marker can never collide
    /// with a field identifier from CAMPOS, where the lowest id is 0.
    /// </summary>
    public enum PGO_GPType
    {
        GPBA_INT    = -4,
        GPBA_SZ     = -3,
        GPBA_PINT32 = -2,
        GPBA_PINT16 = -1,
    }

    /// <summary>
    /// Confirmation request states: 1 means the transaction is confirmed, 2 means it is left
    /// pending.
    /// </summary>
    public enum PGO_CNFREQ
    {
        PGO_CNFREQ_OK = 1,
        PGO_CNFREQ_PENDENTE = 2,
    }

    /// <summary>
    /// Receipt copy selectors. The values are 1 and 2, so they can be combined into 3 for both
    /// copies.
    /// </summary>
    public enum PGO_RECCPY : long
    {
        PGO_RECCPY_CHOLDER = 1,
        PGO_RECCPY_MERCHANT = 2,
    }

    /// <summary>
    /// Automation capability bits, each a distinct power of two, to be OR-ed together. For example,
    /// DISCOUNT | PRINTING | DUE gives 2 + 4 + 32 = 38, which GPID_CAPAC_AUTOMACAO carries in hex
    /// as "26". A new capability needs the next free bit, which is 512.
    /// </summary>
    public enum PGO_AUTCAP : long
    {
        PGO_AUTCAP_CASHBACK = 1,
        PGO_AUTCAP_DISCOUNT = 2,
        PGO_AUTCAP_PRINTING = 4,
        PGO_AUTCAP_DIFRCPT = 8,
        PGO_AUTCAP_SMALLRCPT = 16,
        PGO_AUTCAP_DUE = 32,
        PGO_AUTCAP_READJUST = 64,
        PGO_AUTCAP_EXTNSU = 128,
        PGO_AUTCAP_EXTIDX = 256,
    }


    /// <summary>
    /// Field-file error codes, all negative from -2001 to -2010, with GP_OK as 0. Each Description
    /// holds the display text. The "\n" splits it into two terminal lines, and the leading spaces
    /// center it by hand.
    /// </summary>
    public enum ErroGp
    {
        GP_OK = 0,
        [System.ComponentModel.Description("  FORMATO INVÁLIDO")]
        GP_BADFORMAT = -2010,
        [System.ComponentModel.Description(" ARQUIVO JÁ EXISTE\n   NO DIRETÓRIO")]
        GP_FILEEXISTS = -2009,
        [System.ComponentModel.Description(" FUNÇÃO CHAMADA EM\n MOMENTO INESPERADO")]
        GP_INVCALL = -2008,
        [System.ComponentModel.Description("  ERRO DE ALOCAÇÃO\n     DE MEMÓRIA")]
        GP_MEMERR = -2007,
        [System.ComponentModel.Description(" PARÂMETRO INVÁLIDO\nNA CHAMADA DA FUNÇÃO")]
        GP_INVPAR = -2006,
        [System.ComponentModel.Description("   ERRO DE ACESSO\n      AO DISCO")]
        GP_IOERR = -2005,
        [System.ComponentModel.Description("  ERRO DE CONVERSÃO\n      NUMÉRICA")]
        GP_CNVERR = -2004,
        [System.ComponentModel.Description("  ESTOURO DE CAMPO")]
        GP_BUFOVFL = -2003,
        [System.ComponentModel.Description("  CAMPO INEXISTENTE")]
        GP_NOFIELD = -2002,
        [System.ComponentModel.Description(" ARQUIVO NÃO ACHADO")]
        GP_NOFILE = -2001
    }


    /// <summary>
    /// Client error codes grouped in ranges: 1 to 6 are general, 101 to 108 are input-file errors,
    /// and 201 to 214 are server and device errors. Only the members with a Description have a
    /// display text.
    /// </summary>
    public enum ErrPGClient
    {
        ERR_NONE = 0,
        [System.ComponentModel.Description(" FALHA DESCONHECIDA")]
        ERR_UNKNOWN = 1,
        [System.ComponentModel.Description("COMANDO DESCONHECIDO")]
        ERR_INVALID_COMMAND = 2,
        ERR_LICENSE_EXPIRED = 3,
        [System.ComponentModel.Description("OPERACAO CANCELADA")]
        ERR_ABORTED_BY_USER = 4,
        ERR_PINPAD_BADPACKET = 5,
        ERR_BUFFER_OVERFLOW = 6,
        [System.ComponentModel.Description(" MOEDA DESCONHECIDA")]
        ERR_INPUTFILE_CURRENCY = 101,
        [System.ComponentModel.Description("   ERRO NO CAMPO:\n    NOME DA REDE")]
        ERR_INPUTFILE_NETWORK = 102,
        [System.ComponentModel.Description("   ERRO NO CAMPO:\n        VALOR")]
        ERR_INPUTFILE_AMOUNT = 103,
        /// <summary>
        /// This text breaks lines with "\r" where the other messages use "\n".
        /// </summary>
        [System.ComponentModel.Description("     ARQUIVO DE\rCONFIRMACAO INVALIDO\r(FINALIZACAO)!")]
        ERR_INPUTFILE_FISCALNO = 104,
        ERR_INPUTFILE_NSU = 105,
        ERR_UNEXPECTED_COMMAND = 106,
        [System.ComponentModel.Description("  ERRO NOS CAMPOS:\n  DATA/HORA ORIGINAL")]
        ERR_INPUTFILE_DATETIME = 107,
        [System.ComponentModel.Description("VERSAO DE AUTOMACAO\n   NAO AUTORIZADA")]
        ERR_INPUTFILE_ACVER = 108,
        ERR_SERVER_VERSION = 201,
        ERR_SERVER_COMM_APP = 202,
        ERR_SERVER_COMM_SYNC = 203,
        ERR_SERVER_TIMEOUT = 204,
        ERR_SERVER_CURRENCY = 205,
        ERR_SERVER_BUSY = 206,
        ERR_PENDING_TRANSAC = 207,
        [System.ComponentModel.Description(" PDVS NAO LIBERADO\n  PARA PAGAMENTOS")]
        ERR_ACCESS_PDVS = 208,
        ERR_WRONG_SOLUTION = 209,
        ERR_NOT_LOCAL_MODE = 210,
        ERR_CLI_WRONG_PORT = 211,
        ERR_DOWNLOAD_PACKAGE = 212,
		[System.ComponentModel.Description("ERRO DE COMUNICACAO\n     COM PINPAD")]
		ERR_PINPAD_COMM = 213,
        ERR_BARREADER_COMM = 214,//Erro de comunicação com Leitor de Código de Barras

        /// <summary>
        /// Evaluates to 1000. It is kept apart from the ranges above for system and COM errors.
        /// </summary>
        ERR_WINDOWS = 1000 + 0x000	// System and COM errors	
    }

    //Parametros do arquivo de confirmação - CNF
    public static class ConfirmEnum
    {
       /// <summary>
       /// Key names for the confirmation file. Each Description is the literal key written to the
       /// file and does not always match the member name: StatusCnf is written as "StatusConfirm".
       /// The numbers leave gaps of five between keys.
       /// </summary>
       public enum ParametroConfirm
        {
            [System.ComponentModel.Description("CodControle")]
            CodControle = 1,
            [System.ComponentModel.Description("Rede")]
            Rede = 10,
            [System.ComponentModel.Description("Operacao")]
            Operacao = 15,
            [System.ComponentModel.Description("StatusConfirm")]
            StatusCnf = 20,
            [System.ComponentModel.Description("ReqNum")]
            ReqNum = 25,
            [System.ComponentModel.Description("LocRef")]
            LocRef = 30,
            [System.ComponentModel.Description("ExtRef")]
            ExtRef = 35,
            [System.ComponentModel.Description("IDEstab")]
            IDEstab = 40
        }
    }

    /// <summary>
    /// Field identifiers used in request and confirmation files. GPID_HEADER at 0 and GPID_TRAILER
    /// at 999 bound a file, although some repeatable fields use ids above 999.
    /// </summary>
    public enum CAMPOS
    {
        GPID_HEADER = 0,		// Header
        GPID_IDENT = 1,		// Código da Identificação
        GPID_DOCFISCAL = 2,		// Número do documento fiscal
        /// <summary>
        /// The amount is an integer in cents with no separator, so 12.34 is written as "1234".
        /// </summary>
        GPID_VALTOTAL = 3,		// VALOR TOTAL, em centavos, sem as vírgulas ou pontos decimais regionais
        GPID_MOEDA = 4,		// Moeda Atual ISO 4217
        GPID_CMC7 = 5,		// Codigo de barras do Cheque (enviado na consulta) - Em desuso
        GPID_TIPOPESSOA = 6,		// F = CPF , J = CNPJ
        GPID_DOCPESSOA = 7,		// CPF ou CNPJ informado ou lido do Portador
        GPID_DATACHQ = 8,		// Data do Cheque (consulta)
        GPID_STATUS = 9,		// Não resposivel
        GPID_NOMEREDE = 10,		// (OBRIGATORIO) NOME da Rede Adquirente (planilha 1.9 - coluna F)
        GPID_TIPOTR = 11,		// TIPO de TRANSACAO (tabela tp_tr)
        GPID_NSUTR = 12,		// NSU do PGClient  (campo pular caso não queira, o pgclient preenche)
        GPID_CODAUTTR = 13,		// Codigo de Autorizacao do PGClient 
        GPID_LOTETR = 14,		// Numéro de Lote da Transação
        GPID_TIMEHOST = 15,		// Hora da Rede
        GPID_TIMELOCAL = 16,		// Hora Local
        GPID_TIPOPARC = 17,		// Tipo de Parcelamento (tabela tp_parc)
        GPID_QUANTPARC = 18,		// Quantidade de Parcelas
        GPID_DATATR = 22,		// Caso seja necessária a informação dos dados originais em alguma transação, esse campo contém a Data Original da mesma
        GPID_HORATR = 23,		// Caso seja necessária a informação dos dados originais em alguma transação, esse campo contém a Hora Original da mesma.
        GPID_DATAPRE = 24,		// Caso seja necessária a informação dos dados originais em alguma transação, esse campo contém a Data Pré-Datada.
        GPID_NSUCANC = 25,		// Caso seja necessária a informação dos dados originais em alguma transação, esse campo contém o NSU de Cancelamento
        GPID_TIMECANC = 26,		// Caso seja necessária a informação dos dados originais em alguma transação, esse campo contém a data e hora do Cancelamento
        GPID_FINALIZACAO = 27,		// Campo que mostra como foi a finalização da transação, podendo ser: Transação finalizada, com ou sem impressão, Transação confirmada, mas cancelada pelo usuário por falha de impressão, Transação confirmada, mas cancelada pelo usuário, Transação cancelada com impressão
        GPID_QUANTLIN = 28,		// Campo que informa a quantidade de linhas a serem utilizadas na impressão do Cupom de RECLIENTE CUPOM REDUZIDO
        GPID_TEXTOOPER = 30,		// Mensagem que será exibida no PDV
        GPID_TEXTOCLI = 31,		// Mensagem que será exibida no Pinpad
        GPID_AUTENTIC = 32,		// Autenticação do tipo AUTPOS CVV da trans. de consulta de Cheque
        GPID_BANCO = 33,		// Campo Banco, se informado, será inserido no cupom
        GPID_AGENCIA = 34,		// Campo Agência, se informado, será inserido no cupom
        GPID_AGENCIADC = 35,		// Campo “Dígito da Agencia”, se informado, será inserido no cupom
        GPID_CONTA = 36,		// Campo Conta, se informado, será inserido no cupom
        GPID_CONTADC = 37,		// Campo “Dígito da Conta”, se informado, será inserido no cupom
        GPID_NUMCHQ = 38,		// Campo Número do Cheque, se informado, será inserido no cupom
        GPID_NUMCHQDC = 39,		// Campo “Dígito do Cheque”, se informado, será inserido no cupom
        GPID_NOMEADMIN = 40,		// Nome da Adquirente da Transação
        GPID_NOMEREDE_PROP = 41,		// Campo OPCIONAL: NOME da Rede Proponente do Plano da Transação (planilha 1.9 - coluna Q)
        GPID_ID_AUTOMACAO = 701,		// ID responsável por gerar requisições para o GPAUT fornecida pelo fabricante da automação comercial.
        GPID_OFFSET_PORTA = 702,		// Porta de comunicação com o GPAUT
        GPID_INDICEESTAB = 702,		// Índice do estabelecimento (ArquivoIntPos.2.cs: GPID_OPTION_EST_CAP_AUT 702)
        GPID_CHALLENGE_RESPONSE = 703,		// Cadeia de caracteres para autenticação da requisição.
        GPID_PATH_AUTOMACAO = 704,		// Caminho física no disco rígido onde o GPAUT Cliente Local irá gravar o arquivo de Requisição
        GPID_ASSIN_AUTOMACAO = 705,		// Nome do software de automação comercial instalado na máquina.
        /// <summary>
        /// This is the hex text of the PGO_AUTCAP bits combined together.
        /// </summary>
        GPID_CAPAC_AUTOMACAO = 706,		// Lista em Hexa Decimal das capacidades da automação, conjunto de bit - GPAUT_AUTCAP_#
        GPID_VALOR_ORIGINAL = 707,		// Valor em Centavos sem o parcelamento
        GPID_VALOR_TROCO = 708,		// Caso o valor fornecido seja devido o GPAUT pergunta a quantia que será ressarcida ao cliente na forma de saque.
        GPID_VALOR_DESCONTO = 709,		// Caso a automação comercial tenha capacidade de inserir descontos, nesse campo será informado quanto dos descontos na transação.
        GPID_CUPOMREDU_QUANTLIN = 710,		// Caso exista um cupom reduzido será informado a quantidade de linha para uso do campo GPAUT_CUPOMREDU_LINHA_%M
        GPID_RECCLIENTE_QUANTLIN = 712,		// Caso exista um recibo cliente será informado a quantidade de linha para uso do campo GPAUT_RECCLIENTE_LINHA_%M.
        GPID_RECESTAB_QUANTLIN = 714,		// Caso Caso exista um recibo estabelecimento será informado a quantidade de linha para uso do campo GPAUT_RECCLIENTE_LINHA_%M
        GPID_EMPRESA_AUTOMACAO = 716,		// Empresa fornecedora da Automação comercial
        GPID_DATAHORAFISCAL = 717,		// Campo servirá para adicionar a data e hora fiscal no cupom (não solicitar a data e hora novamente na aplicação do PDV)
        GPID_TERMINAL_ID = 718,		// Campo OPCIONAL: ID que identifica o PDV que enviou a transação, preenchido em cliente Dialog que identifica o PDV.
        GPID_ESTAB_ID = 719,		// Campo OPCIONAL: ID que identifica o Estabelecimento que está com o pinpad conectado ao PDV, preenchido por cliente que identifica o estabelecimento.
        GPID_CRHEAD_HASH_DATA = 720,		//	Dados fornecidos pelo Merchanthost, identifica qual foi a transação de resposta da cotação 
        GPID_CRHEAD_HASH = 721,		// Chave que comprova que o Merchanthost foi que autorizou as transação de cotação.
        GPID_DADOS_ADIC1 = 722,		//	Campo utilizado pelo GPRWD_COMPRA_PROD
        GPID_DADOS_ADIC2 = 723,		//	Campo utilizado pelo GPRWD_COMPRA_PROD
        GPID_DADOS_ADIC3 = 724,		//	Campo utilizado pelo GPRWD_COMPRA_PROD
        GPID_DADOS_ADIC4 = 725,		//	Campo utilizado pelo GPRWD_COMPRA_PROD
        GPID_IDIOMA = 726,		//	Informa o idioma a ser usado nas aplicações do GALMEZA: 'B' para Brasil , 'U' para Inglês e 'E' para Espanhol.
        GPID_VALOR_SERVICO = 727,		//	Informa o Valor da Taxa de Serviço que será cobrado pela Transação
        GPID_TAXA_EMBARQUE = 728,		//	Informa o Valor da Taxa de Embarque que será cobrado pela Transação
        /// <summary>
        /// The status values that decide whether a transaction can still be reversed come from
        /// GPID_TIPOTR, as this field's own comment states: 28 or 32 means it can be reversed,
        /// while 1, 30 or 31 means it cannot.
        /// </summary>
        GPID_STATUS_CONFIRMACAO = 729,		// Campo disponível na consulta de transações de débito (GPID_TRANSAC_STATUS) da API do Gerenciador de Transações, quando Tipo de Transação (GPID_TIPOTR) da consulta for 28 ou 32 significa que a transação pode ser estornada, se o mesmo campo for 1 (UNKNOW), 30 (APROVADA) e 31 (REJEITADA), a transação não pode mais ser estornada.
        GPID_OPERACAO = 730,		// Campo disponível na consulta de transações de débito (GPID_TRANSAC_STATUS) da API do Gerenciador de Transações, campo com valor 0 informa compra, compra com desconto e outros tipos menos cancelamento, campo com valor 1 informa cancelamento de transação.
        GPID_TIPO_CARTAO = 731,		// Campo disponível na consulta de transações de débito (GPID_TRANSAC_STATUS) da API do Gerenciador de Transações, campo de uso interno, não usar em aplicação de cliente, esse campo traz a informação do nome do cartão, só isso.
        GPID_FINANCIAMENTO = 732,		// Campo disponível na consulta de transações de débito (GPID_TRANSAC_STATUS) da API do Gerenciador de Transações, campo de uso interno, não usar em aplicação de cliente, esse campo traz se a transação foi financiada através do parcelamento ou não, campo em branco indica que não.
        GPID_VERSAO_IF = 733,		// Campo com a versão da API do Gerenciador de Transações.
        GPID_GRUPO_TRAN = 734,		// Campo que informa o grupo de transação que é um agrupamento de transações iguais. Todas as transações podem ser canceladas ou rolback, para transações que foram confirmadas com sucesso individualmente, esse campo corresponde ao número desse um grupo de transação.
        /// <summary>
        /// At most 20 characters. Truncate can enforce this limit before the field is written.
        /// </summary>
        GPID_NOME_AUTOMACAO = 735,		// Campo com o nome da aplicação cliente que está usando a produto GALMEZA, esse campo servirá para ajudar a debugar e encontrar erros, 20 caracteres de tamanho máximo.
        GPID_VERSAO_AUTOMACAO = 736,		// Versão da aplicação cliente que está usando o produto GALMEZA, esse campo servirá para ajudar a debugar e encontrar erros, 20 caracteres de tamanho máximo.
        GPID_VIAS_COMPROV = 737,		// Número de vias de comprovantes para o cliente e para o estabelecimento que foram impressas.
        GPID_REG_CERTIFICACAO = 738,		// Campo REG da rede, é o campo que se refere ao certificado da aplicação 
        GPID_IDREDE = 739,		// Campo que identifica a rede em um número, a rede deve ser consultada na tabela de rede e os números que correspondem a elas. O usuário fornece o ID da rede e o GALMEZA retorna o nome da rede. OBS.: não utilizar junto com o campo GPID_NOMEREDE.
        GPID_CARTAO_PORTADOR = 740,		// Campo que informa o número do cartão do cliente em uma operação de venda ou débito.
        GPID_NOME_PORTADOR = 741,		// Campo que informa o nome do cartão do cliente em uma operação de venda ou débito.
        GPID_NOME_PRODUTO = 742,		// Campo que informa o nome do produto comprado nas operações de venda ou débito.
        GPID_VALOR_DEVIDO = 743,		// Campo que informa o valor originalmente devido na opação, nas operações de venda ou débito.
        GPID_VALOR_REAJUSTADO = 744,		// Campo que informa o valor reajustado na operação
        GPID_CPFCNPJENTIDADEPAGADORA = 745,	// CPF/CNPJ da entidade pagadora (número em nenhum arquivo: o livre após 744)
        GPID_NOMEENTIDADEPAGADORA = 746,	// Nome da entidade pagadora (número em nenhum arquivo: o livre após 745)
        GPID_CARDEXPDATE = 747,	//Campo que informa a data de validade do cartão: dddd/mm
        GPID_CARDNAMEEX = 748,	// Campo que informa o nome do cartão
        GPID_PAYMNTTYPE = 749,	// Campo que informa o tipo de pagamento da TR MPI: CREDIT, DEBIT, WALLET, HIBRID***, SPLITPAYMENT
        GPID_WALLETTYPE = 750,	// Campo que informa o tipo de carteira da TR MPI: PAY_PAL, SAMSUNG_PAY, PICPAY, MENS_PICPAY, PIX.
        GPID_SPLITPAYMENTQTD = 751,	// Campo que informa a quantidade de parcelas da TR de carteiras divididas.
        /// <summary>
        /// Repeatable fields whose names end in _M are base identifiers. The actual field adds an
        /// index suffix, which is the installment number for these installment fields.
        /// </summary>
        GPID_DATAPARC_M = 1019,		//	Data da primeira Parcela do Parcelamento - se informada, sobrepõe o calculo do Banco, para o parcelamento (formato: DDMMAAAA)
        /// <summary>
        /// When the field has a fixed size, leading zeros are required.
        /// </summary>
        GPID_VALPARC_M = 1020,	//Campo também chamado de Valor Parcela %2u , com %2u significando o número da parcela que você esta referenciando. Ex.: GPID_VALPARC_01 , é o valor da primeira parcela de um parcelamento. Valor da parcela informado na resposta do parcelamento, em cada Moeda.Zeros a esquerda são obrigatorios com campos de Tamanho Fixo.Este campo será usado somente, caso a Adquirente permita a edição do Valor da Parcela, na Autorização da Venda. As parcelas informadas posteriormente não serão alteradas (se existirem, será gerado um erro).
        GPID_NSUPARC_M = 1021,		//	Campo também chamado de NSU da %2u Parcela , com %2u significando o número da parcela que você esta referenciando, com comprimento máximo de 12 caracteres, visto que este é o tamanho máximo de uma rede. Ex.: GPID_NSUPARC_01, é o NSU da primeira parcela em um parcelamento.
        GPID_LINCOMPROV_M = 1029,		//	%2u significando a linha de cupom que esta sendo adicionado
        /// <summary>
        /// The line number here runs from 1 to 999. The base ids 1711, 1713 and 1715 pair with the
        /// line counts at 710, 712 and 714.
        /// </summary>
        GPID_CUPOMREDU_LINHA_M = 1711,		//	Linhas que irão fazer parte do comprovante do cliente no caso do cupom reduzido.%2u significando o número da linha de 1 a 999
        GPID_RECCLIENTE_LINHA_M = 1713,		//	Linhas que irão fazer parte do comprovante do cliente no caso do recibo cliente.%2u significando o número da linha de 1 a 999
        GPID_RECESTAB_LINHA_M = 1715,		//	Linhas que irão fazer parte do comprovante do cliente no caso do recibo estabelecimento.%2u significando o número da linha de 1 a 999
        /// <summary>
        /// Pairs with the count in field 751. When this value is null, each share is 0000.
        /// </summary>
        GPID_SPLITPAYMENTVALUE = 1752,	// Campo que informa o valor de cada transação da TR de carteira dividida, quando nula o valor é de 0000 das X parcelas do campo 751.
        /// <summary>
        /// The trailer id 999 sits below several repeatable field ids, so it does not mark the
        /// numeric maximum of this enum.
        /// </summary>
        GPID_TRAILER = 999
    }

}
