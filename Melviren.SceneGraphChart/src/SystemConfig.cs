/*
 * Resolves the folders and files the scene graph components need and returns them through the
 * IConfiguration getters. A static constructor reserves a temporary directory once per process.
 * Each instance then picks a root and builds the font, texture, debug control and schema paths
 * from it, with one layout for a development tree and another for an installed product. It chooses
 * the log directory from testing mode, traces the paths, and throws if a required one is missing.
 */
using System;
using System.IO;

namespace Melviren.SceneGraphChart
{
    public class SystemConfig : Components.IConfiguration
    {
        /// <summary>
        /// Shorthand for a configuration that is not in testing mode.
        /// </summary>
        public SystemConfig(bool p_softwareRenderer) : this(p_softwareRenderer,false)            
        { }
            
        /// <summary>
        /// Per-process directory chosen and created by the static constructor; it becomes the log
        /// directory outside testing mode.
        /// </summary>
        static string _tmpDir;

        static SystemConfig()
        {
            string tmp = MelmedexTemporaryDirectory;
            string process_id = string.Format("scenegraph.{0}",System.Diagnostics.Process.GetCurrentProcess().Id);
            // Tries scenegraph.<pid>.0 through scenegraph.<pid>.999 under the base temp folder and
            // takes the first that does not exist, so for process 4242 with .0 and .1 present it
            // takes scenegraph.4242.2. If all thousand exist, tmp stays the base folder itself.
            for(int index = 0; index != 1000; ++index) {
                string candidate = System.IO.Path.Combine(tmp,string.Format("{0}.{1}",process_id,index));
                if(!System.IO.Directory.Exists(candidate)) {
                    tmp = candidate;
                    break;
                }
            }
            // CreateDirectory also creates missing parent folders, such as the per-user MELMEDEX
            // folder on first use.
            System.IO.Directory.CreateDirectory(tmp);
            _tmpDir = tmp;
        }

        /// <summary>
        /// Folder under the expanded $(TEMP), named after the user and the version string, so
        /// different users or versions keep separate temporary trees.
        /// </summary>
        public static string MelmedexTemporaryDirectory {
            get { return System.IO.Path.Combine(Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.PathExpander.Expand("$(TEMP)"),string.Format(@"MELMEDEX.{0}.{1}", System.Environment.UserName, Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.VersionInfo.VersionString)); }
        }


        /// <summary>
        /// A development install is recognised by the names of the folders above the executing assembly.
        /// </summary>
        private static bool IsDevelopmentInstall()
        {
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            path = System.IO.Path.GetDirectoryName(path); // bin
            path = System.IO.Path.GetDirectoryName(path); // win32
            path = System.IO.Path.GetDirectoryName(path); // build
            path = System.IO.Path.GetDirectoryName(path); // root of source tree
            // For an assembly at ...\Framework\Visualization\build\win32\bin\x.dll, srcRoot is
            // Visualization and parentFolder is Framework, which counts as development; a root
            // directly inside a CoreAddins folder also counts.
            string srcRoot = System.IO.Path.GetFileName(path);
            string parentFolder = System.IO.Path.GetFileName( System.IO.Path.GetDirectoryName(path) );

            return ((parentFolder == "CoreAddins") || (parentFolder == "Framework" && srcRoot == "Visualization"));
        }

        public SystemConfig(bool p_softwareRenderer, bool p_testingMode)
        {
            _useSoftware = p_softwareRenderer;

            if (IsDevelopmentInstall())
            {
                _root          = Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.WorkbenchInstallRootDirectoryPath;

                string thirdPartyPath = System.Environment.GetEnvironmentVariable("ALBION_THIRDPARTY");
                // An unset variable, or one naming a folder that does not exist, falls back to the
                // ThirdParty folder beside the root.
                if (string.IsNullOrEmpty(thirdPartyPath) || !System.IO.Directory.Exists(thirdPartyPath))
                {
                    // if there is no environment variable, assume the ThirdParty folder is beside the SourceTree folder
                    thirdPartyPath = _root + "/../ThirdParty";
                }

                _fontPath      = thirdPartyPath + "/Font"; 
                _imagePath     = _root + "/Core/etc/Textures";
                _debugCtrlPath = _root + "/Core/etc";
                _schemaFile    = _root + "/Core/etc/Schema_default.ini";
            }
            else
            {
                // Installed builds take the root either from the workbench install layout or from
                // the environment variable value the configuration reports.
                if (Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.IsInstallFileLayout)
                {
                    _root = Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.WorkbenchInstallRootDirectoryPath;
                }
                else
                {
                    _root          = Melmedex.Utilities.ApplicationConfiguration.DefaultConfiguration.AwpRootEnvironmentVariableValue;
                }

                _fontPath = _root + "/Framework/Chart/Fonts";
                _imagePath = _root + "/Framework/Chart/Textures";
                _debugCtrlPath = _root + "/Framework/Chart/DebugControl";
                _schemaFile = _root + "/Framework/Chart/Schema_melmedex.ini";
            }

            string graphicsFile = "Graphics.ini";

            if(p_testingMode) {
               graphicsFile  = "SceneGraph_tests.ini";
               // GetFullPath resolves against the current working directory, so test runs log
               // under whatever folder they are started from.
               _logDirectory = System.IO.Path.GetFullPath("Melviren.SceneGraphChart.output");
            }
            else {
               _logDirectory = _tmpDir;
            }

            // From here on _debugCtrlPath names a file rather than a folder, which is why it is
            // checked with File.Exists below.
            _debugCtrlPath = _debugCtrlPath + "/"+graphicsFile;

            // Paths are traced before validation, so a failing check still leaves the resolved
            // locations in the trace.
            Melmedex.Utilities.TraceWriter.WriteLine("Font  : {0}",_fontPath);
            Melmedex.Utilities.TraceWriter.WriteLine("Image : {0}",_imagePath);
            Melmedex.Utilities.TraceWriter.WriteLine("Debug : {0}",_debugCtrlPath);

            // Only the image folder, font folder and debug control file are checked; the root,
            // schema file and log directory are returned as built.
            if(!Directory.Exists(_imagePath))
            {
                throw new Exception(string.Format("Image Path: {0} does not exist!",_imagePath));
            }

            if(!Directory.Exists(_fontPath))
            {
                throw new Exception(string.Format("Font Path: {0} does not exist!",_fontPath));
            }

            if (!File.Exists(_debugCtrlPath))
            {
                throw new Exception(string.Format("DebugControl Path: {0} does not exist!", _debugCtrlPath));
            }
        }


        public string FontPath()              { return _fontPath; }
        public string ImagePath()             { return _imagePath; }
        public string RootPath()              { return _root; }
        public string TempDirPath()           { return _logDirectory; }
        public string DebugControlFile()      { return _debugCtrlPath;}

        public bool   UseSoftwareGL()         { return _useSoftware; }
        public string SchemaFilePath()		  { return _schemaFile; }

        bool _useSoftware;

        string _root;
        string _fontPath;
        string _imagePath;
        string _debugCtrlPath;
        string _schemaFile;
        string _logDirectory;
    }
}
