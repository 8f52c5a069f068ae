/*
 * Writes DataTable sections into a new .xlsx workbook with the OpenXML SDK, creating one worksheet
 * per section and naming it after the section. ExportSection carries a sheet name, a table and
 * option flags; SaveSpreadsheetFile walks the sections in order and streams each table into its
 * own worksheet part with an OpenXmlWriter. A header row of column names is written first only
 * when the IncludeHeaders flag is set. Every cell is written as a string, and the workbook is
 * saved when the document is disposed at the end of the using block.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Data;

namespace Torritix.Command.vProOutOfBand.Core
{
    public class ExportSection
    {
        public ExportSection()
        {
            // Starting at None means headers are left out unless the caller adds IncludeHeaders.
            Options = ExportOptions.None;
        }

        public string Name { get; set; }

        public DataTable Data { get; set; }

        public ExportOptions Options { get; set; }
        
    }

    public class Export
    {
        public void SaveSpreadsheetFile(string path, IEnumerable<ExportSection> list)
        {
            using (SpreadsheetDocument xl = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wb = xl.AddWorkbookPart();
                wb.Workbook = new Workbook();
                var sheets = wb.Workbook.AppendChild(new Sheets());

                // Sheet ids count up from 1 in list order, so the third section gets id 3.
                uint sheetId = 1;
                foreach (var sect in list)
                {
                    var part = wb.AddNewPart<WorksheetPart>();
                    // This relationship id is what ties the Sheet entry in the workbook to the
                    // worksheet part that holds its data.
                    var sheetPartId = xl.WorkbookPart.GetIdOfPart(part);
                    Sheet sheet = new Sheet() { Id = sheetPartId, SheetId = sheetId++, Name = sect.Name };
                    sheets.Append(sheet);
                    // The writer streams XML straight into the part, so every start element has to
                    // be closed in reverse order: Row inside SheetData inside Worksheet.
                    var wr = OpenXmlWriter.Create(part);
                    wr.WriteStartElement(new Worksheet());
                    wr.WriteStartElement(new SheetData());

                    if (sect.Options.HasFlag(ExportOptions.IncludeHeaders))
                    {
                        wr.WriteStartElement(new Row());
                        foreach (DataColumn column in sect.Data.Columns)
                        {
                            wr.WriteElement(new Cell()
                            {

                                CellValue = new CellValue(column.ColumnName),
                                DataType = CellValues.String
                            });
                        }
                        wr.WriteEndElement();
                    }


                    foreach (DataRow row in sect.Data.Rows)
                    {
                        wr.WriteStartElement(new Row());
                        // Cells get no cell reference, so each value lands in the next column in
                        // ItemArray order.
                        for (int i = 0; i < row.ItemArray.Length; i++)
                        {
                            CellValues ctype = CellValues.String;
                            // Convert.ToString turns DBNull into an empty string, and it turns
                            // numbers and dates into text, so Excel shows them as text and not as
                            // numeric cells.
                            string colVal =   Convert.ToString(row.ItemArray[i]);

                            wr.WriteElement(new Cell()
                            {

                                CellValue = new CellValue(colVal),
                                DataType = ctype
                            });
                        }
                        wr.WriteEndElement();

                    }
                    // The first call closes SheetData and the second closes Worksheet, and Close
                    // then finishes this part before the next section starts.
                    wr.WriteEndElement();
                    wr.WriteEndElement();
                    wr.Close();
                }

            }
        }
    }
}
