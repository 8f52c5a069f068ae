/*
 * Prints plain text by wrapping it in a single-run FlowDocument with 100-unit padding on every
 * side, then showing the standard print dialog.
 */
using System.Windows.Documents;
using System.Windows.Controls;
using Torritix.CommonFramework.Logging;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    public static class PrintService
    {
        public static void Print(string text, string printCaption)
        {
            FlowDocument flow = new FlowDocument(
                new Paragraph(
                    new Run(text)));

            flow.PagePadding = new Thickness(100);
            Log.Write(LogLevelEnum.Error, "RPOSIT-PRN1", "Prepairing print");
            PrintDialog dialog = new PrintDialog();
            // ShowDialog returns a nullable bool, so a cancel (false) or a null result prints
            // nothing.
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintDocument(((IDocumentPaginatorSource)flow).DocumentPaginator, printCaption);
            }
        }
    }
}
