/*
 * Parses delimited text into a grid of string cells and writes it back out. Cells live in one flat
 * row-major list, items, with m_maxX cells per row and m_maxY rows. ReadCSV sets both sizes and
 * pads short rows, so the indexer, GetCSVItems and WriteCSV can all find cell (x, y) at x + y *
 * m_maxX. ReadFile is the file entry point and always parses with a comma. Quoted cells may hold
 * delimiters, line breaks and doubled quotes; ReadCSV unescapes them and WriteCSV escapes them
 * again.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JALTANIA.Doc
{
    public class CSVDoc
    {
        /// <summary>
        /// Flat row-major cell store; once ReadCSV has padded it, row y occupies indices y * m_maxX
        /// up to (y + 1) * m_maxX - 1.
        /// </summary>
        List<string> items = new List<string>();
        /// <summary>
        /// Both sizes are -1 on a document made with the parameterless constructor, so rowCount and
        /// coloumCount report -1 until ReadCSV or the sizing constructor sets them.
        /// </summary>
        int m_maxX = -1;
        int m_maxY = -1;
        /// <summary>
        /// 表格行数
        /// </summary>
        public int rowCount { get { return m_maxY; } }
        /// <summary>
        /// 表格列数
        /// </summary>
        public int coloumCount { get { return m_maxX; } }
        /// <summary>
        /// x is the column and y the row; e.g. in a 3-column document, [1, 2] reads items[1 + 2 *
        /// 3] = items[7].
        /// </summary>
        public string this[int x, int y]
        {
            get { return items[x + y * m_maxX]; }
            set
            {
                items[x + y * m_maxX] = value;
            }
        }

        public CSVDoc() { }
        /// <summary>
        /// Builds a rows × columns grid with every cell null; WriteCSV prints null cells as empty
        /// fields.
        /// </summary>
        public CSVDoc(int rowCapacity, int coloumCapacity)
        {
            items = new List<string>();
            for (int i = 0; i < rowCapacity * coloumCapacity; i++)
            {
                items.Add(null);
            }
            m_maxX = coloumCapacity;
            m_maxY = rowCapacity;
        }

        /// <summary>
        /// Reads the whole file at once and parses it with ',' as delimiter; exceptions from
        /// File.ReadAllText reach the caller.
        /// </summary>
        public static CSVDoc ReadFile(string FilePath)
        {
            string context = File.ReadAllText(FilePath);
            CSVDoc cSVDoc = new CSVDoc();
            cSVDoc.ReadCSV(context, ',');
            return cSVDoc;
        }

        /// <summary>
        /// Wraps every cell with its column and row, in the same row-major order as items, so entry
        /// k has x = k % coloumCount and y = k / coloumCount.
        /// </summary>
        public CSVItem[] GetCSVItems()
        {
            CSVItem[] cSVItems = new CSVItem[items.Count];
            for (int j = 0; j < m_maxY; j++)
            {
                for (int i = 0; i < m_maxX;i++)
                {
                    cSVItems[i + j * m_maxX] = new CSVItem(i, j, items[i + j * m_maxX]);
                }
            }
            return cSVItems;
        }

        /// <summary>
        /// Single pass over the text. start marks where the current cell began, currentMaxX counts
        /// the delimiters seen in the current row (the current cell's column), and decorated is
        /// true inside a quoted cell, where delimiters and line breaks stay as text. Each finished
        /// row records its cell count in rowSizes for the padding step. Always returns true; empty
        /// text gives 0 rows and 0 columns, because m_maxX goes from -1 to 0.
        /// </summary>
        public bool ReadCSV(string text, char delimitter)
        {
            // Resetting to -1 lets any first row's counts, which are at least 0, win the maximum
            // checks below.
            items.Clear();
            m_maxX = -1;
            m_maxY = -1;
            List<int> rowSizes = new List<int>();
            int currentMaxX = 0;
            int currentMaxY = 0;
            int length = text.Length;
            int start = 0;
            bool decorated = false;
            for (int i = 0; i < length; i++)
            {
                char printChar = text[i];
                if (printChar == '\"')
                {
                    // A quote outside a quoted cell opens one; the cell text starts after the
                    // quote, so the quote itself is dropped.
                    if (!decorated)
                    {
                        decorated = true;
                        start = i + 1;
                        continue;
                    }
                    else
                    {
                        // Inside a quoted cell, a quote closes it only when followed by the
                        // delimiter, a line break or the end of text. Any other quote, such as the
                        // first of a doubled pair, stays in the cell text and is unescaped when
                        // the cell is added.
                        bool quoteEndsCell = i + 1 < length && text[i + 1] == delimitter;
                        bool quoteEndsRow = i + 1 >= length || text[i + 1] == '\r' || text[i + 1] == '\n';
                        if (quoteEndsCell || quoteEndsRow)
                        {
                            // Doubled quotes collapse to one, e.g. the raw text a""b becomes a"b.
                            items.Add(text.Substring(start, i - start).Replace("\"\"","\""));
                            if (quoteEndsCell)
                            {
                                currentMaxX++;
                            }
                            else if (quoteEndsRow)
                            {
                                currentMaxY++;
                                if (currentMaxX > m_maxX)
                                {
                                    m_maxX = currentMaxX;
                                }
                                rowSizes.Add(currentMaxX + 1);
                                currentMaxX = 0;
                                // For a CRLF ending this skips the '\r', so the i++ below lands on
                                // '\n' and the next cell starts after the whole line break.
                                if (i + 1 < length && text[i + 1] == '\r') i++;
                            }                            
                            decorated = false;

                            // Steps over the delimiter or line-break character that closed the
                            // cell, so the unquoted branches below never see it. At end of text,
                            // start becomes length + 1, so the trailing-row check adds nothing.
                            i++;
                            start = i + 1;
                            continue;
                        }
                    }
                }

                if (printChar==delimitter && !decorated)
                {
                    currentMaxX++;
                    items.Add(text.Substring(start, i - start));
                    start = i+1;
                }
                if (printChar == '\n' && !decorated)
                {

                    currentMaxY++;
                    // Drops the '\r' of a CRLF ending from the last cell; the i > start guard
                    // keeps an empty cell from reaching back before its own start.
                    int end = (i > start && text[i - 1] == '\r') ? i - 1 : i;
                    items.Add(text.Substring(start, end - start));
                    if (currentMaxX > m_maxX)
                    {
                        m_maxX = currentMaxX;
                    }
                    // rowSizes holds cells per row, which is delimiters + 1; e.g. the row a,b
                    // records 2.
                    rowSizes.Add(currentMaxX + 1);
                    currentMaxX = 0;
                    
                    start = i + 1;
                }
            }

            // A last line without a newline still makes a row, also when it ends in an empty cell.
            if (start < length || currentMaxX > 0)
            {
                currentMaxY++;
                // When a quote is never closed, decorated stays set to the end, and this adds all
                // text after the opening quote as one cell, with doubled quotes left as they are.
                items.Add(text.Substring(start));
                rowSizes.Add(currentMaxX + 1);
                if (currentMaxX > m_maxX)
                {
                    m_maxX = currentMaxX;
                }
            }
            if (currentMaxY > m_maxY)
            {
                m_maxY = currentMaxY;
            }
            // m_maxX held the largest delimiter count, and adding one turns it into the column
            // count; e.g. rows a,b and c give 1, then 2.
            m_maxX++;
            // Short rows are padded with empty cells, so every row holds coloumCount cells.
            for (int r = rowSizes.Count - 1, end = items.Count; r >= 0; end -= rowSizes[r], r--)
            {
                for (int k = rowSizes[r]; k < m_maxX; k++) items.Insert(end, "");
            }
            return true;
        }

        /// <summary>
        /// Writes each row as its cells joined by the delimiter and closes it with AppendLine, so
        /// rows end in Environment.NewLine. Empty or null cells print as empty fields. Always
        /// returns true; with the -1 sizes of an unread document it writes nothing.
        /// </summary>
        public  bool WriteCSV(char delimitter, out string csvText)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int j = 0; j < m_maxY; j++)
            {
                for (int i=0;i<m_maxX; i++)
                {
                    string printItem = items[i + j * m_maxX];
                    if (!string.IsNullOrEmpty(printItem))
                    {
                        // Quotes are doubled before the check below, so any cell that had a quote
                        // is also wrapped; e.g. a"b is written as "a""b".
                        printItem = printItem.Replace("\"", "\"\"");
                        if (printItem.Contains("\"") || printItem.Contains(delimitter.ToString()) || printItem.Contains("\n"))
                        {
                            printItem = "\"" + printItem + "\"";
                        }
                    }
                    
                    if (i == m_maxX - 1)
                    {
                        stringBuilder.Append(printItem);
                    }
                    else
                    {
                        stringBuilder.Append(printItem + delimitter);
                    }
                }
                stringBuilder.AppendLine();
            }
            csvText = stringBuilder.ToString();
            return true;
        }
    }


    /// <summary>
    /// One cell as handed out by GetCSVItems: its text with its column x and row y.
    /// </summary>
    public struct CSVItem {
        public string value;
        public int x;
        public int y;

        public CSVItem(int x,int y,string value)
        {
            this.x = x;
            this.y = y;
            this.value = value;
        }
    }
}
