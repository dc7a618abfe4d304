/*
 * Starts and stops the scene graph add-in: Load prepares the temporary directory, registers
 * commands and translations, reads the renderer setting and builds the engine with an error
 * handler, which the GUI Load then flags as having a GUI. Unload disposes the engine and removes
 * the directory if empty.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

using Melviren.ComponentSystem.Interop;

using Melmedex.UI;
using Melmedex.Core.Addins;
using Melmedex.Core;

namespace Melviren.SceneGraphChart
{
	public class SceneGraphAddin : AddinBase, IDefineGui
	{
		public override void Load(AddinLoadContext context)
		{
			if(Directory.Exists(SystemConfig.MelmedexTemporaryDirectory) == false) {
				Directory.CreateDirectory(SystemConfig.MelmedexTemporaryDirectory);
			}
			
			context.CommandManager.RegisterAllFromExecutingAssembly();
			
			// Load Localization Strings
			Locale.TranslationFile.LoadTranslation("CoreAddins/SceneGraphChart");
			
			// Only the value "Software" sets the static flag; nothing here resets it to false.
			foreach(var configSetting in context.ConfigurationSettings) {
				switch(configSetting.Key) {
					case "Melviren.SceneGraph.UseRenderer":
						if(configSetting.Value == "Software")
							_useSoftwareRendering = true;
						break;
				}
			}
			MiniCom.MelvirenCoInitialize(IntPtr.Zero);
			// Read after the loop, so the engine gets the chosen renderer.
			var systemConfig = SessionSettings;

			_errorHandler = new ErrorHandler();
			_engine = new Engine(systemConfig, _errorHandler);
		}

		public override void Unload(AddinUnloadContext context)
		{
			context.CommandManager.UnregisterAllFromExecutingAssembly();
			
			// The field is cleared even when Dispose throws.
			try {
				_engine.Dispose();
			} finally {
				_engine = null;
			}
			
			
			try {
			
				// Deletes the directory only when it is empty; any error is ignored so unloading
				// completes.
				if(Directory.Exists(SystemConfig.MelmedexTemporaryDirectory) &&
				   Directory.GetFileSystemEntries(SystemConfig.MelmedexTemporaryDirectory).Length == 0)
					Directory.Delete(SystemConfig.MelmedexTemporaryDirectory);
			
			} catch(Exception) {
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load(GuiDefineContext context)
		{
			// Needs the other Load to have run first, since that creates _errorHandler.
			_errorHandler.HasGui = true;
			context.RegisterAllFromExecutingAssembly();
			MiniCom.MelvirenCoInitialize(IntPtr.Zero);
			ControlFactory.Register();
		}

		internal static SystemConfig SessionSettings {
			get { return new SystemConfig(_useSoftwareRendering); }
		}

		private IDisposable _engine;
		private ErrorHandler _errorHandler;
		private static bool _useSoftwareRendering = false;

	}
}
