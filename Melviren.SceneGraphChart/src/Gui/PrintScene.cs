using Melmedex.UI;
using Melmedex.UI.Views;
using Melviren.SceneGraphChart.View;
using Melmedex.UI.Toolkit.Drawing;
using Melmedex.UI.Toolkit;
using Melmedex.UI.Attributes;

namespace Melviren.SceneGraphChart.Gui
{

    public abstract class PrintScene : GuiOperation
    {
        /// <summary>
        /// Returns false when the user cancels. The out values are only used when it returns true.
        /// </summary>
        protected abstract bool GetExportParameters(GuiOperationContext context, out string p_file, out Size p_size, out ImageFormat p_format);

        protected virtual SceneGraphView View(GuiOperationContext context)
        {
            // A scene view can be the context view itself or be hosted inside an HtmlView, so both
            // are tried.
            SceneGraphView view = context.View as SceneGraphView;

            if (view == null)
            {
                var parent = context.View as HtmlView;
                if (parent != null)
                    view = parent.Host as SceneGraphView;
            }
            if (view == null)
            {
                // Fails loudly so that Invoke never calls SaveImage on null.
                throw new System.NullReferenceException("Scene view was null");
            }
            return view;
        }

		/// <summary>
		/// Sealed, so subclasses change only the parameter gathering, not how the save is done.
		/// </summary>
		public sealed override void Invoke(GuiOperationContext context)
		{
			string file;
            Size size;
			ImageFormat format;
			if(GetExportParameters(context, out file, out size, out format))
				Invoke(View(context), file, format, size);
		}

        public static void Invoke(SceneGraphView view, string file, ImageFormat p_format, Size p_size)
        {
            view.SaveImage(file, p_size, p_format); 
        }


    }


	/// <summary> This GuiOperation saves a copy of the current view as a raster
	/// or vector image. This operation can be run from the standard SceneGraph UI
	/// through the 'File->Save Image As...' menu item.  If you derive from this
	/// class it is recommended that you supply your own GuiItemCallBack method
	/// that sets the visible attribute as appropriate.  This default implementation
	/// displays the menu item on all platforms. </summary>
    [GuiOperation("Save Image As...")]
    [Visibility(AttributeOptions.ShownInUI | AttributeOptions.ShownInGui | AttributeOptions.ShownInCpp)]
	[ContextMenuEntry(Priority = 10.2f)]
	public class PrintSceneDefault : PrintScene
	{
        protected override bool GetExportParameters(GuiOperationContext context, out string p_file, out Size p_size, out ImageFormat p_format)
		{
            // The dialog calls this for previews. Each call writes a new temp PNG at the preview
            // size and returns its path.
            Melmedex.UI.Dialogs.ImageSaveDialog.DrawImageDelegate drawFunc = (Size previewSize) =>
            {
                var tempFile = System.IO.Path.GetTempFileName();
				SceneGraphView view = View(context);
				Invoke(view, tempFile, ImageFormat.Png, previewSize);
				return tempFile;
			};
			
			var initFolder = OptionsHelper.GetProjectFileUIFolder();
            // The dialog fills the out parameters, so they are assigned on every path.
            DialogResult result = Melmedex.UI.Dialogs.ImageSaveDialog.ShowImageSaveDialog(initFolder, drawFunc, out p_file, out p_format, out p_size);
			if(result == DialogResult.OK)
				OptionsHelper.SetProjectFileUIFolder(System.IO.Path.GetDirectoryName(p_file));
			return result == DialogResult.OK;
		}

        public override void GuiItemCallBack(GuiInformationContext context)
        {
            // Visible is only ever set to true here; for other views it is left unchanged.
            if (context.View is SceneGraphView)
                context.Visible = true;
        }
    }
}
