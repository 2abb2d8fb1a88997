/* Stand-in for the CliSiTef library (CliSiTef64I.dll) that the SiTef TEF (BLL SiTefCoreBLL) drives:
 * the pinpad and the SiTef server are a device, so Mono finds this one as libCliSiTef64I.so. The
 * device's answer is given by hand in the environment variable CLISITEF_RESPOSTA, one field a line
 * ("field type=text", or "command:field type=text" for another command than 0). A function starts
 * with "next command" (10000); each ContinuaFuncaoSiTefInterativo hands out the next field with its
 * command (0, ObtemDado, when none is given) and returns 0 (done) once none is left. Each answer the
 * automation sends back is appended, as "command:field type=answer", to the file named in
 * CLISITEF_ENVIADO (when set). Configuring and confirming answer 0; the pinpad is present. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char resposta[8192];
static char *proximo;
static int ultimoComando = -1;
static long long ultimoCampo;

int ConfiguraIntSiTefInterativoEx(const char *ipSiTef, const char *idLoja, const char *idTerminal, const char *reservado, const char *parametrosAdicionais)
{
    return 0;
}

int VerificaPresencaPinPad(void)
{
    return 1;
}

int EscreveMensagemPermanentePinPad(const char *mensagem)
{
    return 0;
}

int IniciaFuncaoSiTefInterativo(int funcao, const char *valor, const char *cupom, const char *data, const char *hora, const char *operador, const char *paramAdic)
{
    const char *campos = getenv("CLISITEF_RESPOSTA");
    strncpy(resposta, campos ? campos : "", sizeof resposta - 1);
    proximo = resposta;
    ultimoComando = -1;
    return 10000;
}

int ContinuaFuncaoSiTefInterativo(int32_t *comando, int64_t *tipoCampo, short *tamMinimo, short *tamMaximo, char *buffer, int tamBuffer, int continua)
{
    char *linha, *igual, *doisPontos;
    const char *enviado = getenv("CLISITEF_ENVIADO");
    FILE *arquivo;
    if (ultimoComando >= 0 && enviado && (arquivo = fopen(enviado, "a")))
    {
        fprintf(arquivo, "%d:%lld=%.*s\n", ultimoComando, ultimoCampo, tamBuffer, buffer);
        fclose(arquivo);
    }
    ultimoComando = -1;
    if (proximo == NULL || *proximo == '\0')
        return 0;
    linha = proximo;
    proximo = strchr(linha, '\n');
    if (proximo) *proximo++ = '\0';
    igual = strchr(linha, '=');
    doisPontos = strchr(linha, ':');
    if (doisPontos && igual && doisPontos > igual) doisPontos = NULL;
    *comando = doisPontos ? atoi(linha) : 0;
    *tipoCampo = strtoll(doisPontos ? doisPontos + 1 : linha, NULL, 10);
    *tamMinimo = *tamMaximo = 0;
    strncpy(buffer, igual ? igual + 1 : "", tamBuffer - 1);
    ultimoComando = *comando;
    ultimoCampo = *tipoCampo;
    return 10000;
}

int FinalizaFuncaoSiTefInterativo(short confirma, const char *cupom, const char *data, const char *hora, const char *paramAdic)
{
    return 0;
}
