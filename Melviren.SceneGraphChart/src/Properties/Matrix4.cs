using Melviren.SceneGraphChart;
using Melviren.SceneGraphChart.Components;
using Melmedex.Core.DataSpecs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// A class for 4x4 matrices
    /// </summary>
    [TypeSpec]
    public class Matrix4
    {
        /// <summary>
        /// Internal table for row column mapping to indices
        /// </summary>
        internal static readonly Matrix4.ColumnRow[,] ColRowTable;

        private double[] _array = new double[16];

        private Matrix4.RowColAccess _rowColAccess;

        private Matrix4.ColRowAccess _colRowAccess;

        /// <summary>
        /// Gets the matrix data in column by row order.
        /// </summary>
        [Spec(Access = SpecAccess.ReadOnly)]
        public List<double> DataColRow
        {
            get
            {
                // This returns a copy of the flat array in column-major order (index = col*4+row).
                // Changes to the list do not affect the matrix.
                return new List<double>(this._array);
            }
        }

        /// <summary>
        /// Creates a new identiy matrix
        /// </summary>
        public Matrix4()
        {
            this.LoadIdentity();
            this.InitAccessors();
        }

        /// <summary>
        /// Creates a new identity matrix; the given translation, rotation and scale are not applied
        /// </summary>
        /// <param name="p_from"></param>
        /// <param name="p_trans"></param>
        /// <param name="p_rotation"></param>
        /// <param name="p_scale"></param>
        public Matrix4(Vector3 p_from, Vector3 p_trans, Quaternion p_rotation, Vector3 p_scale)
        {
            this.LoadIdentity();
            this.InitAccessors();
        }

        /// <summary>
        /// Creates a new zero or identity matrix
        /// </summary>
        /// <param name="p_init"></param>
        public Matrix4(Matrix4.Initialise p_init)
        {
            if (p_init == Matrix4.Initialise.Zero)
            {
                this.LoadZero();
            }
            else if (p_init == Matrix4.Initialise.Identity)
            {
                this.LoadIdentity();
            }
            else
            {
                // Reached only for values cast to Initialise outside Zero and Identity.
                throw new Exception("ERROR: invalid value for Initialise enum p_init");
            }
            this.InitAccessors();
        }

        /// <summary>
        /// Creates a new matrix that is a copy of the given matrix
        /// </summary>
        /// <param name="p_matrix"></param>
        public Matrix4(Matrix4 p_matrix)
        {
            // The array is deep-copied, and the accessors are rebuilt to point at the new
            // instance. Sharing the source's accessors would make writes go to the source.
            this._array = (double[])p_matrix._array.Clone();
            this.InitAccessors();
        }

        /// <summary>
        /// Initialize internal Index accessors.
        /// </summary>
        private void InitAccessors()
        {
            // Each accessor keeps a reference to this instance. It must be created after _array is
            // final, because it reads through this matrix's indexers.
            this._rowColAccess = new Matrix4.RowColAccess(this);
            this._colRowAccess = new Matrix4.ColRowAccess(this);
        }

        /// <summary>
        /// Creates a matrix in which all elements are zero
        /// </summary>
        /// <returns>The resulting matrix</returns>
        public static Matrix4 Zero()
        {
            return new Matrix4(Matrix4.Initialise.Zero);
        }

        /// <summary>
        /// Creates an identiy matrix
        /// </summary>
        /// <returns>The resulting matrix</returns>
        public static Matrix4 Identity()
        {
            return new Matrix4(Matrix4.Initialise.Identity);
        }

        /// <summary>
        /// Loads a zero matrix.
        /// </summary>
        public void LoadZero()
        {
            for (int i = 0; i < 16; i++)
            {
                this._array[i] = 0;
            }
        }

        /// <summary>
        /// Loads an identity matrix.
        /// </summary>
        public void LoadIdentity()
        {
            this.LoadZero();
            // MajorDiagonal values are flat indices (0, 5, 10, 15). They are the same under either
            // ordering, so the identity does not depend on the layout.
            this[Matrix4.MajorDiagonal._0] =  1;
            this[Matrix4.MajorDiagonal._1] =  1;
            this[Matrix4.MajorDiagonal._2] =  1;
            this[Matrix4.MajorDiagonal._3] = 1;
        }

        /// <summary>
        /// Rotates the matrix by the given quaternion
        /// </summary>
        /// <param name="p_quaternion"></param>
        public void Rotation(Quaternion p_quaternion)
        {
            // The input is normalized first so the formulas below give a pure rotation. A is
            // treated as paired with B, C and D in the products, and it does not appear as the
            // scalar term of 1-2(y²+z²).
            Quaternion quaternion = p_quaternion.Normalized;
            double aa = quaternion.A * quaternion.A;
            double ab = quaternion.A * quaternion.B;
            double ac = quaternion.A * quaternion.C;
            double ad = quaternion.A * quaternion.D;
            double bb = quaternion.B * quaternion.B;
            double bc = quaternion.B * quaternion.C;
            double bd = quaternion.B * quaternion.D;
            double cc = quaternion.C * quaternion.C;
            double cd = quaternion.C * quaternion.D;
            // The element at column c, row r is written to index c*4+r, so the translation ends up
            // in indices 12 to 14. All sixteen elements are assigned, so whatever the matrix held
            // before is discarded rather than combined with the rotation.
            this[Matrix4.ColumnRow._00] =  1 - 2 * (bb + cc);
            this[Matrix4.ColumnRow._10] = 2 * (ab - cd);
            this[Matrix4.ColumnRow._20] = 2 * (ac + bd);
            this[Matrix4.ColumnRow._01] = 2 * (ab + cd);
            this[Matrix4.ColumnRow._11] = 1 - 2 * (aa + cc);
            this[Matrix4.ColumnRow._21] = 2 * (bc - ad);
            this[Matrix4.ColumnRow._02] =  2 * (ac - bd);
            this[Matrix4.ColumnRow._12] = 2 * (bc + ad);
            this[Matrix4.ColumnRow._22] = 1 - 2 * (aa + bb);
            this[Matrix4.ColumnRow._03] =  0;
            this[Matrix4.ColumnRow._13] = 0;
            this[Matrix4.ColumnRow._23] = 0;
            this[Matrix4.ColumnRow._30] = 0;
            this[Matrix4.ColumnRow._31] = 0;
            this[Matrix4.ColumnRow._32] =  0;
            this[Matrix4.ColumnRow._33] =  1;
        }

        /// <summary>
        /// Translates the matrix by the given amount
        /// </summary>
        /// <param name="p_trans"></param>
        public void Translation(Vector3 p_trans)
        {
            this.LoadIdentity();
            // Column 3, rows 0 to 2 are stored at indices 12, 13 and 14. After LoadIdentity, this
            // gives a pure translation, and any earlier content is lost.
            this[Matrix4.ColumnRow._30] = p_trans.X;
            this[Matrix4.ColumnRow._31] = p_trans.Y;
            this[Matrix4.ColumnRow._32] = p_trans.Z;
        }

        /// <summary>
        /// Scales the matrix by the given vector on the major disgonals.
        /// </summary>
        /// <param name="p_scale"></param>
        public void Scale(Vector3 p_scale)
        {
            // Everything is replaced, not multiplied. Off-diagonal elements become 0, and [3,3] is
            // kept at 1.
            this.LoadZero();
            this[Matrix4.MajorDiagonal._0] = p_scale.X;
            this[Matrix4.MajorDiagonal._1] = p_scale.Y;
            this[Matrix4.MajorDiagonal._2] = p_scale.Z;
            this[Matrix4.MajorDiagonal._3] =  1;
        }

        /// <summary>
        /// Multiplies two matrices.
        /// </summary>
        /// <param name="p_A"></param>
        /// <param name="p_B"></param>
        /// <returns></returns>
        public static Matrix4 operator *(Matrix4 p_A, Matrix4 p_B)
        {
            Matrix4 matrix = Matrix4.Zero();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // C[i,j] accumulates the sum over k of A[i,k]*B[k,j], starting from the
                        // zeroed result. The result is always a new instance, so an operand that
                        // is also used as the output is never overwritten partway through.
                        Matrix4.RowColAccess rowCol = matrix.RowCol;
                        rowCol[i, j] += p_A.RowCol[i, k] * p_B.RowCol[k, j];
                    }
                }
            }
            return matrix;
        }

        /// <summary>
        /// Row column accessor
        /// </summary>
        /// <param name="p_rowCol"></param>
        /// <returns></returns>
        public double this[Matrix4.RowColumn p_rowCol]
        {
            get
            {
                // RowColumn _rc has the value c*4+r (for example, _10 = 1). It therefore addresses
                // the same flat slot as ColumnRow _cr.
                return this._array[(int)p_rowCol];
            }
            set
            {
                this._array[(int)p_rowCol] =  value;
            }
        }

        /// <summary>
        /// Column row accessor
        /// </summary>
        /// <param name="p_colRow"></param>
        /// <returns></returns>
        public double this[Matrix4.ColumnRow p_colRow]
        {
            get
            {
                return this._array[(int)p_colRow];
            }
            set
            {
                this._array[(int)p_colRow] = value;
            }
        }

        /// <summary>
        /// Major diagonal accessor
        /// </summary>
        /// <param name="p_majorDiag"></param>
        /// <returns></returns>
        public double this[Matrix4.MajorDiagonal p_majorDiag]
        {
            get
            {
                return this._array[(int)p_majorDiag];
            }
            set
            {
                this._array[(int)p_majorDiag] = value;
            }
        }

        /// <summary>
        /// Minor diagonal accessor
        /// </summary>
        /// <param name="p_minorDiag"></param>
        /// <returns></returns>
        public double this[Matrix4.MinorDiagonal p_minorDiag]
        {
            get
            {
                return this._array[(int)p_minorDiag];
            }
            set
            {
                this._array[(int)p_minorDiag] = value;
            }
        }

        /// <summary>
        /// Internal row column accessor
        /// </summary>
        public Matrix4.RowColAccess RowCol
        {
            get
            {
                return this._rowColAccess;
            }
        }

        /// <summary>
        /// Internal column row accessor
        /// </summary>
        public Matrix4.ColRowAccess ColRow
        {
            get
            {
                return this._colRowAccess;
            }
        }

        /// <summary>
        /// Internal constructor for the interop type
        /// </summary>
        /// <param name="p_matrix"></param>
        internal Matrix4(Melviren.SceneGraphChart.Components.Matrix4 p_matrix)
        {
            // Allocated again so the initializer's array is ignored. Every element is then copied
            // from the interop struct using the same m{col}{row} naming.
            this._array = new double[16];
            this.InitAccessors();
            this[Matrix4.ColumnRow._00] = p_matrix.m00;
            this[Matrix4.ColumnRow._01] = p_matrix.m01;
            this[Matrix4.ColumnRow._02] = p_matrix.m02;
            this[Matrix4.ColumnRow._03] = p_matrix.m03;
            this[Matrix4.ColumnRow._10] = p_matrix.m10;
            this[Matrix4.ColumnRow._11] = p_matrix.m11;
            this[Matrix4.ColumnRow._12] = p_matrix.m12;
            this[Matrix4.ColumnRow._13] = p_matrix.m13;
            this[Matrix4.ColumnRow._20] = p_matrix.m20;
            this[Matrix4.ColumnRow._21] = p_matrix.m21;
            this[Matrix4.ColumnRow._22] = p_matrix.m22;
            this[Matrix4.ColumnRow._23] = p_matrix.m23;
            this[Matrix4.ColumnRow._30] = p_matrix.m30;
            this[Matrix4.ColumnRow._31] = p_matrix.m31;
            this[Matrix4.ColumnRow._32] = p_matrix.m32;
            this[Matrix4.ColumnRow._33] = p_matrix.m33;
        }

        /// <summary>
        /// Gets the equivalent interop type.
        /// </summary>
        internal Melviren.SceneGraphChart.Components.Matrix4 ToInteropType
        {
            get
            {
                return this.ToMelvirenMatrix4();
            }
        }

        /// <summary>
        /// Frees any memory allocated in the ToInteropType accessor.
        /// </summary>
        /// <param name="value"></param>
        internal void FreeInteropType(Melviren.SceneGraphChart.Components.Matrix4 value)
        {
        }

        /// <summary>
        /// Creates a matrix from the interop type
        /// </summary>
        /// <param name="p_matrix"></param>
        internal static Matrix4 MelvirenMatrix4toMatrix4(Melviren.SceneGraphChart.Components.Matrix4 p_matrix)
        {
            return new Matrix4(p_matrix);
        }

        /// <summary>
        /// Converts the matrix to an interop type
        /// </summary>
        /// <returns></returns>
        internal Melviren.SceneGraphChart.Components.Matrix4 ToMelvirenMatrix4()
        {
            // Field m{c}{r} takes the element at column c, row r. This mirrors the constructor, so
            // a round trip gives back identical values.
            return new Melviren.SceneGraphChart.Components.Matrix4()
            {
                m00 = this[Matrix4.ColumnRow._00],
                m01 = this[Matrix4.ColumnRow._01],
                m02 = this[Matrix4.ColumnRow._02],
                m03 = this[Matrix4.ColumnRow._03],
                m10 = this[Matrix4.ColumnRow._10],
                m11 = this[Matrix4.ColumnRow._11],
                m12 = this[Matrix4.ColumnRow._12],
                m13 = this[Matrix4.ColumnRow._13],
                m20 = this[Matrix4.ColumnRow._20],
                m21 = this[Matrix4.ColumnRow._21],
                m22 = this[Matrix4.ColumnRow._22],
                m23 = this[Matrix4.ColumnRow._23],
                m30 = this[Matrix4.ColumnRow._30],
                m31 = this[Matrix4.ColumnRow._31],
                m32 = this[Matrix4.ColumnRow._32],
                m33 = this[Matrix4.ColumnRow._33]
            };
        }

        /// <summary>
        /// Implements eqauls for <see cref="Matrix4"/>.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        public static bool operator ==(Matrix4 lhs, Matrix4 rhs)
        {
            // An element-wise absolute tolerance of 1E-06 is used. It is not transitive. A null
            // operand equals only another null.
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
                return object.ReferenceEquals(lhs, rhs);
            double tolerance = 1E-06;
            for (int i = 0; i < 16; i++)
            {
                if (Math.Abs(lhs._array[i] - rhs._array[i]) > tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Implements not equals for <see cref="Matrix4"/>.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        public static bool operator !=(Matrix4 lhs, Matrix4 rhs)
        {
            // Uses the same tolerance and loop as ==. Any change to one operator must be mirrored
            // in the other to keep them exact negations.
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
                return !object.ReferenceEquals(lhs, rhs);
            double tolerance = 1E-06;
            for (int i = 0; i < 16; i++)
            {
                if (Math.Abs(lhs._array[i] - rhs._array[i]) > tolerance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if this instance is equals the passed object.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            if (object.ReferenceEquals(o, null))
            {
                return false;
            }
            // Equality is tolerance-based, and GetHashCode is not overridden. Do not use Matrix4
            // as a key in a hash-based collection.
            return (o is Matrix4 ? this == (Matrix4)o : false);
        }

        /// <summary>
        /// Returns the string representation of the <see cref="Matrix4"/>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Values are printed in storage order, one column per group.
            return string.Format("( col0 = ( {0}, {1}, {2}, {3} ), col1 =( {4}, {5}, {6}, {7} ), col2 = ( {8}, {9}, {10}, {11} ), col3 = ( {12}, {13}, {14}, {15} ) )", new Object[] { this[Matrix4.ColumnRow._00], this[Matrix4.ColumnRow._01], this[Matrix4.ColumnRow._02], this[Matrix4.ColumnRow._03], this[Matrix4.ColumnRow._10], this[Matrix4.ColumnRow._11], this[Matrix4.ColumnRow._12], this[Matrix4.ColumnRow._13], this[Matrix4.ColumnRow._20], this[Matrix4.ColumnRow._21], this[Matrix4.ColumnRow._22], this[Matrix4.ColumnRow._23], this[Matrix4.ColumnRow._30], this[Matrix4.ColumnRow._31], this[Matrix4.ColumnRow._32], this[Matrix4.ColumnRow._33] });
        }

        static Matrix4()
        {
            // Row c of the table holds ColumnRow._c0 to _c3, and each value equals 4*c + r. So
            // [col,row] maps to the flat index col*4+row. For example, [3,1] gives _31, which is
            // index 13.
            Matrix4.ColumnRow[,] columnRow = new Matrix4.ColumnRow[,] { { Matrix4.ColumnRow._00, Matrix4.ColumnRow._01, Matrix4.ColumnRow._02, Matrix4.ColumnRow._03 }, { Matrix4.ColumnRow._10, Matrix4.ColumnRow._11, Matrix4.ColumnRow._12, Matrix4.ColumnRow._13 }, { Matrix4.ColumnRow._20, Matrix4.ColumnRow._21, Matrix4.ColumnRow._22, Matrix4.ColumnRow._23 }, { Matrix4.ColumnRow._30, Matrix4.ColumnRow._31, Matrix4.ColumnRow._32, Matrix4.ColumnRow._33 } };
            Matrix4.ColRowTable = columnRow;
        }

        /// <summary>
        /// Helper class for accessing elements of the matrix in row column order.
        /// </summary>
        public class RowColAccess
        {
            private Matrix4 _matrix;

            internal RowColAccess(Matrix4 p_matrix)
            {
                this._matrix = p_matrix;
            }

            public double this[int row, int col]
            {
                get
                {
                   // The table is indexed [col,row], so the arguments are swapped here. That makes
                   // rowCol[i,j] and colRow[j,i] reach the same element.
                   return  this._matrix[Matrix4.ColRowTable[col, row]];
                }
                set
                {
                    this._matrix[Matrix4.ColRowTable[col, row]] = value;
                }
            }
        }

        /// <summary>
        /// Helper class for accessing elements of the matrix in column row order.
        /// </summary>
        public class ColRowAccess
        {
            private Matrix4 _matrix;

            internal ColRowAccess(Matrix4 p_matrix)
            {
                this._matrix = p_matrix;
            }

            public double this[int col, int row]
            {
                get
                {
                    return this._matrix[Matrix4.ColRowTable[col, row]];
                }
                set
                {
                    this._matrix[Matrix4.ColRowTable[col, row]] = value;
                }
            }
        }

        /// <summary>
        /// Internal enum representing the column row order.
        /// </summary>
        public enum ColumnRow
        {
            /// <summary>
            /// The numeric value is col*4+row. Reordering the members breaks every indexer and the
            /// table.
            /// </summary>
            _00,
            _01,
            _02,
            _03,
            _10,
            _11,
            _12,
            _13,
            _20,
            _21,
            _22,
            _23,
            _30,
            _31,
            _32,
            _33
        }

        /// <summary>
        /// Internal enum for which matrix to initialize with.
        /// </summary>
        public enum Initialise
        {
            Zero,
            Identity
        }

        /// <summary>
        /// Internal enum representing the major diagnonal indeces.
        /// </summary>
        public enum MajorDiagonal
        {
            _0 = 0,
            _1 = 5,
            _2 = 10,
            _3 = 15
        }

        /// <summary>
        /// Internal enum representing the minor diagnonal indeces.
        /// </summary>
        public enum MinorDiagonal
        {
            /// <summary>
            /// These are the anti-diagonal flat indices: column 3 row 0, column 2 row 1, column 1
            /// row 2, column 0 row 3.
            /// </summary>
            _0 = 12,
            _1 = 9,
            _2 = 6,
            _3 = 3
        }

        /// <summary>
        /// Internal enum representing the row column order.
        /// </summary>
        public enum RowColumn
        {
            /// <summary>
            /// The numeric value again equals col*4+row, with the name read as row then column, so
            /// _10 = 1 and _01 = 4.
            /// </summary>
            _00,
            _10,
            _20,
            _30,
            _01,
            _11,
            _21,
            _31,
            _02,
            _12,
            _22,
            _32,
            _03,
            _13,
            _23,
            _33
        }
    }
}
