/*
 * Translates values between a commercial automation's file interface and the client library:
 * transaction type codes, currency codes, acquirer network indices and names, card and financing
 * types, terminal capabilities and result codes. Conversao is a set of static switch tables that
 * keep no state, so each call stands alone and needs no set-up. ErroArquivoTranduz turns negative
 * error codes into display text from enum descriptions. GravaDados writes confirmation parameters
 * through a parameter DAO that the caller supplies, and GeraCodControleGrava both builds the
 * control code and stores it. LogQuadaNexClient sends trace and error text to the common log
 * helper, and it masks or drops transaction text that the masking helper flags.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Cliente.ValueObjects;
using BO.ClienteLib.ValueObjects;
using Common;

namespace GALMEZA.Cliente.Arquivos
{
    /// <summary>
    /// Static lookup methods with no shared state. Only ConverteIndiceRedeAdq and ConverteRetorno
    /// do anything besides return a value: both write their input to the trace log first.
    /// </summary>
    class Conversao
    {
        /// <summary>
        /// Método que converte o Tipo TR automação no retorno da Transação financeira
        /// </summary>
        /// <param name="operacao"></param>
        /// <param name="tipoFinanciamento"></param>
        /// <param name="tipoCartao"></param>
        /// <returns></returns>
        public static int ConverteTipoTr(int operacao, int tipoFinanciamento, int tipoCartao)
        {
            // The start value of 0 is what comes back for any operation the outer switch does not
            // list, and for a cancellation with a non-credit card. Neither case gets
            // TipoTrInvalido.
            int tipotr = 0;

            // The operation picks the branch first; only the three sale-type operations look at
            // card and financing type. Example: TransacaoBasica with a CREDITO card and
            // ADM_PARCELADO financing ends at TR_ADM_CRED_PARCELADO.
            switch (operacao)
            {
                case (int)OperacaoEx.ConfirmacaoManual:
                case (int)OperacaoEx.EsperarConfirmacao:
                case (int)OperacaoEx.TransacaoBasica:
                    // Credit sales accept three financing types; any other financing value gives
                    // TipoTrInvalido, not 0.
                    if (tipoCartao == (int)TipoCartao.CREDITO)
                    {
                        switch (tipoFinanciamento)
                        {
                            case (int)TipoFinanciamento.EMISSOR_VISTA:
                                tipotr = (int)TipoTR.TR_EMISSOR_CRED_A_VISTA;
                                break;
                            case (int)TipoFinanciamento.ADM_PARCELADO:
                                tipotr = (int)TipoTR.TR_ADM_CRED_PARCELADO;
                                break;
                            case (int)TipoFinanciamento.ESTAB_PARCELADO:
                                tipotr = (int)TipoTR.TR_ESTAB_CRED_PARCELADO;
                                break;
                            default:
                                tipotr = (int)TipoTR.TipoTrInvalido;
                                break;
                        }
                    }
                    else if (tipoCartao == (int)TipoCartao.DEBITO)
                    {

                        // The debit table accepts five financing types, including both
                        // pre-parcelado kinds that the credit table lacks. Other values give
                        // TipoTrInvalido.
                        switch (tipoFinanciamento)
                        {
                            case (int)TipoFinanciamento.EMISSOR_VISTA:
                                tipotr = (int)TipoTR.TR_EMISSOR_DEBITO;
                                break;
                            case (int)TipoFinanciamento.ESTAB_PARCELADO:
                                tipotr = (int)TipoTR.TR_ESTAB_DEBITO_PARCELADO;
                                break;
                            case (int)TipoFinanciamento.ADM_PARCELADO:
                                tipotr = (int)TipoTR.TR_ADM_DEBITO_PARCELADO;
                                break;
                            case (int)TipoFinanciamento.ADM_PRE_PARCELADO:
                                tipotr = (int)TipoTR.TR_ADM_CRED_PRE_PARCELADO;
                                break;
                            case (int)TipoFinanciamento.ESTABELECIMENTO_PRE_PARCELADO:
                                tipotr = (int)TipoTR.TR_ESTAB_CRED_PRE_PARCELADO;
                                break;
                            default:
                                tipotr = (int)TipoTR.TipoTrInvalido;
                                break;
                        }
                    }
                    else if (tipoCartao == (int)TipoCartao.PREPAGO)
                    {
                        tipotr = (int)TipoTR.TrVoucher;
                    }
                    else tipotr = (int)TipoTR.TR_EMISSOR_CREDITO;
                    break;
                case (int)OperacaoEx.Cancelamento:
                case (int)OperacaoEx.CancelamentoParcial:
                    // Both cancellation kinds use one TR code. Only credit cards get it, so debit
                    // or other card types leave tipotr at 0.
                    if (tipoCartao == (int)TipoCartao.CREDITO)
                    {
                        tipotr = (int)TipoTR.TR_DEBITO_EMISSOR_CREDITO;
                    }
                    break;
                case (int)OperacaoEx.PreAutorizacao:
                    tipotr = (int)TipoTR.TrPreAut;
                    break;
                case (int)OperacaoEx.Administrativo:
                    tipotr = (int)TipoTR.TrAdministrativa;
                    break;
                case (int)OperacaoEx.Confirmacao:
                    // Confirmation returns the literal 71 instead of a TipoTR member.
                    tipotr = 71;
                    break;
                case (int)OperacaoEx.GerencialRedeAdquirente:
                    tipotr = (int)TipoTR.TrGerencial_TabelaRedes;
                    break;
                case (int)OperacaoEx.GerencialPGWeb:
                    tipotr = (int)TipoTR.TrGerencialPGWeb;
                    break;
                default:
                    // Unlisted operations keep the start value 0.
                    break;
            }
            return tipotr;
        }

        /// <summary>
        /// esse código não começa com zero, por isso é diferente do campo "moeda" da automação
        /// </summary>
        /// <param name="moedaLib"></param>
        /// <returns></returns>
        public static string ConverteMoeda2Auto(int moedaLib)
        {

            // Takes the library currency code and returns the automation code as decimal text. 986
            // is matched as a literal because the enum has no member for it. It maps to AUTO_REAL,
            // as does every unknown code, so the method never fails and never returns an empty
            // result.
            switch (moedaLib)
            {
                case 986://não tem valor no enum
                    return ((int)Moeda.AUTO_REAL).ToString();
                case (int)Moeda.DOLAR:
                    return ((int)Moeda.AUTO_DOLAR).ToString();
                case (int)Moeda.EURO:
                    return ((int)Moeda.AUTO_EURO).ToString();
                default:
                    return ((int)Moeda.AUTO_REAL).ToString();
            }
        }

        /// <summary>
        /// esse código não começa com zero, por isso é diferente do campo "moeda" da automação
        /// </summary>
        /// <param name="moedaAuto"></param>
        /// <returns></returns>
        public static string ConverteMoeda2Lib(int moedaAuto)
        {

            // Reverse of ConverteMoeda2Auto. AUTO_DOLAR and AUTO_EURO go back to DOLAR and EURO,
            // while AUTO_REAL and any unknown value come back as the text "986". So an unknown
            // library code converted both ways ends up as "986".
            switch (moedaAuto)
            {
                case (int)Moeda.AUTO_REAL:
                    return "986";
                case (int)Moeda.AUTO_DOLAR:
                    return ((int)Moeda.DOLAR).ToString();
                case (int)Moeda.AUTO_EURO:
                    return ((int)Moeda.EURO).ToString();
                default:
                    return "986";
            }
        }


        /// <summary>
        /// Método que converte o Código da Rede Adquirente enviado do GALMEZA Modulo de Captura para
        /// a rede Adquirente da Automação Comercial
        /// </summary>
        /// <param name="indice">Código (índice) da Rede Adquirente - Tabela de Índices de Redes Adquirentes</param>
        /// <returns></returns>
        public static string ConverteIndiceRedeAdq(string indice)
        {
            // Logging goes through LogTransac, so the index text passes the same masking check as
            // transaction messages.
            LogQuadaNexClient.LogTransac("ConverteIndiceRedeAdq", string.Format("Indice - {0}", indice));
            // Matching is exact and ordinal on a three-digit, zero-padded string, so "1" or " 001"
            // fall to the default. A null index also reaches the default, because null equals no
            // case constant. Some names are reached from more than one index: "000" and "044" both
            // give CIELO, "001" and "052" give REDE, "004" and "057" give VERO, "017" and "064"
            // give GETNET, "026" and "105" give SENFF, and "013" and "106" give BANESECARD.
            switch (indice)
            {
                case "000":
                    return "CIELO";
                case "001":
                    return "REDE";
                case "004":
                    return "VERO";
                case "006":
                    return "CREDISHOP";
                case "008":
                    return "TRICARD";
                case "009":
                    return "POLICARD";
                case "011":
                    return "FANCARD";
                case "012":
                    return "BANCREDCARD";
                case "013":
                    return "BANESECARD";
                case "014":
                    return "ACCORD";
                case "015":
                    return "COOPERCRED";
                case "016":
                    return "ORGCARD";
                case "017":
                    return "GETNET";
                case "018":
                    return "REDE ESTRADA";
                case "019":
                    return "VALECARD";
                case "020":
                    return "PGWEB";
                case "021":
                    return "TICKET CAR";
                case "022":
                    return "FIDELIDADE PETROBRAS";
                case "023":
                    return "NEUS";
                case "025":
                    return "ALGORIX";
                case "026":
                    return "SENFF";
                case "027":
                    return "VERYCARD";
                case "028":
                    return "FITCARD";
                case "043":
                    return "FILLIP";
                case "044":
                    return "CIELO";
                case "045":
                    return "ELAVON";
                case "046":
                    return "LIBERCARD";
                case "047":
                    return "RV";
                case "048":
                    return "BIN";
                case "049":
                    return "CORBAN FIRSTDATA";
                case "050":
                    return "CONDUCTOR";
                case "052":
                    return "REDE";
                case "053":
                    return "CREDSYSTEM";
                case "054":
                    return "INFOCARDS";
                case "056":
                    return "NDDCARGO";
                case "057":
                    return "VERO";
                case "058":
                    return "GLOBAL";
                case "059":
                    return "GAX";
                case "060":
                    return "STONE";
                case "061":
                    return "DM CARD";
                case "062":
                    return "CTF";
                case "063":
                    return "TICKETLOG";
                case "064":
                    return "GETNET";
                case "065":
                    return "VC+";
                case "066":
                    return "SAFRAPAY";
                case "067":
                    return "PAGSEGURO";
                case "068":
                    return "BEBLUE";
                case "069":
                    return "MERCADO PAGO";
                case "070":
                    return "FEPAS";
                case "071":
                    return "ACCENTIV";
                case "072":
                    return "ASPEB";
                case "073":
                    return "FLEETCOR FROTA";
                case "074":
                    return "VALLE EXPRESS";
                case "075":
                    return "GOLDI CARD";
                case "076":
                    return "FLEETCOR";
                case "077":
                    return "GREEN CARD";
                case "078":
                    return "FLEET CARD";
                case "079":
                    return "DAY CARD";
                case "080":
                    return "GREEN CARD FROTA";
                case "081":
                    return "VERDE CARD";
                case "082":
                    return "HUB PREPAID";
                case "083":
                    return "GOOD CARD";
                case "084":
                    return "JGV";
                case "085":
                    return "RVCARDS";
                case "086":
                    return "REDE USE";
                case "087":
                    return "SOFTLAB";
                case "088":
                    return "NUCASH";
                case "089":
                    return "VELOE";
                case "090":
                    return "IZPAY";
                case "091":
                    return "BANCO PAN";
                case "092":
                    return "CORBAN REDETREL";
                case "093":
                    return "WIZEO";
                case "094":
                    return "VALOREM";
                // This index returns mixed-case "Alelo", while "107" returns "ALELO".
                // CovenverteNomeRede2Indice matches only the upper-case form, giving "095"; the
                // mixed-case text falls to its "???" default.
                case "095":// 095.Alelo
                    return "Alelo";
                case "096":
                    return "VEE";
                case "097":
                    return "PASSEPAY";
                case "098":
                    return "ITI";
                case "099":
                    return "TICKET";
                case "100":
                    return "DEMO";
                case "101":
                    return "C6 EXPRESS";
                case "102":
                    return "AME DIGITAL";
                case "103":
                    return "PAGBANK";
                case "104":
                    return "RAPPI";
                case "105":
                    return "SENFF";
                case "106":
                    return "BANESECARD";
                case "107":
                    return "ALELO";
                case "108":
                    return "PIX C6";
                // An unlisted index returns an empty string, not null.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Método que converte o nome da rede Adquirente enviado do GALMEZA Modulo de Captura para
        /// a para o indice correspondente na PGWEB
        /// </summary>
        /// <param name="nomeRede"></param>
        /// <returns></returns>
        public static string CovenverteNomeRede2Indice(string nomeRede)
        {
            // Inverse lookup, case-sensitive and exact. Where ConverteIndiceRedeAdq maps several
            // indices to one name, this returns the lowest index. For example, "044" becomes
            // "CIELO" and comes back as "000", and "105" becomes "SENFF" and comes back as "026".
            // Indices 044, 052, 057, 064, 105, 106 and 107 are never produced here.
            switch (nomeRede)
            {
                case ("CIELO"):
                    return "000";
                case ("REDE"):
                    return "001";
                case ("VERO"):
                    return "004";
                case ("CREDISHOP"):
                    return "006";
                case ("TRICARD"):
                    return "008";
                case ("POLICARD"):
                    return "009";
                case ("FANCARD"):
                    return "011";
                case ("BANCREDCARD"):
                    return "012";
                case ("BANESECARD"):
                    return "013";
                case ("ACCORD"):
                    return "014";
                case ("COOPERCRED"):
                    return "015";
                case ("ORGCARD"):
                    return "016";
                case ("GETNET"):
                    return "017";
                case ("REDE ESTRADA"):
                    return "018";
                case ("VALECARD"):
                    return "019";
                case ("PGWEB"):
                    return "020";
                case ("TICKET CAR"):
                    return "021";
                case ("FIDELIDADE PETROBRAS"):
                    return "022";
                case ("NEUS"):
                    return "023";
                case ("ALGORIX"):
                    return "025";
                case ("SENFF"):
                    return "026";
                case ("VERYCARD"):
                    return "027";
                case ("FITCARD"):
                    return "028";
                case ("FILLIP"):
                    return "043";
                case ("ELAVON"):
                    return "045";
                case ("LIBERCARD"):
                    return "046";
                case ("RV"):
                    return "047";
                case ("BIN"):
                    return "048";
                case ("CORBAN FIRSTDATA"):
                    return "049";
                case ("CONDUCTOR"):
                    return "050";
                case ("CREDSYSTEM"):
                    return "053";
                case ("INFOCARDS"):
                    return "054";
                case ("NDDCARGO"):
                    return "056";
                case ("GLOBAL"):
                    return "058";
                case ("GAX"):
                    return "059";
                case ("STONE"):
                    return "060";
                case ("DM CARD"):
                    return "061";
                case ("CTF"):
                    return "062";
                case ("TICKETLOG"):
                    return "063";
                case ("VC+"):
                    return "065";
                case ("SAFRAPAY"):
                    return "066";
                case ("PAGSEGURO"):
                    return "067";
                case ("BEBLUE"):
                    return "068";
                case ("MERCADO PAGO"):
                    return "069";
                case ("FEPAS"):
                    return "070";
                case ("ACCENTIV"):
                    return "071";
                case ("ASPEB"):
                    return "072";
                case ("FLEETCOR FROTA"):
                    return "073";
                case ("VALLE EXPRESS"):
                    return "074";
                case ("GOLDI CARD"):
                    return "075";
                case ("FLEETCOR"):
                    return "076";
                case ("GREEN CARD"):
                    return "077";
                case ("FLEET CARD"):
                    return "078";
                case ("DAY CARD"):
                    return "079";
                case ("GREEN CARD FROTA"):
                    return "080";
                case ("VERDE CARD"):
                    return "081";
                case ("HUB PREPAID"):
                    return "082";
                case ("GOOD CARD"):
                    return "083";
                case ("JGV"):
                    return "084";
                case ("RVCARDS"):
                    return "085";
                case ("REDE USE"):
                    return "086";
                case ("SOFTLAB"):
                    return "087";
                case ("NUCASH"):
                    return "088";
                case ("VELOE"):
                    return "089";
                case ("IZPAY"):
                    return "090";
                case ("BANCO PAN"):
                    return "091";
                case ("CORBAN REDETREL"):
                    return "092";
                case ("WIZEO"):
                    return "093";
                case ("VALOREM"):
                    return "094";
                case ("ALELO"): //095.Alelo
                    return "095";
                case ("VEE"):
                    return "096";
                case ("PASSEPAY"):
                    return "097";
                case ("ITI"):
                    return "098";
                case ("TICKET"):
                    return "099";
                case ("DEMO"):
                    return "100";
                case ("C6 EXPRESS"):
                    return "101";
                case ("AME DIGITAL"):
                    return "102";
                case ("PAGBANK"):
                    return "103";
                case ("RAPPI"):
                    return "104";
                case ("PIX C6"):
                    return "108";
                default:
                    // Unknown or null names give "???", unlike the empty string that the forward
                    // lookup returns for unknown indices.
                    return "???";
            }
        }

        /// <summary>
        /// ParaPGWeb picks the direction. True turns the short names into the longer PGWeb names;
        /// false does the reverse. The two tables are mirror images of the same 16 pairs, so
        /// converting one way and then the other returns the input for each listed name. Any
        /// unlisted name, including null, passes through unchanged in both directions.
        /// </summary>
        public static string ConverteNomeRedeAdq(string redeAdq, bool ParaPGWeb)
        {
            if (ParaPGWeb)
            {
                switch (redeAdq)
                {
                    // All names on the short side of the table are at most eight characters long,
                    // for example "REDECARD", "COOPERCR" and "TKTCAR".
                    case ("REDECARD"):
                        return "REDE";
                    case ("VISANET"):
                        return "CIELO";
                    case ("AMEX"):
                        return "REDE AMEX";
                    case ("HCARD"):
                        return "HIPERCARD";
                    case ("BANRISUL"):
                        return "VERO";
                    case ("CSHOP"):
                        return "CREDI-SHOP";
                    case ("*ISANET"):
                        return "VISAPASS";
                    case ("BANCRED"):
                        return "BANCRED-CARD";
                    case ("BCARD"):
                        return "BANESECARD";
                    case ("TRIBANCO"):
                        return "UNICA";
                    case ("REPOM"):
                        return "REDE ESTRADA";
                    case ("COOPERCR"):
                        return "COOPERCRED";
                    case ("VLCARD"):
                        return "VALECARD";
                    case ("TECPOINT"):
                        return "IMAGE SERVICE";
                    case ("ZENRIRIA"):
                        return "PAY&GO NET";
                    case ("TKTCAR"):
                        return "TICKET CAR";
                    default:
                        // Pass-through lets names that are the same on both sides, such as
                        // "GETNET", need no entry.
                        return redeAdq;
                }
            }
            else
            {
                // Exact reverse of the table above, for the same 16 pairs, sending PGWeb names
                // back to the short names.
                switch (redeAdq)
                {
                    case ("REDE"):
                        return "REDECARD";
                    case ("CIELO"):
                        return "VISANET";
                    case ("REDE AMEX"):
                        return "AMEX";
                    case ("HIPERCARD"):
                        return "HCARD";
                    case ("VERO"):
                        return "BANRISUL";
                    case ("CREDI-SHOP"):
                        return "CSHOP";
                    case ("VISAPASS"):
                        return "*ISANET";
                    case ("BANCRED-CARD"):
                        return "BANCRED";
                    case ("BANESECARD"):
                        return "BCARD";
                    case ("UNICA"):
                        return "TRIBANCO";
                    case ("REDE ESTRADA"):
                        return "REPOM";
                    case ("COOPERCRED"):
                        return "COOPERCR";
                    case ("VALECARD"):
                        return "VLCARD";
                    case ("IMAGE SERVICE"):
                        return "TECPOINT";
                    case ("PAY&GO NET"):
                        return "ZENRIRIA";
                    case ("TICKET CAR"):
                        return "TKTCAR";
                    default:
                        return redeAdq;
                }
            }
        }

        /// <summary>
        /// The flag picks the direction of the card-type code. Credit and debit keep their numeric
        /// value in both directions, and every unlisted value becomes "0". The result is always
        /// text and is never null.
        /// </summary>
        public static string ConverteTipoCartao(int tipoCartaoAuto, bool tipocartaoLibC)
        {
            // 000 para 0
            // 001 para 1
            // 002 para 2
            // 003 para 4

            // 0 para 000
            // 1 para 001
            // 4 para 003

            if (tipocartaoLibC)
            {
                // With the flag set, the DEBITO_MAESTRO member becomes "4".
                switch (tipoCartaoAuto)
                {
                    case (int)TipoCartao.CREDITO:
                    case (int)TipoCartao.DEBITO:
                        return tipoCartaoAuto.ToString();
                    case (int)TipoCartao.DEBITO_MAESTRO:
                        return "4";
                    default:
                        return "0";
                }
            }
            else
            {
                // Without the flag, the literal 4 becomes "3", so a 4 produced above maps back to
                // 3 on the other path.
                switch (tipoCartaoAuto)
                {
                    case (int)TipoCartao.CREDITO:
                    case (int)TipoCartao.DEBITO:
                        return tipoCartaoAuto.ToString();
                    case 4:
                        return "3";
                    default:
                        return "0";
                }
            }
        }

        /// <summary>
        /// Like ConverteTipoCartao, the flag picks direction, but each direction reads a different
        /// enum: TipoFinanciamento when set, TipoFinanciamento_CLI when not. Unlike the other
        /// converters, an unlisted value returns null, so callers must handle a null result.
        /// </summary>
        public static string ConverteTipoFinac(int tipoFinancAuto, bool tipoFinancLibC)
        {
            if (tipoFinancLibC)
            {
                // EMISSOR_VISTA and ADM_PARCELADO keep their own number; ESTAB_PARCELADO becomes
                // "4" and ADM_PRE_PARCELADO becomes "8". ESTABELECIMENTO_PRE_PARCELADO has no case
                // here and returns null.
                switch (tipoFinancAuto)
                {
                    case (int)TipoFinanciamento.EMISSOR_VISTA:
                    case (int)TipoFinanciamento.ADM_PARCELADO:
                        return tipoFinancAuto.ToString();
                    case (int)TipoFinanciamento.ESTAB_PARCELADO:
                        return "4";
                    case (int)TipoFinanciamento.ADM_PRE_PARCELADO:
                        return "8";
                    default:
                        return null;
                }
            }
            else
            {
                // Here ESTAB_PARCELADO becomes "3" and ADM_PRE_PARCELADO becomes "4", the reverse
                // of the codes above for the matching members.
                switch (tipoFinancAuto)
                {
                    case (int)TipoFinanciamento_CLI.EMISSOR_VISTA:
                    case (int)TipoFinanciamento_CLI.ADM_PARCELADO:
                        return tipoFinancAuto.ToString();
                    case (int)TipoFinanciamento_CLI.ESTAB_PARCELADO:
                        return "3";
                    case (int)TipoFinanciamento_CLI.ADM_PRE_PARCELADO:
                        return "4";
                    default:
                        return null;
                }
            }

        }

        /// <summary>
        /// Builds a new capability bitmask from the automation's capability flags and returns it as
        /// decimal text. Each recognised flag sets one output bit: chip 1, QR 2, NFC 8, message
        /// display 16, barcode 32.
        /// </summary>
        public static string ConverteCapacidadeAut(int autoCap)
        {
            // Bit 4 is set from the start whatever the input is, so it is never absent from the
            // result.
            int cap = 4;
            if ((autoCap & (int)Capacidades.LER_CHIP) > 0) cap |= 1;
            if ((autoCap & (int)Capacidades.LER_QR) > 0) cap |= 2;
            if ((autoCap & (int)Capacidades.NFC) > 0) cap |= 8;
            if ((autoCap & (int)Capacidades.VISOR_MENSAGENS) > 0) cap |= 16;
            if ((autoCap & (int)Capacidades.LER_CODIGOS_BARRAS) > 0) cap |= 32;
            // The three fixed bits below are added for every input, so the smallest result is 900
            // (4+128+256+512) and the largest is 959. Example: input with only LER_CHIP and NFC
            // gives 4|1|8|128|256|512 = 909, returned as "909".
            cap |= 128; // Suporta CDs extendidos
            cap |= 256; // Suporta funções auxiliares
            cap |= 512; // Suporta TRCC (Gerenciador de seguranças de terminal)
            return cap.ToString();
        }

        /// <summary>
        /// Método que converte o Retorno da TAG Result para a Automação
        /// converte código de erro negativo retornado pelo result em código positivo
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static string ConverteRetorno(int result)
        {
            // Logs the raw result before converting it, so the trace shows the negative code the
            // automation never sees.
            LogQuadaNexClient.LogArquivoIntPos("ConverteRetorno", string.Format("Result = {0}", result));

            // Zero passes through as "0". A code from -2999 up to -2001 becomes its last two
            // digits as a positive number: -2005 gives "5" and -2150 gives "50". The bound is
            // strict, so -2000 itself, every positive value and everything below -2999 give "999".
            if (result == 0)
                return result.ToString();

            else if (result >= -2999 && result < -2000)
                return (-result % 100).ToString();
            else
                return "999";
        }

    }
    /// <summary>
    /// Classe para converter erro do arquivo para mensagem de erro
    /// </summary>
    public class ErroArquivoTranduz
    {
        /// <summary>
        /// Traduz a MsgErro do arquivo para a do cliente
        /// </summary>
        /// <param name="Erro"></param>
        /// <returns></returns>
        public static string TraduzMsgErr(int Erro)
        {
            string MsgErro;
            // Only -2009 through -2002 count as automation-file errors, because both bounds are
            // exclusive. Those are cast to ErroGp; every other value, -2010 and -2001 included, is
            // cast to ErrPGClient. C# allows that cast even when no member has the value.
            if (Erro > -2010 && Erro < -2001)
            {
                // The file-error text puts a header on two lines and separates lines with carriage
                // returns; the client-error text below uses a line feed instead.
                MsgErro = string.Format("\r ERRO NO ARQUIVO DA\r      AUTOMAÇÃO\r{0}", GetDescriptionGp((ErroGp)Erro));

            }
            else
            {
                MsgErro = string.Format("    CLIENT ERROR\n{0}", GetDescriptionClient((ErrPGClient)Erro));

            }
            return MsgErro;
        }
        /// <summary>
        /// Pega a descrição da Enum ERROGP
        /// </summary>
        /// <param name="ErroGp"></param>
        /// <returns></returns>
        private static string GetDescriptionGp(ErroGp ErroGp)
        {
            // The description text comes from Common.Util.EnumHelper; this wrapper only fixes the
            // generic type.
            return Common.Util.EnumHelper.GetDescription<ErroGp>(ErroGp);
        }
        /// <summary>
        /// Pega a descrição da Enum ErroPGClient
        /// </summary>
        /// <param name="ErroClinet"></param>
        /// <returns></returns>
        private static string GetDescriptionClient(ErrPGClient ErroClinet)
        {
            return Common.Util.EnumHelper.GetDescription<ErrPGClient>(ErroClinet);
        }
    }
    /// <summary>
    /// Each Grava method stores one named confirmation parameter through Parametro.SetParametro. It
    /// passes a fixed key string and a byte id from ConfirmEnum.ParametroConfirm. The instances
    /// keep no fields, so the DAO must be passed on every call.
    /// </summary>
    class GravaDados
    {
        public void GravaRede(String Rede, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            // Only the network name goes through Util.Truncate, with limit 9; the other setters
            // store their value as given.
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "Rede", Util.Truncate(Rede, 9), (byte)ConfirmEnum.ParametroConfirm.Rede);
        }

        public void GravaOper(String UltimaOperacao, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "Operacao", UltimaOperacao, (byte)ConfirmEnum.ParametroConfirm.Operacao);
        }

        public void GravaStatusConfirm(String Status, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "StatusConfirm", Status, (byte)ConfirmEnum.ParametroConfirm.StatusCnf);
        }

        public void GravaReqNum(String ReqNum, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "ReqNum", ReqNum, (byte)ConfirmEnum.ParametroConfirm.ReqNum);
        }

        public void GravaLocRef(String LocRef, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "LocRef", LocRef, (byte)ConfirmEnum.ParametroConfirm.LocRef);
        }

        public void GravaExtRef(String ExtRef, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "ExtRef", ExtRef, (byte)ConfirmEnum.ParametroConfirm.ExtRef);
        }

        public void GravaIDEstab(String IDEstab, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "IDEstab", IDEstab, (byte)ConfirmEnum.ParametroConfirm.IDEstab);
        }

        /// <summary>
        /// Builds the control code from date, hour and NSU, stores it under "CodControle", and then
        /// returns it. If SetParametro throws, the caller gets no code.
        /// </summary>
        public String GeraCodControleGrava(String Data, String hora, String NSU, BO.GartaFen.DAO.IParametroDAO parametroDAO)
        {
            string CodControle;
            // Data and hour are strings, which are not IFormattable, so the zero-pattern format
            // specifiers have no effect. Only the alignment widths apply: a short Data is padded
            // on the left with spaces to 8 characters, and a null Data becomes eight spaces.
            // Alignment never shortens text, so an over-long Data is kept whole.
            if (string.IsNullOrEmpty(NSU))
                CodControle = string.Format("{0,8:00000000}{1,4:0000}", Data, Util.Truncate(hora, 4));
            else if (NSU.Length <= 18)
                CodControle = string.Format("{0,8:00000000}{1,4:0000}{2}", Data, Util.Truncate(hora, 4), NSU);
            else
                CodControle = string.Format("{0,8:00000000}{1,4:0000}{2, 18}", Data, Util.Truncate(hora, 4), NSU.Substring(NSU.Length - 18, 18));

            BO.GartaFen.Entities.Parametro.SetParametro(parametroDAO, "CodControle", CodControle, (byte)ConfirmEnum.ParametroConfirm.CodControle);
            return CodControle;
        }
    }

    /// <summary>
    /// Thin wrappers over Common.Log.LogHelper that add a bracketed prefix; only LogTransac changes
    /// the message text or may skip logging it.
    /// </summary>
    public static class LogQuadaNexClient
    {
        public static void LogGerPadr(string mensagem)
        {
            Common.Log.LogHelper.PGFiles(mensagem);
        }

        public static void LogArquivoIntPos(string Titulo, string Mensagem)
        {
            // The text is written as "[ArquivoIntPos - title] -- message" at trace level.
            string mensagemTrace = string.Format("[ArquivoIntPos - {0}] -- {1}", Titulo, Mensagem);
            Common.Log.LogHelper.Trace(mensagemTrace);
        }

        public static void LogArquivoErr(string Mensagem, Exception ex)
        {
            // The exception is passed to the error log together with the message, so its details
            // go with the text.
            Common.Log.LogHelper.Error(Mensagem,ex);
        }

        public static void LogTransac(string Titulo, string Mensagem)
        {
            int lastIndexValue;
            // The helper gives a marker and, through lastIndexValue, the position where the value
            // after that marker starts. No marker, or a negative position, leaves the message
            // untouched.
            string marker = Zenriria.Lib.Helpers.MaskingHelper.FindPwinfoInString(Mensagem, out lastIndexValue);
            // Start value None ensures that a message with no marker is still logged by the check
            // further down.
            Zenriria.Lib.ValueObjects.Enums.ZenririaEnums.MaskType maskType = Zenriria.Lib.ValueObjects.Enums.ZenririaEnums.MaskType.None;
            if (!string.IsNullOrEmpty(marker) && lastIndexValue >= 0)
            {
                // ShouldMaskValue also sets maskType through its out parameter, even when it
                // returns false, so the later skip can happen without any masking.
                bool mask = Zenriria.Lib.Helpers.MaskingHelper.ShouldMaskValue(marker, out maskType);
                if (mask)
                {
                    // Everything from lastIndexValue to the end is treated as the value and
                    // masked, including any text that follows it.
                    string maskedValue = Zenriria.Lib.Helpers.MaskingHelper.MaskValue(Mensagem.Substring(lastIndexValue), mask, maskType);
                    // Removing from the index and inserting at that same index is the same as
                    // keeping the prefix and appending the masked value.
                    Mensagem = Mensagem.Remove(lastIndexValue).Insert(lastIndexValue, maskedValue);
                }
            }
            // For this mask type nothing is logged at all, not even the masked form.
            if (maskType == Zenriria.Lib.ValueObjects.Enums.ZenririaEnums.MaskType.RemoveFromMessage)
                return;
            // Surviving messages are traced as "[Transac - title] -- message".
            string mensagemTrace = string.Format("[Transac - {0}] -- {1}", Titulo, Mensagem);
            Common.Log.LogHelper.Trace(mensagemTrace);
        }
    }

}
