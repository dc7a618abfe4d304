/*
 * Adds two GUI operations that open the scene graph developer window, one in Full mode and one in
 * Light mode. Apart from the mode, the two classes are identical. Both resolve the target
 * SceneGraphView through GetSceneView, which accepts either the view itself or an HtmlView hosted
 * by it. The menu entry becomes visible only when such a view resolves, and Invoke throws if none
 * does.
 */
using System;
using Melviren.SceneGraphChart.View;
using Melmedex.UI;
using Melmedex.UI.Attributes;
using Melmedex.UI.Views;

namespace Melviren.SceneGraphChart.Testing
{
    /// <summary>
    /// Command to create and show the SceneGraph DEVELOPER Window
    /// </summary>
    [GuiOperation("DEVELOPER: FULL > Show and Refresh Scene window")]
    [Visibility(AttributeOptions.Menu | AttributeOptions.ContextMenu, Feature="SceneGraph.Developer.Tree")]
    [ContextMenuEntry(ContextMenuName = "Standard;ImmersiveGraphicsOperations", Priority = 99)]
    public class LoadDeveloperSceneViewGuiOp : GuiOperation
    {
        /// <summary>
        /// A static flag, so it is shared by all uses of this operation. Nothing shown ever changes
        /// it from true.
        /// </summary>
        private static bool _isEnabled = true;

        /// <summary>
        /// Only ever sets Visible to true and never clears it. When the view does not resolve, the
        /// entry keeps whatever visibility the context already held.
        /// </summary>
        public override void GuiItemCallBack(GuiInformationContext context)
        {
            if (_isEnabled && GetSceneView.SceneView(context.View) != null)
            {
                context.Visible = true;
            }
        }

        /// <summary>
        /// Function to initialize and run the command.
        /// </summary>
        public override void Invoke(GuiOperationContext context)
        {
            // The view is resolved again here instead of relying on the earlier callback, and the
            // call fails loudly if no scene graph view can be found.
            SceneGraphView view = GetSceneView.SceneView(context.View);
            if (view == null)
                throw new Exception("Expected scene graph view");
            view.ShowAndRefreshDeveloperWindow(SceneGraphView.DeveloperWindowMode.Full);
        }
    }

    /// <summary>
    /// Command to create and show the SceneGraph DEVELOPER Window, but in
    /// light mode
    /// </summary>
    [GuiOperation("DEVELOPER: LIGHT > Show and Refresh Scene window")]
    [Visibility(AttributeOptions.Menu | AttributeOptions.ContextMenu, Feature="SceneGraph.Developer.Tree")]
    [ContextMenuEntry(ContextMenuName = "Standard;ImmersiveGraphicsOperations", Priority = 99)]
        public class LoadDeveloperSceneViewLightGuiOp : GuiOperation
    {
        /// <summary>
        /// A separate flag from the Full operation's, so each operation could be disabled on its
        /// own.
        /// </summary>
        private static bool _isEnabled = true;

        public override void GuiItemCallBack(GuiInformationContext context)
        {
            if (_isEnabled && GetSceneView.SceneView(context.View) != null)
            {
                context.Visible = true;
            }
        }

        /// <summary>
        /// Function to initialize and run the command.
        /// </summary>
        public override void Invoke(GuiOperationContext context)
        {
            SceneGraphView view = GetSceneView.SceneView(context.View);
            if (view == null)
                throw new Exception("Expected scene graph view");
            // Differs from the Full operation only in the window mode passed.
            view.ShowAndRefreshDeveloperWindow(SceneGraphView.DeveloperWindowMode.Light);
        }
    }

    /// <summary>
    /// Shared by both operations so that they resolve views the same way.
    /// </summary>
    static class GetSceneView
    {
        internal static SceneGraphView SceneView(Melmedex.UI.Views.View view)
        {
            SceneGraphView sgView = view as SceneGraphView;
            if (sgView == null)
            {
                // Falls back to an HtmlView whose Host is a SceneGraphView. Any other view type,
                // or a null view, yields null.
                HtmlView htmlView = view as HtmlView;
                if (htmlView != null)
                {
                    sgView = htmlView.Host as SceneGraphView;
                }
            }
            return sgView;
        }
    }
}
