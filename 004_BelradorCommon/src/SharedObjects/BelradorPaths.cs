/*
 * Maps named folder roles to fixed absolute folder strings on the C drive and makes sure those
 * folders exist. Each read-only property returns one of the private constants, so callers get a
 * path without repeating its layout. Create walks every constant through DoWork, which makes the
 * folder if it is missing. The properties only hand back strings and never touch the disk, so
 * Create has to run before code writes files under these folders. Every constant ends with a
 * backslash, so a file name can be appended by plain concatenation.
 */
using System.IO;

namespace Belrador.Common.SharedObjects
{
    /// <summary>
    /// Holds only const strings and no mutable state, so nothing needs to be set up before a
    /// property is read.
    /// </summary>
    public static class BelradorPaths
    {
        /// <summary>
        /// Drive root, checked first by Create; Directory.Exists is true for a drive that is
        /// present, so nothing is made for it.
        /// </summary>
        const string _Path0 = @"C:\";
        /// <summary>
        /// _Path1 and _Path2 hold the same string, so when Create reaches _Path2 the folder already
        /// exists and DoWork makes nothing.
        /// </summary>
        const string _Path1 = @"C:\SmartLabs\";
        const string _Path2 = @"C:\SmartLabs\";
        /// <summary>
        /// Common parent of every per-instrument data folder below it; DataFolder returns this
        /// value.
        /// </summary>
        const string _Path3 = @"C:\SmartLabs\Data\";
        const string _Path4 = @"C:\SmartLabs\Data\4600\";
        /// <summary>
        /// Sequences and Methods folders sit two levels below the data root; CreateDirectory builds
        /// the intermediate instrument folder too, so that folder exists after Create even where no
        /// constant names it.
        /// </summary>
        const string _Path5 = @"C:\SmartLabs\Data\7200\Sequences\";
        const string _Path6 = @"C:\SmartLabs\Data\7200\Methods\";
        const string _Path7 = @"C:\SmartLabs\Data\OS\Methods\";
        const string _Path8 = @"C:\SmartLabs\Data\OSPlus\Methods\";
        const string _Path9 = @"C:\SmartLabs\Data\OSPlus\Sequences\";

        /// <summary>
        /// Parent of the application folders in _Path11 to _Path14, _Path18, _Path19 and _Path32.
        /// </summary>
        const string _Path10 = @"C:\SmartLabs\Applications\";
        const string _Path11 = @"C:\SmartLabs\Applications\Belrador7200\";
        const string _Path12 = @"C:\SmartLabs\Applications\Belrador4700\";
        const string _Path13 = @"C:\SmartLabs\Applications\BelradorOS\";
        const string _Path14 = @"C:\SmartLabs\Applications\BelradorOSPlus\";
        /// <summary>
        /// _Path15 and _Path16 are per-instrument data parents that gain Methods, Configuration and
        /// other subfolders further down the list.
        /// </summary>
        const string _Path15 = @"C:\SmartLabs\Data\4700\";
        const string _Path16 = @"C:\SmartLabs\Data\3100\";
        const string _Path17 = @"C:\SmartLabs\Data\5400\";
        const string _Path18 = @"C:\SmartLabs\Applications\Belrador3100\";
        const string _Path19 = @"C:\SmartLabs\Applications\Belrador5400\";
        /// <summary>
        /// A leaf under the folder named by _Path25; Create reaches _Path20 before _Path25, and
        /// CreateDirectory makes the parent in the same call, so the later _Path25 check finds it
        /// present.
        /// </summary>
        const string _Path20 = @"C:\SmartLabs\Data\7200\LeakChecks\";
        
        /// <summary>
        /// _Path22 to _Path24 and _Path40 are subfolders of _Path15, the folder DataFolder4700
        /// returns.
        /// </summary>
        const string _Path22 = @"C:\SmartLabs\Data\4700\Methods\";
        const string _Path23 = @"C:\SmartLabs\Data\4700\Configuration\";
        const string _Path24 = @"C:\SmartLabs\Data\4700\Calibration\";
        const string _Path25 = @"C:\SmartLabs\Data\7200\";
        const string _Path26 = @"C:\SmartLabs\Data\OSPlus\";
        /// <summary>
        /// _Path27 is the parent of _Path28, _Path30, _Path31 and _Path44; CalibrationFlowProfessor
        /// returns _Path44 even though it is declared far from its siblings.
        /// </summary>
        const string _Path27 = @"C:\SmartLabs\Data\FlowProfessor\";
        const string _Path28 = @"C:\SmartLabs\Data\FlowProfessor\Methods\";
        /// <summary>
        /// _Path29 and _Path42 sit under _Path16, the folder DataFolder3100 returns.
        /// </summary>
        const string _Path29 = @"C:\SmartLabs\Data\3100\Methods\";
        const string _Path30 = @"C:\SmartLabs\Data\FlowProfessor\Configuration\";
        const string _Path31 = @"C:\SmartLabs\Data\FlowProfessor\FlowProfiles\";
        /// <summary>
        /// _Path32 is under the applications root, while _Path33 to _Path36 share one data folder
        /// that has no constant of its own.
        /// </summary>
        const string _Path32 = @"C:\SmartLabs\Applications\7650HS\";
        const string _Path33 = @"C:\SmartLabs\Data\7650HS\Configuration\";
        const string _Path34 = @"C:\SmartLabs\Data\7650HS\Methods\";
        const string _Path35 = @"C:\SmartLabs\Data\7650HS\Database\";
        const string _Path36 = @"C:\SmartLabs\Data\7650HS\Sequences\";
        /// <summary>
        /// _Path37 to _Path39 and _Path52 share one data folder that no constant names itself; it
        /// exists only because CreateDirectory makes parents.
        /// </summary>
        const string _Path37 = @"C:\SmartLabs\Data\5800\Sequences\";
        const string _Path38 = @"C:\SmartLabs\Data\5800\Methods\";
        const string _Path39 = @"C:\SmartLabs\Data\5800\Configuration\";
        const string _Path40 = @"C:\SmartLabs\Data\4700\Reports\";
        /// <summary>
        /// _Path41 and _Path56 share a data folder whose name differs from the one under _Path33 to
        /// _Path36, so Trays7650 and Configuration7650 point into a different folder from the
        /// 7650HS properties.
        /// </summary>
        const string _Path41 = @"C:\SmartLabs\Data\7650\Trays\";
        const string _Path42 = @"C:\SmartLabs\Data\3100\Configuration\";
        const string _Path43 = @"C:\SmartLabs\Data\7200\Configuration\";
        const string _Path44 = @"C:\SmartLabs\Data\FlowProfessor\Calibration\";
        /// <summary>
        /// _Path45 to _Path47 and _Path51 share one data folder with no constant of its own.
        /// </summary>
        const string _Path45 = @"C:\SmartLabs\Data\1900\Configuration\";
        const string _Path46 = @"C:\SmartLabs\Data\1900\Sequences\";
        const string _Path47 = @"C:\SmartLabs\Data\1900\Methods\";
        /// <summary>
        /// _Path48 to _Path50 share one parent that is only created as a side effect of creating
        /// them.
        /// </summary>
        const string _Path48 = @"C:\SmartLabs\Data\ESP2\Database\";
        const string _Path49 = @"C:\SmartLabs\Data\ESP2\Cocktails\";
        const string _Path50 = @"C:\SmartLabs\Data\ESP2\Methods\";
        const string _Path51 = @"C:\SmartLabs\Data\1900\Database\";
        const string _Path52 = @"C:\SmartLabs\Data\5800\Calibration\";
        const string _Path53 = @"C:\SmartLabs\Data\BelradorReportViewer\Configuration\";
        /// <summary>
        /// _Path54 and _Path55 share a parent that no constant names.
        /// </summary>
        const string _Path54 = @"C:\SmartLabs\Data\4200\Configuration\";
        const string _Path55 = @"C:\SmartLabs\Data\4200\Methods\";
        const string _Path56 = @"C:\SmartLabs\Data\7650\Configuration\";
        
        /// <summary>
        /// Each getter returns a compile-time constant, so reading it never depends on Create
        /// having run; only writing into the folder does.
        /// </summary>
        static public string Configuration7650
        {
            get { return _Path56;}
        }
        static public string Methods4200
        {
            get { return _Path55;}
        }
        static public string Configuration4200
        {
            get { return _Path54;}
        }
        static public string ConfigurationReportViewer
        {
            get { return _Path53;}
        }
        static public string Calibration5800
        {
            get{return _Path52;}
        }
        static public string Database1900
        {
            get { return _Path51; }
        }

        
        static public string MethodsESP2
        {
           get { return _Path50; }
        }
        static public string CocktailsESP2
        {
            get { return _Path49; }
        }
        static public string DatabaseESP2
        {
            get { return _Path48; }
        }
        static public string Methods1900
        {
            get { return _Path47; }
        }
        static public string Sequences1900
        {
            get { return _Path46; }
        }
        static public string Configuration1900
        {
            get { return _Path45; }
        }

        /// <summary>
        /// Returns _Path43, which shares its parent with _Path5, _Path6 and _Path20.
        /// </summary>
        static public string Configuration7200
        {
            get { return _Path43; }
        }

        static public string Configuration3100
        {
            get { return _Path42; }
        }
        static public string Trays7650
        {
            get { return _Path41; }
        }


        /// <summary>
        /// Returns _Path40, a subfolder of the folder DataFolder4700 returns.
        /// </summary>
        static public string Reports4700
        {
            get { return _Path40; }
        }

        static public string Configuration5800
        {
            get { return _Path39; }
        }
        static public string Methods5800
        {
            get { return _Path38; }
        }
        static public string Sequences5800
        {
            get { return _Path37; }
        }

        static public string Sequences7650HS
        {
            get { return _Path36; }
        }

        /// <summary>
        /// Returns _Path32 under the applications root; the other 7650HS properties all return
        /// folders under the data root.
        /// </summary>
        static public string Application7650HS
        {
            get { return _Path32; }
        }
        static public string Configuration7650HS
        {
            get { return _Path33; }
        }
        /// <summary>
        /// Returns _Path35, the Database subfolder, not the parent data folder shared by _Path33 to
        /// _Path36.
        /// </summary>
        static public string Data7650HS
        {
            get { return _Path35; }
        }
        static public string Methods7650HS
        {
            get { return _Path34; }
        }
        static public string FlowProfilesFlowProfessor
        {
            get { return _Path31; }
        }
        static public string ConfigurationFlowProfessor
        {
            get { return _Path30; }
        }
        /// <summary>
        /// Returns _Path44, declared apart from the other subfolders of _Path27.
        /// </summary>
        static public string CalibrationFlowProfessor
        {
            get { return _Path44; }
        }
        static public string Methods3100
        {
            get { return _Path29; }
        }
        static public string MethodsFlowProfessor
        {
            get { return _Path28; }
        }
        static public string DataFlowProfessor
        {
            get { return _Path27; }
        }
        static public string DataOSPlus
        {
            get { return _Path26; }
        }
        /// <summary>
        /// Returns _Path25, the parent of the folders behind Sequences7200, Methods7200,
        /// LeakCheck7200 and Configuration7200.
        /// </summary>
        static public string Data7200
        {
            get { return _Path25; }
        }
        static public string Calibration4700
        {
            get { return _Path24; }
        }
        static public string Configuration4700
        {
            get { return _Path23; }
        }
        static public string Methods4700
        {
            get { return _Path22; }
        }

    
      
        static public string LeakCheck7200
        {
            get { return _Path20; }
        }

        /// <summary>
        /// Returns _Path3, the parent of every data folder returned by the other properties.
        /// </summary>
        static public string DataFolder
        {
            get {return _Path3;}
        }
        /// <summary>
        /// Returns _Path4, a folder directly under the data root with no subfolders defined here.
        /// </summary>
        static public string DataFolder4600
        {
            get {return _Path4;}
        }
   
        static public string Sequences7200
        {
            get {return _Path5;}
        }
        
        static public string Methods7200
        {
            get {return _Path6;}
        }
        static public string MethodsOS
        {
            get {return _Path7;}
        }
        static public string MethodsOSPlus
        {
            get { return _Path8; }
        }
        static public string SequencesOSPlus
        {
            get { return _Path9; }
        }
        /// <summary>
        /// Returns _Path10, the parent of every folder returned by an Application property.
        /// </summary>
        static public string ApplicationFolder
        {
            get {return _Path10;}
        }
        static public string Application7200
        {
            get {return _Path11;}
        }
        static public string Application4700
        {
            get {return _Path12;}
        }
        static public string ApplicationOS
        {
            get {return _Path13;}
        }
        static public string ApplicationOSPlus
        {
            get {return _Path14;}
        }
        static public string DataFolder4700
        {
            get {return _Path15;}
        }
        static public string DataFolder3100
        {
            get {return _Path16;}
        }
        static public string DataFolder5400
        {
            get { return _Path17; }
        }
        static public string Application3100
        {
            get {return _Path18;}
        }
        static public string Application5400
        {
            get { return _Path19; }
        }

        /// <summary>
        /// Visits every constant in declaration order, though correctness does not rest on that
        /// order because CreateDirectory makes missing parents. If CreateDirectory throws, for
        /// example for lack of permission, the exception leaves Create and the remaining folders
        /// are not made. Calling Create again leaves folders already present untouched.
        /// </summary>
        public static void Create()
        {
            DoWork(_Path0);
            DoWork(_Path1);
            DoWork(_Path2);
            DoWork(_Path3);
            DoWork(_Path4);
            DoWork(_Path5);
            DoWork(_Path6);
            DoWork(_Path7);
            DoWork(_Path8);
            DoWork(_Path9);
            DoWork(_Path10);
            DoWork(_Path11);
            DoWork(_Path12);
            DoWork(_Path13);
            DoWork(_Path14);
            DoWork(_Path15);
            DoWork(_Path16);
            DoWork(_Path17);
            DoWork(_Path18);
            DoWork(_Path19);
            DoWork(_Path20);
            DoWork(_Path22);
            DoWork(_Path23);
            DoWork(_Path24);
            DoWork(_Path25);
            DoWork(_Path26);
            DoWork(_Path27);
            DoWork(_Path28);
            DoWork(_Path29);
            DoWork(_Path30);
            DoWork(_Path31);
            DoWork(_Path32);
            DoWork(_Path33);
            DoWork(_Path34);
            DoWork(_Path35);
            DoWork(_Path36);
            DoWork(_Path37);
            DoWork(_Path38);
            DoWork(_Path39);
            DoWork(_Path40);
            DoWork(_Path41);
            DoWork(_Path42);
            DoWork(_Path43);
            DoWork(_Path44);
            DoWork(_Path45);
            DoWork(_Path46);
            DoWork(_Path47);
            DoWork(_Path48);
            DoWork(_Path49);
            DoWork(_Path50);
            DoWork(_Path51);
            DoWork(_Path52);
            DoWork(_Path53);
            DoWork(_Path54);
            DoWork(_Path55);
            DoWork(_Path56);
            
            return;
        }

        /// <summary>
        /// Directory.CreateDirectory makes every missing folder along the path, so one call for a
        /// deep path such as _Path5 also makes its data and instrument parents.
        /// </summary>
        private static void DoWork(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

        }
    
    }
}
