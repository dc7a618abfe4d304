using Melmedex.UI.Toolkit.Drawing;

namespace Melviren.SceneGraphChart
{
    /// <summary>
    ///  Internal callback implementation given to SceneGraphChart.Components.  Components converts calls from Components interface to
    ///  Framework controls interface
    /// </summary>
    internal class UICallback :Components.IUICallback
    {

        internal UICallback(Melmedex.UI.Toolkit.Control p_control) { _control = p_control; }

        public delegate bool ShowContextMenuDelegate(Melmedex.UI.Toolkit.Control sender, Point p_pos);

        public event ShowContextMenuDelegate ShowContextMenu;

        /// <summary>
        /// Converts the native position into a toolkit point and lets the subscriber decide whether
        /// a menu was shown. With no subscriber the event is null and this call throws.
        /// </summary>
        public bool OnShowContextMenu(Components.Pos p_pos)
        {
            Point winPos = new Point(p_pos.x,p_pos.y);
            return ShowContextMenu(_control, winPos);
        }

        private Melmedex.UI.Toolkit.Control _control;
    }
}
