// Stand-in for Telerik Reporting (Telerik.Reporting; not served here). No reporting engine: a report, the object data
// source it names (type, method and parameters), the text boxes laid out in its items (name and value expression) and the
// instance source that hands a report to a viewer, as plain holders.
using System;
using System.Collections.ObjectModel;

namespace Telerik.Reporting
{
    public class Report
    {
        /// <summary>The data source the report reads, e.g. an ObjectDataSource.</summary>
        public object DataSource { get; set; }

        /// <summary>The items laid out in the report.</summary>
        public ReportItemCollection Items { get; } = new ReportItemCollection();
    }

    public class ReportItemBase
    {
        public string Name { get; set; }
    }

    public class TextBox : ReportItemBase
    {
        /// <summary>The text, or an expression such as "= Fields.CanisterId".</summary>
        public string Value { get; set; }
    }

    public class ReportItemCollection : Collection<ReportItemBase>
    {
        public void AddRange(ReportItemBase[] items)
        {
            foreach (ReportItemBase item in items)
            {
                Add(item);
            }
        }
    }

    public class ObjectDataSource
    {
        /// <summary>The object or type whose method supplies the data.</summary>
        public object DataSource { get; set; }

        /// <summary>The name of that method.</summary>
        public string DataMember { get; set; }

        /// <summary>The arguments passed to that method.</summary>
        public ObjectDataSourceParameterCollection Parameters { get; } = new ObjectDataSourceParameterCollection();
    }

    public class ObjectDataSourceParameterCollection : Collection<ObjectDataSourceParameter>
    {
    }

    public class ObjectDataSourceParameter
    {
        public ObjectDataSourceParameter()
        {
        }

        public ObjectDataSourceParameter(string name, Type type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; set; }

        public Type Type { get; set; }

        public object Value { get; set; }
    }

    public class InstanceReportSource
    {
        /// <summary>The report a viewer shows.</summary>
        public Report ReportDocument { get; set; }
    }
}
