// Stand-in for the Crystal Reports runtime's report engine (CrystalDecisions.CrystalReports.Engine):
// the report renderer is a host program and is not rebuilt. A report keeps its file, its print
// options and its data; a placeholder report file has no report objects.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        internal string FileName;
        internal object DataSource;

        public PrintOptions PrintOptions { get; } = new PrintOptions();
        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        public void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("Report file not found.", filename);
            FileName = filename;
        }

        public void SetDataSource(object dataSource)
        {
            DataSource = dataSource;
        }
    }

    public class PrintOptions
    {
        public PaperOrientation PaperOrientation { get; set; }
    }

    public class ReportDefinition
    {
        public List<ReportObject> ReportObjects { get; } = new List<ReportObject>();
    }

    public class ReportObject
    {
        public string Name { get; set; }
        public int Top { get; set; }
        public int Height { get; set; }
    }

    public class TextObject : ReportObject
    {
        public Font Font { get; set; }
    }

    public class FieldObject : ReportObject
    {
        public Font Font { get; set; }
    }
}
