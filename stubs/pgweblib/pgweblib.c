/*
 * Stand-in for the native payment library PGWebLib (declared in 010 Zenriria.Lib.Services.PGWebLib),
 * which, with its PIN pad, can't be had here. build.sh compiles it with gcc into
 * stubs/native/out/libPGWebLib.so; 010's project copies it beside the binaries, where DllImport
 * ("PGWebLib") finds it on Linux.
 *
 * No host and no PIN pad: a sale missing its amount or card type asks for them through PW_GetData
 * (PWRET MOREDATA); then the transaction is approved with its own references, authorisation and
 * receipts, and PW_iGetResult answers from those and from the transaction's parameters. A
 * transaction with an amount needs PW_iConfirmation (confirm or undo); until then a new one is
 * refused as pending. PW_iPPAbort(1) cancels a transaction still capturing. State is in memory
 * and starts anew at PW_iInit. Codes are those of Zenriria.Lib.ValueObjects.Enums.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { OK = 0, INVCALL = -2410, PPNOTFOUND = -2420, TRNNOTFOUND = -2430, NODATA = -2444,
       CANCEL = -2491, MOREDATA = -2498, PENDTRN = -2599 };
enum { AUTEXTREF = 6, AUTHSYST = 9, AUTLOCREF = 10, CARDTYPE = 16, CNFREQ = 19, PNDAUTEXTREF = 35,
       PNDAUTHSYST = 36, PNDAUTLOCREF = 37, PNDREQNUM = 38, PNDVIRTMERCH = 39, REQNUM = 47,
       RESULTMSG = 48, TOTAMNT = 53, VIRTMERCH = 60, AUTHCODE = 63, AUTHSYSLOC = 64, CONFIRMATION_STATUS = 73,
       HOSTDATETIME = 79, RECIBO = 82, RECIBO_LOJ = 83, RECIBO_CLI = 84, TRNAMOUNT = 105,
       IDLEPROCTIME = 115 };
enum { SALE = 6, AUTHSYS = 3, TRANSFER = 1 };            /* PWOPER, PWOPTYPE */
enum { MENU = 1, DIGITADO = 2 };                          /* PW_GetData.bTipoDeDado */

typedef struct { char szTextoMenu[41]; } TextoMenu;
typedef struct { char szValorMenu[256]; } ValorMenu;
typedef struct {
    unsigned short wIdentificador; unsigned char bTipoDeDado; char szPrompt[84];
    unsigned char bNumOpcoesMenu; TextoMenu vszTextoMenu[40]; ValorMenu vszValorMenu[40];
    char szMascaraDeCaptura[41]; unsigned char bTiposEntradaPermitidos, bTamanhoMinimo, bTamanhoMaximo;
    int ulValorMinimo, ulValorMaximo; unsigned char bOcultarDadosDigitados, bValidacaoDado, bAceitaNulo;
    char szValorInicial[41]; unsigned char bTeclasDeAtalho;
    char szMsgValidacao[84], szMsgConfirmacao[84], szMsgDadoMaior[84], szMsgDadoMenor[84];
    unsigned char bCapturarDataVencCartao; unsigned int ulTipoEntradaCartao;
    unsigned char bItemInicial, bNumeroCapturas; char szMsgPrevia[84];
    unsigned char bTipoEntradaCodigoBarras, bOmiteMsgAlerta, bStartFromLeft, bNotificarCancelamento;
} PW_GetData;
typedef struct { unsigned char bOperType; char szAuthSyst[21]; char szValue[21]; } PW_OperationsEx;

/* networks this stand-in serves, with the operation lists (bit = PWOPTYPE) they appear in */
static const struct { const char *nome; int tipos; } redes[] = {
    { "REDE", 1 << 4 | 1 << 5 | 1 << 6 }, { "CIELO", 1 << 4 | 1 << 5 | 1 << 6 }, { "GETNET", 1 << 5 } };

static struct { unsigned short codigo; char valor[1024]; } itens[64];   /* parameters, then results */
static int nItens, iniciado, estado, sequencia;        /* estado: 1 capturing, 2 done, 3 cancelled */
static unsigned char operacao;
static char pendente[5][64];               /* reqnum, locref, extref, virtmerch, authsyst awaiting confirmation */
static time_t ultimoIdle;

static void poe(unsigned short codigo, const char *valor)
{
    if (nItens == 64) return;
    itens[nItens].codigo = codigo;
    snprintf(itens[nItens++].valor, sizeof itens[0].valor, "%s", valor ? valor : "");
}

static const char *le(unsigned short codigo)
{
    for (int i = nItens - 1; i >= 0; i--)
        if (itens[i].codigo == codigo) return itens[i].valor;
    return NULL;
}

static void pede(PW_GetData *d, unsigned short codigo, unsigned char tipo, const char *prompt)
{
    d->wIdentificador = codigo; d->bTipoDeDado = tipo; d->bNumeroCapturas = 1;
    snprintf(d->szPrompt, sizeof d->szPrompt, "%s", prompt);
}

static void aprova(const char *valor)
{
    char nsu[32], aut[8], ref[16], req[16], data[16], recibo[512], via[600];
    time_t agora = time(NULL);
    long centavos = valor ? atol(valor) : 0;
    const char *rede = le(AUTHSYST) ? le(AUTHSYST) : redes[0].nome;

    sequencia++;
    snprintf(req, sizeof req, "%d", sequencia);
    snprintf(ref, sizeof ref, "%06d", sequencia);
    snprintf(nsu, sizeof nsu, "%lld%03d", (long long)agora % 1000000000LL, sequencia % 1000);
    snprintf(aut, sizeof aut, "%06ld", ((long)agora * 31 + sequencia * 7919L) % 1000000);
    strftime(data, sizeof data, "%Y%m%d%H%M%S", localtime(&agora));
    poe(REQNUM, req); poe(AUTLOCREF, ref); poe(AUTEXTREF, nsu); poe(AUTHSYSLOC, nsu);
    poe(AUTHCODE, aut); poe(HOSTDATETIME, data); poe(AUTHSYST, rede);
    if (!le(VIRTMERCH)) poe(VIRTMERCH, "1");
    poe(RESULTMSG, "TRANSACAO APROVADA");
    poe(CNFREQ, valor ? "1" : "0");
    poe(CONFIRMATION_STATUS, valor ? "1" : "0");         /* 1: awaits PW_iConfirmation */
    if (valor) {
        snprintf(recibo, sizeof recibo, "%s\r\nVALOR: %ld,%02ld\r\nAUT: %s\r\nNSU: %s\r\n%s",
                 rede, centavos / 100, centavos % 100, aut, nsu, data);
        poe(RECIBO, recibo);
        snprintf(via, sizeof via, "VIA LOJA\r\n%s", recibo); poe(RECIBO_LOJ, via);
        snprintf(via, sizeof via, "VIA CLIENTE\r\n%s", recibo); poe(RECIBO_CLI, via);
        const int codigos[5] = { REQNUM, AUTLOCREF, AUTEXTREF, VIRTMERCH, AUTHSYST };
        for (int i = 0; i < 5; i++) snprintf(pendente[i], sizeof pendente[i], "%s", le(codigos[i]));
    }
}

short PW_iInit(const char *dir)
{
    memset(pendente, 0, sizeof pendente);
    nItens = estado = sequencia = 0;
    iniciado = dir != NULL && dir[0] != 0;
    ultimoIdle = time(NULL);
    return iniciado ? OK : INVCALL;
}

int PW_iInitProcess(void) { return iniciado ? OK : INVCALL; }

const char *PW_fVersion(void) { return "PGWebLib stand-in 1.0"; }

short PW_iNewTransac(unsigned char oper)
{
    if (!iniciado) return INVCALL;
    nItens = 0; estado = 1; operacao = oper;
    return OK;
}

short PW_iAddParam(unsigned short codigo, const char *valor)
{
    if (estado != 1) return INVCALL;
    poe(codigo, valor);
    return OK;
}

short PW_iExecTransac(PW_GetData *dados, short *num)
{
    if (estado == 3) return CANCEL;
    if (estado != 1 || *num < 2) return INVCALL;
    if (pendente[0][0]) {
        const int codigos[5] = { PNDREQNUM, PNDAUTLOCREF, PNDAUTEXTREF, PNDVIRTMERCH, PNDAUTHSYST };
        for (int i = 0; i < 5; i++) poe(codigos[i], pendente[i]);
        poe(RESULTMSG, "TRANSACAO PENDENTE");
        estado = 2; *num = 0;
        return PENDTRN;
    }
    const char *valor = le(TOTAMNT) ? le(TOTAMNT) : le(TRNAMOUNT);
    int k = 0;
    memset(dados, 0, sizeof(PW_GetData) * *num);
    if (operacao == SALE && !valor) pede(&dados[k++], TOTAMNT, DIGITADO, "VALOR");
    if (operacao == SALE && !le(CARDTYPE)) {
        pede(&dados[k], CARDTYPE, MENU, "TIPO DE CARTAO");
        dados[k].bNumOpcoesMenu = 2;
        strcpy(dados[k].vszTextoMenu[0].szTextoMenu, "CREDITO"); strcpy(dados[k].vszValorMenu[0].szValorMenu, "1");
        strcpy(dados[k].vszTextoMenu[1].szTextoMenu, "DEBITO"); strcpy(dados[k].vszValorMenu[1].szValorMenu, "2");
        k++;
    }
    *num = (short)k;
    if (k) return MOREDATA;
    aprova(valor);
    estado = 2;
    return OK;
}

short PW_iGetResult(unsigned short codigo, char *dado, unsigned int tamanho)
{
    if (codigo == IDLEPROCTIME) {
        time_t proximo = ultimoIdle + 3600;
        strftime(dado, tamanho, "%d%m%y%H%M%S", localtime(&proximo));
        return OK;
    }
    const char *valor = le(codigo);
    if (!valor) return NODATA;
    snprintf(dado, tamanho, "%s", valor);
    return OK;
}

/* 0x21 in the low byte confirms, 0x31 undoes; either way the transaction no longer pends */
int PW_iConfirmation(unsigned int status, const char *reqNum, const char *locRef, const char *extRef,
                     const char *virtMerch, const char *authSyst)
{
    if ((status & 0xFF) != 0x21 && (status & 0xFF) != 0x31) return INVCALL;
    if (!pendente[0][0] || !reqNum || strcmp(reqNum, pendente[0]) != 0) return TRNNOTFOUND;
    pendente[0][0] = 0;
    poe(CONFIRMATION_STATUS, "0");                         /* the pending sale's results: settled */
    return OK;
}

short PW_iIdleProc(void) { ultimoIdle = time(NULL); return OK; }

short PW_iGetOperationsEx(unsigned char tipo, PW_OperationsEx *ops, short tamanho, short *num)
{
    int k = 0;
    if (tamanho != sizeof(PW_OperationsEx)) return INVCALL;
    for (unsigned i = 0; i < sizeof redes / sizeof redes[0] && k < *num; i++) {
        if (tipo != AUTHSYS && !(redes[i].tipos & 1 << tipo)) continue;
        ops[k].bOperType = tipo == AUTHSYS ? TRANSFER : tipo;
        snprintf(ops[k].szAuthSyst, sizeof ops[k].szAuthSyst, "%s", redes[i].nome);
        snprintf(ops[k].szValue, sizeof ops[k].szValue, "-1");
        k++;
    }
    *num = (short)k;
    return OK;
}

/* no PIN pad here */
short PW_iPPEventLoop(char *display, unsigned int tamanho) { return PPNOTFOUND; }

int PW_iPPAbort(int transacao)
{
    if (transacao && estado == 1) { estado = 3; nItens = 0; }
    return OK;
}

int PW_iPPGetUserData(short tipo, short minimo, short maximo, short tamanho, char *dado) { return PPNOTFOUND; }

short PW_iPPCommTest(char *mensagem, unsigned short tamanho, unsigned char *buffer)
{
    snprintf(mensagem, tamanho, "PIN PAD NAO ENCONTRADO");
    return PPNOTFOUND;
}
