/*
 * Mutable class wrapper around the HSLTolerance value. That value carries the hue, saturation and
 * lightness tolerances, the white, black and gray points, and the pixel jitter used by the HSL
 * image comparison. The default constructor sets the standard values, and the copy constructor
 * copies every field. Each property reads or writes one field of the wrapped value.
 */
namespace Melviren.SceneGraphChart
{
  public class HSLToleranceClass
  {
    public HSLToleranceClass()
    {
      // These defaults are also what ImageCompareHSL uses when no tolerance is given.
      tolerance.hTolerance = 0.05;
      tolerance.sTolerance = 0.15;
      tolerance.lTolerance = 0.15;
      tolerance.whitePoint = 0.95;
      tolerance.blackPoint = 0.1;
      tolerance.grayPoint = 0.1;
      tolerance.jitter = 2;
    }

    /// <summary>
    /// Copies field by field; a null argument throws.
    /// </summary>
    public HSLToleranceClass(HSLToleranceClass t)
    {
      tolerance.hTolerance = t.tolerance.hTolerance;
      tolerance.sTolerance = t.tolerance.sTolerance;
      tolerance.lTolerance = t.tolerance.lTolerance;
      tolerance.whitePoint = t.tolerance.whitePoint;
      tolerance.blackPoint = t.tolerance.blackPoint;
      tolerance.grayPoint = t.tolerance.grayPoint;
      tolerance.jitter = t.tolerance.jitter;
    }

    public double hTolerance
    {
      get { return tolerance.hTolerance; }
      set { tolerance.hTolerance = value; }
    }

    public double sTolerance
    {
      get { return tolerance.sTolerance; }
      set { tolerance.sTolerance = value; }
    }

    public double lTolerance
    {
      get { return tolerance.lTolerance; }
      set { tolerance.lTolerance = value; }
    }

    public double whitePoint
    {
      get { return tolerance.whitePoint; }
      set { tolerance.whitePoint = value; }
    }

    public double blackPoint
    {
      get { return tolerance.blackPoint; }
      set { tolerance.blackPoint = value; }
    }

    public double grayPoint
    {
      get { return tolerance.grayPoint; }
      set { tolerance.grayPoint = value; }
    }

    public uint jitter
    {
      get { return tolerance.jitter; }
      set { tolerance.jitter = value; }
    }

    /// <summary>
    /// Because the fields are set without constructing an object, HSLTolerance is a value type.
    /// This getter therefore returns a copy, and changing that copy does not affect this object, so
    /// use the properties instead.
    /// </summary>
    public HSLTolerance Tolerance
    {
      get { return tolerance; }
    }

    private HSLTolerance tolerance;
  }
}
