/*
 * Checks the library's managed parts through their public classes: CSV and XML documents read from
 * files and text, written back and read again; rectangle and 3D transforms moving their children;
 * sorting of four points into named corners; a multicast event wrapper; and file logs. TempFile
 * gives each test its own fresh folder, so the tests share no files or state and need no order.
 */
using System;
using System.IO;
using System.Text;
using JALTANIA;
using JALTANIA.Doc;
using JALTANIA.Drawing;
using JALTANIA.Math;
using JALTANIA.Utility;
using Xunit;

// L2–L7: the managed jobs of JALTANIA, through its public classes.
public class LibraryTests
{
    /// <summary>
    /// Every call makes a new temporary subdirectory, so equal names in different tests never meet;
    /// the folders are left in place afterwards.
    /// </summary>
    static string TempFile(string name) => Path.Combine(Directory.CreateTempSubdirectory().FullName, name);

    [Fact]
    public void Csv_ReadsSetsWritesAndReadsBack()
    {
        string file = TempFile("t.csv");
        // The input mixes a CRLF and a LF line end, quotes a field that holds a comma and has no
        // final line break; the assertion below shows these make 3 rows of 2 columns.
        File.WriteAllText(file, "id,name\r\n1,\"Doe, J\"\n2,Ann");
        CSVDoc doc = CSVDoc.ReadFile(file);
        Assert.Equal((3, 2), (doc.rowCount, doc.coloumCount));
        // Indexing is [column, row]: doc[1, 1] is the second cell of the second line, so the
        // quoted comma stays inside one value.
        Assert.Equal("Doe, J", doc[1, 1]);
        Assert.Equal("Ann", doc[1, 2]);
        // Replaces "2" in the first column of the third row; the round trip below shows the new
        // value in row-major order.
        doc[0, 2] = "7";
        doc.WriteCSV(',', out string text);
        CSVDoc again = new CSVDoc();
        again.ReadCSV(text, ',');
        Assert.Equal((3, 2), (again.rowCount, again.coloumCount));
        // GetCSVItems returns the cells row by row, left to right, so the six values follow the
        // file's reading order.
        Assert.Equal(new[] { "id", "name", "1", "Doe, J", "7", "Ann" }, Array.ConvertAll(again.GetCSVItems(), i => i.value));
        again[1, 2] = "x\ny";
        again.WriteCSV(',', out text);
        // A value holding a newline comes back as one cell, and the appended "a," lands on a
        // fourth row with an empty second cell, so the written text ends with a line break.
        again.ReadCSV(text + "a,", ',');
        Assert.Equal((4, 2, "x\ny", ""), (again.rowCount, again.coloumCount, again[1, 2], again[1, 3]));
        // ReadCSV replaces what the document held; short rows are padded to the widest row, so the
        // blank line gives three empty cells and "d" is followed by two empty ones.
        again.ReadCSV("a,b,c\n\nd", ',');
        Assert.Equal((3, 3, "", "d", ""), (again.rowCount, again.coloumCount, again[0, 1], again[0, 2], again[2, 2]));
        again.ReadCSV("x", ',');
        Assert.Equal((1, 1), (again.rowCount, again.coloumCount));
    }

    [Fact]
    public void Xml_ReadsFindsWritesAndReadsBack()
    {
        string file = TempFile("t.xml");
        // The declaration, an attribute on the root, two same-named children and a self-closing
        // element between them are all parsed from this one line.
        File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root a=\"1\"><item id=\"x\">A</item><empty/><item id=\"y\">B</item></root>");
        SimpleXMLDoc doc = new SimpleXMLDoc(file);
        Assert.Equal("1.0", doc.xmlDeclare.version);
        SimpleXMLNode root = doc["root"];
        Assert.Equal("1", root.FindAttribute("a").content);
        // FindChilds searches only the node's direct children, while FindNodes is called on the
        // document and returns both items in file order.
        Assert.Equal(2, root.FindChilds("item").Length);
        Assert.Equal("y", doc.FindNodes("item")[1].FindAttribute("id").content);
        Assert.NotNull(root["empty"]);
        SimpleXMLDoc again = new SimpleXMLDoc();
        again.Read(doc.WriteToText());
        // Children are also indexed by position: 0 is item x, 1 the self-closing empty, 2 item y,
        // which holds "B".
        Assert.Equal("B", again["root"][2].content);
        Assert.Equal(3, again["root"].childs.Count);
        // Attribute values holding "!", "?" and "=" must not end the tag or the value; Read also
        // replaces the earlier content.
        doc.Read("<root><msg text=\"Menang!\" a=\"1\"/><a href=\"page?id=7\"/></root>");
        Assert.Equal("1", doc["root"]["msg"].FindAttribute("a").content);
        Assert.Equal("page?id=7", doc["root"]["a"].FindAttribute("href").content);
        // combinedContent joins the node's own text and its children's text in document order: A,
        // X, B, Y, C, Z, D.
        doc.Read("<p>A<x>X</x>B<y>Y</y>C<z>Z</z>D</p>");
        Assert.Equal("AXBYCZD", doc["p"].combinedContent);
        // A DOCTYPE line is passed over, and attributes split by newlines and tabs are still read.
        doc.Read("<!DOCTYPE r><r><item\n\tid=\"x\"\n\tname=\"y\"/></r>");
        SimpleXMLNode item = doc["r"]["item"];
        Assert.Equal(("x", "y"), (item.FindAttribute("id").content, item.FindAttribute("name").content));
        doc.Read("<single/>");
        Assert.Equal("single", doc[0].name);
        // A new, empty document still writes a declaration, with "UTF-8" in upper case.
        Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"", new SimpleXMLDoc().WriteToText());
    }

    [Fact]
    public void RectTransform_AnchorsTranslateResizeBoundsCorners()
    {
        RectTransform rt = new RectTransform();
        rt.Resize(10, 10, false);
        rt.Translate(new Vector2(5, 5));
        // MiddleMid keeps the centre fixed: a 10x10 rect at (5, 5) has its centre at (10, 10), so
        // 20x30 around it starts at (0, -5).
        rt.anchor = AnchorPoint.MiddleMid;
        rt.size = new Vector2(20, 30);
        Assert.Equal(new Rectf(0, -5, 20, 30), rt.rect);
        // BottomRight keeps the right edge x = 20 and the edge at y = 25 of the rect above fixed,
        // so a 10x10 size starts at (10, 15).
        rt.anchor = AnchorPoint.BottomRight;
        rt.size = new Vector2(10, 10);
        Assert.Equal(new Rectf(10, 15, 10, 10), rt.rect);
        RectTransform child = new RectTransform();
        child.Resize(5, 5, false);
        child.Translate(100, 100, false);
        rt.AddChild(child);
        // With true the move also carries children: the rect goes to (11, 16) and the child from
        // (100, 100) to (101, 101).
        rt.Translate(1, 1, true);
        Assert.Equal(new Vector2(101, 101), child.position);
        // The bound spans the rect and its child: from (11, 16) to the child's far corner 101 + 5
        // = 106 on each axis.
        Rectf bound = rt.GetBound();
        Assert.Equal((11f, 16f, 106f, 106f), (bound.x, bound.y, bound.xMax, bound.yMax));
        // Corner 2 is the far corner of the rect itself, (11 + 10, 16 + 10), without the child.
        Assert.Equal(new Vector2(21, 26), rt.GetCorner()[2]);
        RectTransform frac = new RectTransform();
        frac.Resize(10.5f, 10, false);
        frac.Translate(0.5f, 0.25f, false);
        // Fractional sizes and offsets come back unrounded in the bound.
        Assert.Equal(new Rectf(0.5f, 0.25f, 10.5f, 10), frac.GetBound());
    }

    [Fact]
    public void Transform_PositionCarriesChildren()
    {
        JALTANIA.Drawing.Transform parent = new JALTANIA.Drawing.Transform(), child = new JALTANIA.Drawing.Transform();
        parent.childs.Add(child);
        // Setting the parent's position moves its child along, so the child's coordinates match
        // the new values.
        parent.position = new Vector3(1, 2, 3);
        Assert.Equal((1f, 2f, 3f), (child.position.x, child.position.y, child.position.z));
    }

    [Fact]
    public void PerspectiveCorner_FromPoints()
    {
        // The points come unordered: the two with the larger y become the upper corners, and
        // within each pair the smaller x is the left one.
        PerspectiveCorner c = PerspectiveCorner.FromPoints(new[] { new Point2D(1, 1), new Point2D(9, 2), new Point2D(2, 8), new Point2D(8, 9) });
        Assert.Equal(new Vector2(2, 8), c.UpperLeft);
        Assert.Equal(new Vector2(8, 9), c.UpperRight);
        Assert.Equal(new Vector2(1, 1), c.BottomLeft);
        Assert.Equal(new Vector2(9, 2), c.BottomRight);
    }

    [Fact]
    public void EventExecutor_Multicasts()
    {
        int sum = 0;
        Action<int, int> add = (a, b) => sum += a + b;
        EventExecutor<int, int> e = new EventExecutor<int, int>();
        e += add;
        e += (a, b) => sum += a * b;
        // Both handlers run, giving 5 + 6 = 11; after add is removed only the product runs, adding
        // 1 for 12, with one handler left.
        e.Invoke(2, 3);
        e -= add;
        e.Invoke(1, 1);
        Assert.Equal((12, 1), (sum, e.eventCount));
    }

    [Fact]
    public void Logs_WriteChosenEncodingAndSeverity()
    {
        string file = TempFile("a.log");
        Log log = new Log(file, true, Log.encodingMode.UTF8);
        log.Write("héllo");
        // The first six bytes are the UTF-8 byte-order mark, then 'h', then the two-byte form of
        // é.
        Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF, (byte)'h', 0xC3, 0xA9 }, File.ReadAllBytes(file)[..6]);
        Assert.Equal(Log.encodingMode.UTF8, log.EncodingMode);
        // WriteNew replaces the file's content with the given lines in the new encoding, each
        // ending in a newline.
        log.WriteNew(new[] { "x" }, Log.encodingMode.ASCII);
        Assert.Equal("x" + Environment.NewLine, File.ReadAllText(file, Encoding.ASCII));
        string other = TempFile("b.log");
        File.WriteAllLines(other, new[] { "b" });
        // Read on another file returns true and leaves that file as it was.
        Assert.True(log.Read(other));
        Assert.Equal(new[] { "b" }, File.ReadAllLines(other, Encoding.ASCII));

        string sev = TempFile("s.log");
        JALTANIALog j = new JALTANIALog(sev);
        // BeginProcess, the warning and EndProcess each write one line, so the warning is the
        // second line and the end of "Load" the third.
        j.BeginProcess("Load");
        j.Write("careful", LogType.Warning);
        j.EndProcess(false);
        string[] lines = File.ReadAllLines(sev);
        Assert.Contains("[WARNING]: careful", lines[1]);
        Assert.Contains("Load", lines[2]);
    }
}
