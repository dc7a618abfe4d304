namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// Font sizes in points
    /// </summary>
    public class PointSize
    {
        /// <summary>
        /// 8
        /// </summary>
        public static readonly uint Small = 8;
        /// <summary>
        /// 10
        /// </summary>
        public static readonly uint Normal = 10;
        /// <summary>
        /// 12
        /// </summary>
        public static readonly uint Header = 12;
        /// <summary>
        /// 14
        /// </summary>
        public static readonly uint Title = 14;
    }
}
