/*
 * Declares data access for int-keyed PagamentoExterno records, adding status, lazy and unfinished
 * lookups, an original-reference reset and a deletion taking a day count.
 */
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;

namespace BO.GartaFen.DAO
{
    public interface IPagamentoExternoDAO : IDAO<PagamentoExterno, int>
    {
        PagamentoExterno GetByStatus(PagamentoExternoStatus pagamentoExternoStatus);
        PagamentoExterno GetByIdLazy(int pagamentoExternoId);
        PagamentoExterno GetNaoFinalizado();
        int UpdatePagamentoExternoOriginalToNull(int pagamentoExternoOriginalId);
        int DeleteAntigos(int maiorQueQuantidadeDias);
    }
}
