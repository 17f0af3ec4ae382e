/*
 * Read-only company data with registration number, configuration, extra information and address,
 * plus small value types that format registration numbers and postal codes as masked strings.
 */
namespace Dalririo.Ponto.Mobile.Domain.Entities
{
    public class Empresa
    {
        public const string NomeTabela = "EMP001";

        public long Id { get; }
        public NumeroInscricao NumeroInscricao { get; }
        public ConfiguracaoEmpresa ConfiguracaoEmpresa { get; }
        public InformacaoAdicionalEmpresa InformacaoAdicional { get; }

        public string Nome { get; }
        public Endereco Endereco { get; } = new Endereco();
    }

    public class NumeroInscricao
    {
        public int TipoInscricao { get; }
        public long Numero { get; }

        public override string ToString()
        {
            // TipoInscricao 1 selects the 14-digit mask, e.g. 12345678000195 gives
            // 12.345.678/0001-95; any other value uses the 11-digit mask.
            return TipoInscricao == 1 ? Numero.ToString(@"00\.000\.000\/0000\-00") : Numero.ToString(@"000\.000\.000\-00");
        }
    }

    public class Endereco
    {
        public string Rua { get; }
        public int Numero { get; }
        public string Bairro { get; }
        public Cep Cep { get; }
        public string Cidade { get; }
        public string Estado { get; }

    }

    public class Cep
    {
        public int PrimeiroCodigo { get; }
        public int SegundoCodigo { get; }
        /// <summary>
        /// Zero-pads both parts, e.g. 1310 and 100 give 01310-100.
        /// </summary>
        public string Valor { get { return string.Format("{0:00000}-{1:000}", PrimeiroCodigo, SegundoCodigo); } }

        public override string ToString()
        {
            return Valor;
        }
    }
}
