/*
 * Supplies test paths that are resolved from three environment variables. The static constructor
 * runs once. It reads the log, source and output directories, empties and recreates the log
 * directory, and throws if the source or output directory is missing. Each instance then builds
 * its font, texture, debug-control and schema paths under those roots and checks that the first
 * three exist. The accessors only return the stored strings.
 */
using System;
using Melviren.SceneGraphChart.Components;
using Melmedex.Utilities;

namespace Melviren.SceneGraphChart.Testing {
    public class BuildTreeConfig : IConfiguration
    {
        private static String GetPathFromEnvironment(String varName)
        {
            return Environment.GetEnvironmentVariable(varName);
        }        

        /// <summary>
        /// An exception thrown here surfaces as a TypeInitializationException. After that, the type
        /// cannot be used for the rest of the process, so every later construction attempt fails as
        /// well.
        /// </summary>
        static BuildTreeConfig()
        {
            _logDir = GetPathFromEnvironment("GFX_TESTLOG_DIRECTORY");
            _sourceRootDir = GetPathFromEnvironment("GFX_SOURCE_DIRECTORY");
            _binaryRootDir = GetPathFromEnvironment("GFX_OUTPUT_DIRECTORY");

            // The recursive delete makes each run start with an empty log directory. If the
            // variable is unset, Directory.Exists(null) returns false and CreateDirectory(null)
            // throws.
            if(System.IO.Directory.Exists(_logDir))
            {
                System.IO.Directory.Delete(_logDir, /*recursive*/true);
            }

            System.IO.Directory.CreateDirectory(_logDir);

            // This check runs after the log directory has already been recreated. It fires both
            // when the variable is unset and when it names a directory that does not exist.
            if(!System.IO.Directory.Exists(_sourceRootDir))
            {
                throw new System.ArgumentNullException(
                    System.String.Format(
                        "C# Tests did not find directory {0} from environment variable defined.", 
                        _sourceRootDir));
            }

            if(!System.IO.Directory.Exists(_binaryRootDir))
            {
                throw new System.ArgumentNullException(
                    System.String.Format(
                        "C# Tests did not find directory {0} from environment variable defined.", 
                        _binaryRootDir));
            }
        }
        
        /// <summary>
        /// Paths are joined with "/" onto the static roots. For example, a source root of /src
        /// yields /src/Core/etc/Textures. Fonts come from the output tree and the other files come
        /// from the source tree.
        /// </summary>
        public BuildTreeConfig()
        {
            _fontPath = _binaryRootDir + "/etc/Fonts";
            _imagePath = _sourceRootDir + "/Core/etc/Textures";
            _debugCtrlPath = _sourceRootDir + "/Core/etc/SceneGraph_tests.ini";
            // The schema path is stored but not checked for existence below.
            _schemaFile = _sourceRootDir + "/Core/etc/Schema_default.ini";

            // Tracing happens before validation, so a failing path still appears in the trace
            // output.
            TraceWriter.WriteLine("Font  : {0}", _fontPath);
            TraceWriter.WriteLine("Image : {0}", _imagePath);            
            TraceWriter.WriteLine("Debug : {0}", _debugCtrlPath);

            if(!System.IO.Directory.Exists(_imagePath))
            {
                throw new System.Exception(
                    System.String.Format("Image Path: {0} does not exist!", _imagePath));
            }

            if(!System.IO.Directory.Exists(_fontPath))
            {
                throw new System.Exception(
                    System.String.Format("Font Path: {0} does not exist!", _fontPath));
            }
            
            if (!System.IO.File.Exists(_debugCtrlPath))
            {
                throw new System.Exception(
                    System.String.Format("DebugControl Path: {0} does not exist!", 
                                      _debugCtrlPath));
            }
        }

        public String FontPath()
        {
            return _fontPath;
        }

        public String ImagePath()
        {
            return _imagePath;
        }

        /// <summary>
        /// Returns the source root, not the output root.
        /// </summary>
        public String RootPath()
        {
            return _sourceRootDir;
        }

        /// <summary>
        /// Returns the log directory that was emptied when the type was initialised.
        /// </summary>
        public String TempDirPath()
        {
            return _logDir;
        }

        public String DebugControlFile()
        {
            return _debugCtrlPath;
        }

        /// <summary>
        /// Unconditionally returns true for this configuration.
        /// </summary>
        public Boolean UseSoftwareGL()
        {
            return true;
        }

        public String SchemaFilePath()
        {
            return _schemaFile;
        }

        //! Log directory
        private static String _logDir;

        //! Immerse module source directory
        private static String _sourceRootDir;
        //! Immerse module binary directory
        private static String _binaryRootDir;

        //! Fonts file path.
        private String _fontPath;
        //! Texture path.
        private String _imagePath;
        //! Debug control file.
        private String _debugCtrlPath;
        //! Schema file.
        private String _schemaFile;
    }
}
