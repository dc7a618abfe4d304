/*
 * Builds a SceneManipulators for the root node of a SceneGraphView, requiring the UI thread.
 */
using System;

using Melmedex.UI;
using Melviren.SceneGraphChart.View;
using Melviren.SceneGraphChart.Nodes;

namespace Melviren.SceneGraphChart.Testing
{
	internal class SceneManipulatorsUI
	{
		/// <summary>
		/// Construct a new scene manipulator from a view.
		/// </summary>
		private static SceneManipulators ConstructFromView(SceneGraphView view)
		{
			// The thread check is made before the null check on the view.
			UIManager.AssertIsUIThread();

			if (view == null)
			{
				throw new ArgumentNullException("A non-NULL SceneGraphView must be provided.");
			}

			return new SceneManipulators(view.RootNode);
		}
	}
}
