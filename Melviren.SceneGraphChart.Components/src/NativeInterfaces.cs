using System.Runtime.CompilerServices;

namespace Melviren.SceneGraphChart.Components
{
}
