/*
 * A node path whose equality, hash and ordering use only the integer after its last dot, so
 * different paths ending in the same number count as equal.
 */
using Melviren.SceneGraphChart.Properties;

namespace Melviren.SceneGraphChart
{
  public struct NodePath : System.IComparable<NodePath>
  {
    private readonly string _path;
    private readonly int _hashCode;

    internal string Path { get { return _path; } }

    /// <summary>
    /// A default NodePath has a null path and a key of zero.
    /// </summary>
    public bool IsDefined { get { return _path != null && _path.Length > 0; } }

    internal NodePath(string path)
    {
      _path = path;
      var i = path.LastIndexOf('.');
      // For "root.arm.12" the key is 12; no dot or a trailing dot gives -1, and a non-numeric
      // suffix makes int.Parse throw.
      _hashCode = i != (-1) && i != path.Length - 1 ? int.Parse(path.Substring(i + 1)) : -1;
    }

    public override int GetHashCode()
    {
      return _hashCode;
    }

    public override bool Equals(object other)
    {
      if (object.ReferenceEquals(other, null))
        return false;

      return other is NodePath && Equals((NodePath)other);
    }

    public bool Equals(NodePath other)
    {
      return this == other;
    }

    public static bool operator ==(NodePath lhs, NodePath rhs)
    {
      return lhs._hashCode == rhs._hashCode;
    }

    public static bool operator !=(NodePath lhs, NodePath rhs)
    {
      return !(lhs == rhs);
    }

    public int CompareTo(NodePath other)
    {
      return _hashCode.CompareTo(other._hashCode);
    }
  }
}
