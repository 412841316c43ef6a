using System;
using System.IO;
using System.Text;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    public class MetastockTickerRecordTests
    {
        private static void WriteRecord(BinaryWriter writer, int rank, string exchange, uint start, uint end, string symbol)
        {
            writer.Write(rank);
            writer.Write(new byte[3]);
            writer.Write(2);
            writer.Write(new byte[2]);
            writer.Write(Encoding.ASCII.GetBytes(exchange.PadRight(16, '\0')));
            writer.Write(new byte[2]);
            writer.Write(start);
            writer.Write(end);
            writer.Write(new byte[3]);
            writer.Write(Encoding.ASCII.GetBytes(symbol.PadRight(14, ' ')));
            writer.Write(new byte[3]);
        }

        [Fact]
        public void ConsecutiveTickerRecordsAreReadFromTheMasterFile()
        {
            var bytes = new MemoryStream();
            using (var writer = new BinaryWriter(bytes, Encoding.ASCII, leaveOpen: true))
            {
                WriteRecord(writer, 1, "ASX", 1230415u, 991231u, "BHP");
                WriteRecord(writer, 2, "NYSE", 0u, 1240102u, "IBM");
            }
            bytes.Position = 0;

            using (var reader = new RecordReader(bytes))
            {
                TickerRecord first = TickerRecord.ReadFrom(reader);
                TickerRecord second = TickerRecord.ReadFrom(reader);

                Assert.Equal("BHP", first.TickerSymbol);
                Assert.Equal("ASX", first.GetExchangeCode());
                Assert.Equal(new DateTime(2023, 4, 15), first.GetStartDate());
                Assert.Equal(new DateTime(1999, 12, 31), first.GetEndDate());
                Assert.Equal("IBM", second.TickerSymbol);
                Assert.Equal(2, second.GetSortRank());
                Assert.Equal(new DateTime(1910, 1, 1), second.GetStartDate());
                Assert.Equal(new DateTime(2024, 1, 2), second.GetEndDate());
            }
        }
    }
}
