using System.Globalization;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Dalririo.Ponto.Mobile.Infra.Data.ValueConverters
{
    /// <summary>
    /// The legacy tables store numbers as decimals.
    /// </summary>
    public class LongConverter : ValueConverter<long, decimal>
    {
        public LongConverter() : base(v => v, v => (long)v) { }
    }

    public class IntConverter : ValueConverter<int, decimal>
    {
        public IntConverter() : base(v => v, v => (int)v) { }
    }

    /// <summary>
    /// Dates as decimal yyyyMMdd; 0 stands for an empty date (DateTime.MinValue).
    /// </summary>
    public class DateConverter : ValueConverter<DateTime, decimal>
    {
        public DateConverter() : base(v => ParaDecimal(v), v => ParaData(v)) { }

        private static decimal ParaDecimal(DateTime data)
            => data == DateTime.MinValue ? 0 : data.Year * 10000 + data.Month * 100 + data.Day;

        private static DateTime ParaData(decimal valor)
            => valor == 0 ? DateTime.MinValue : DateTime.ParseExact(((long)valor).ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Times of day as decimal HHmmss.
    /// </summary>
    public class TimeConverter : ValueConverter<TimeSpan, decimal>
    {
        public TimeConverter() : base(v => v.Hours * 10000 + v.Minutes * 100 + v.Seconds, v => ParaHora(v)) { }

        private static TimeSpan ParaHora(decimal valor)
            => new((int)valor / 10000, (int)valor / 100 % 100, (int)valor % 100);
    }

    /// <summary>
    /// 'S' for true and 'N' for false, the values of Permissao.
    /// </summary>
    public class BoolToCharConverter : ValueConverter<bool, char>
    {
        public BoolToCharConverter() : base(v => v ? 'S' : 'N', v => v == 'S') { }
    }

    public class BoolToIntConverter : ValueConverter<bool, int>
    {
        public BoolToIntConverter() : base(v => v ? 1 : 0, v => v == 1) { }
    }
}
