using System;
using System.IO;
using System.Text;
using Xunit;

namespace PortfolioManager.Tests.Feeds
{
    public class SecurityCatalogTests
    {
        // The user master file wins over the plain one: its tickers are loaded and sorted by title.
        [Fact]
        public void UserMasterFileIsLoadedSorted()
        {
            var dir = Directory.CreateTempSubdirectory("catalog").FullName;
            try
            {
                File.WriteAllBytes(Path.Combine(dir, FileNames.Data.Path), new byte[56]);
                using (var w = new BinaryWriter(File.Create(Path.Combine(dir, FileNames.UserData.Path))))
                {
                    w.Write(2);
                    w.Write(new byte[146]);
                    WriteRecord(w, "MSFT");
                    WriteRecord(w, "AAPL");
                }

                var catalog = new SecurityCatalog(dir);

                Assert.Equal(new[] { "AAPL", "MSFT" }, catalog.GetTickerSymbols());
                Assert.True(catalog.ContainsTicker("msft"));
                Assert.False(catalog.ContainsTicker("IBM"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private static void WriteRecord(BinaryWriter w, string symbol)
        {
            w.Write((byte)0);
            w.Write(Fixed(symbol, 15));
            w.Write(Fixed("Test", 46));
            w.Write(new byte[3]);
            w.Write(1);
            w.Write(new byte[37]);
            w.Write(20240102);
            w.Write(new byte[8]);
            w.Write(20241231);
            w.Write(new byte[30]);
        }

        private static byte[] Fixed(string text, int width)
        {
            var bytes = new byte[width];
            Encoding.ASCII.GetBytes(text).CopyTo(bytes, 0);
            return bytes;
        }
    }
}
