using System;
using System.Threading;
using PortfolioManager.ImportTransaction.Core;
using Xunit;

namespace PortfolioManager.Tests.Import
{
    /// <summary>
    /// The import wizard's script source: the text a source file evaluates to.
    /// </summary>
    public class TransactionImportTests
    {
        [Fact]
        public void AScriptSourceGivesTheTextItsFileEvaluatesTo()
        {
            string path = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(path, "var header = 'Type;Code';\nheader");

                var text = new FileCsvSourcePlugin(path).GetCsvText(CancellationToken.None, _ => { });
                Assert.Equal("Type;Code", text.Value);
            }
            finally
            {
                System.IO.File.Delete(path);
            }

            var missing = new FileCsvSourcePlugin(path).GetCsvText(CancellationToken.None, _ => { });
            Assert.Equal(Views.ResultKind.Error, missing.ResultType);
        }
    }
}
