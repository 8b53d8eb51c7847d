using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;
using Xunit.Abstractions;
using ValleTor.Models.Configuration;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Pressurize;

namespace Belrador.Tests.ValleTor
{
    public class ProbeTests
    {
        readonly ITestOutputHelper o; public ProbeTests(ITestOutputHelper o) { this.o = o; }
        void Try(string n, Action a) { try { a(); o.WriteLine(n + ": ok"); } catch (Exception e) { var x=e; while(x.InnerException!=null) x=x.InnerException; o.WriteLine(n + ": " + e.GetType().Name + " " + e.Message+" / "+x.GetType().Name+" "+x.Message); } }
        [Fact]
        public void Probe()
        {
            Try("configxml", () => { var m = new ConfigurationModel(); var s = new XmlSerializer(typeof(ConfigurationModel)); var w = new StringWriter(); s.Serialize(w, m); o.WriteLine(w.ToString().Substring(0, Math.Min(3000, w.ToString().Length))); });
            Try("methodxml", () => { var m = new MethodModel(); var s = new XmlSerializer(typeof(MethodModel)); var w = new StringWriter(); s.Serialize(w, m); o.WriteLine(w.ToString().Substring(0, Math.Min(1500, w.ToString().Length))); });
            Try("global::ValleTor.Modules.SystemConfiguration.Models.SystemConfigurationModel", () => { var s = new XmlSerializer(typeof(global::ValleTor.Modules.SystemConfiguration.Models.SystemConfigurationModel)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Modules.SystemConfiguration.Models.SystemConfigurationModel()); o.WriteLine(w.ToString()); });
            Try("global::ValleTor.Models.Configuration.InstrumentOverrideModel", () => { var s = new XmlSerializer(typeof(global::ValleTor.Models.Configuration.InstrumentOverrideModel)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Models.Configuration.InstrumentOverrideModel()); o.WriteLine(w.ToString()); });
            Try("global::ValleTor.Modules.SamplerQA.Models.SamplerQAModel", () => { var s = new XmlSerializer(typeof(global::ValleTor.Modules.SamplerQA.Models.SamplerQAModel)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Modules.SamplerQA.Models.SamplerQAModel()); o.WriteLine(w.ToString()); });
            Try("global::ValleTor.Models.SystemLog.SystemLog", () => { var s = new XmlSerializer(typeof(global::ValleTor.Models.SystemLog.SystemLog)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Models.SystemLog.SystemLog()); o.WriteLine(w.ToString()); });
            Try("global::ValleTor.Models.Flush.FlushModel", () => { var s = new XmlSerializer(typeof(global::ValleTor.Models.Flush.FlushModel)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Models.Flush.FlushModel()); o.WriteLine(w.ToString()); });
            Try("global::ValleTor.Models.Instruments.CalibrationModel", () => { var s = new XmlSerializer(typeof(global::ValleTor.Models.Instruments.CalibrationModel)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Models.Instruments.CalibrationModel()); o.WriteLine(w.ToString()); });
            Try("global::ValleTor.Models.Reports.ReportModel", () => { var s = new XmlSerializer(typeof(global::ValleTor.Models.Reports.ReportModel)); var w = new StringWriter(); s.Serialize(w, new global::ValleTor.Models.Reports.ReportModel()); o.WriteLine(w.ToString()); });
            Try("pressurize", () => { var p = new PressurizeViewModel(); o.WriteLine(p.PressurizeErrorHandler.GetHighestPriorityErrorMessage()); });
            Try("settings", () => o.WriteLine(global::ValleTor.Properties.Settings.Default.MaxPSI.ToString()));
        }
    }
}
