/*
 * Stand-in for the native GerPadr library (GerPadr.dll / libGerPadr.so), which can't be had.
 * Written from its callers in Cliente (Arquivos/GerPadr.cs, ArquivoIntPos.cs): it reads and
 * writes the IntPos exchange files, one field a line as "NNN-NNN = value" (field id - sequence),
 * closed by the trailer line 999-999. Return codes are those of ErroGp (PGClientObjects.cs).
 * Build: gcc -shared -fPIC -o libGerPadr.so gerpadr.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define GP_OK 0
#define GP_NOFILE (-2001)
#define GP_NOFIELD (-2002)
#define GP_BUFOVFL (-2003)
#define GP_IOERR (-2005)
#define GP_INVPAR (-2006)
#define GP_MEMERR (-2007)
#define GP_INVCALL (-2008)
#define GP_FILEEXISTS (-2009)
#define GP_BADFORMAT (-2010)
#define GP_OPTIONAL 0x8000u
#define GPBA_SZ (-3)
#define TRAILER 999u

typedef struct { unsigned id, seq; char *valor; } Campo;
typedef struct { Campo *itens; int qtd; char *arquivo; } Lista;

static Lista entrada, saida;
static int colunas;

static void limpa(Lista *l)
{
    for (int i = 0; i < l->qtd; i++) free(l->itens[i].valor);
    free(l->itens);
    free(l->arquivo);
    memset(l, 0, sizeof *l);
}

static int adiciona(Lista *l, unsigned id, unsigned seq, const char *valor, size_t tam)
{
    Campo *novos = realloc(l->itens, (l->qtd + 1) * sizeof(Campo));
    if (!novos) return GP_MEMERR;
    l->itens = novos;
    char *v = malloc(tam + 1);
    if (!v) return GP_MEMERR;
    memcpy(v, valor, tam);
    v[tam] = '\0';
    l->itens[l->qtd++] = (Campo){ id, seq, v };
    return GP_OK;
}

void GP_Init(int iPrnNumCol)
{
    colunas = iPrnNumCol;
}

/* Loads every field of the input file; 0 when it is there and ends with the trailer. */
int GP_iCheckInpFile(const char *pszInpFile)
{
    limpa(&entrada);
    FILE *f = fopen(pszInpFile, "r");
    if (!f) return GP_NOFILE;
    char linha[10240];
    int ret = GP_BADFORMAT;
    while (fgets(linha, sizeof linha, f))
    {
        linha[strcspn(linha, "\r\n")] = '\0';
        if (!linha[0]) continue;
        char *fim;
        unsigned id = (unsigned)strtoul(linha, &fim, 10);
        if (fim == linha || *fim != '-') { ret = GP_BADFORMAT; break; }
        char *resto = fim + 1;
        unsigned seq = (unsigned)strtoul(resto, &fim, 10);
        if (fim == resto || strncmp(fim, " =", 2) != 0) { ret = GP_BADFORMAT; break; }
        if (id == TRAILER) { ret = GP_OK; break; }
        char *valor = fim + 2;
        if (*valor == ' ') valor++;
        if ((ret = adiciona(&entrada, id, seq, valor, strlen(valor))) != GP_OK) break;
        ret = GP_BADFORMAT;
    }
    fclose(f);
    if (ret != GP_OK) { limpa(&entrada); return ret; }
    entrada.arquivo = strdup(pszInpFile);
    return GP_OK;
}

int GP_iGetField(unsigned uiFieldId, unsigned uiFieldSeq, int iBufAttr, char *pBufData)
{
    if (!entrada.arquivo) return GP_INVCALL;
    if (!pBufData || iBufAttr <= 0) return GP_INVPAR;
    pBufData[0] = '\0';
    unsigned id = uiFieldId & ~GP_OPTIONAL;
    for (int i = 0; i < entrada.qtd; i++)
    {
        if (entrada.itens[i].id != id || entrada.itens[i].seq != uiFieldSeq) continue;
        size_t tam = strlen(entrada.itens[i].valor);
        if (tam >= (size_t)iBufAttr) return GP_BUFOVFL;
        memcpy(pBufData, entrada.itens[i].valor, tam + 1);
        return GP_OK;
    }
    return GP_NOFIELD;
}

/* Deletes the input file loaded by GP_iCheckInpFile. */
int GP_iEraseInpFile(void)
{
    if (!entrada.arquivo) return GP_INVCALL;
    int ret = remove(entrada.arquivo) == 0 ? GP_OK : GP_IOERR;
    limpa(&entrada);
    return ret;
}

/* Starts a new output buffer for pszOutFile; one not finished before is dropped. */
int GP_iStartOutFile(const char *pszOutFile)
{
    limpa(&saida);
    if (!pszOutFile || !pszOutFile[0]) return GP_INVPAR;
    FILE *f = fopen(pszOutFile, "r");
    if (f) { fclose(f); return GP_FILEEXISTS; }
    saida.arquivo = strdup(pszOutFile);
    return saida.arquivo ? GP_OK : GP_MEMERR;
}

/* iBufAttr GPBA_SZ: the whole string; a positive value: at most that many characters. */
int GP_iPutField(unsigned uiFieldId, unsigned uiFieldSeq, int iBufAttr, const char *pBufData)
{
    if (!saida.arquivo) return GP_INVCALL;
    if (!pBufData || (iBufAttr != GPBA_SZ && iBufAttr <= 0)) return GP_INVPAR;
    size_t tam = strlen(pBufData);
    if (iBufAttr > 0 && tam > (size_t)iBufAttr) tam = (size_t)iBufAttr;
    return adiciona(&saida, uiFieldId & ~GP_OPTIONAL, uiFieldSeq, pBufData, tam);
}

/* Writes the buffered fields and the trailer; pszOutFile gets the name of the file written. */
int GP_iFinishOutFile(int fPrnLin0, int iFileLen, char *pszOutFile)
{
    (void)fPrnLin0;
    if (!saida.arquivo) return GP_INVCALL;
    if (!pszOutFile || iFileLen <= (int)strlen(saida.arquivo)) return GP_BUFOVFL;
    FILE *f = fopen(saida.arquivo, "w");
    if (!f) { limpa(&saida); return GP_IOERR; }
    for (int i = 0; i < saida.qtd; i++)
        fprintf(f, "%03u-%03u = %s\n", saida.itens[i].id, saida.itens[i].seq, saida.itens[i].valor);
    fprintf(f, "%03u-%03u = 0\n", TRAILER, TRAILER);
    int ret = fclose(f) == 0 ? GP_OK : GP_IOERR;
    strcpy(pszOutFile, saida.arquivo);
    limpa(&saida);
    return ret;
}

int GP_iAbortOutFile(void)
{
    if (!saida.arquivo) return GP_INVCALL;
    limpa(&saida);
    return GP_OK;
}
