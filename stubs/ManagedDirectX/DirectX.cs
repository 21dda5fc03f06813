// Stand-in for Managed DirectX 1.1, Microsoft.DirectX: the vector, matrix and exception types that
// the game uses. The matrix is computed for real, through System.Numerics.
using System;
using System.Numerics;

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Empty
        {
            get { return new Vector3(); }
        }
    }

    /// <summary>
    /// A 4x4 matrix in Direct3D's row-vector convention, the same as Matrix4x4's.
    /// </summary>
    public struct Matrix
    {
        private Matrix4x4 m;

        public float M11
        {
            get { return m.M11; }
            set { m.M11 = value; }
        }

        public static Matrix Translation(float x, float y, float z)
        {
            return new Matrix { m = Matrix4x4.CreateTranslation(x, y, z) };
        }

        public static Matrix Scaling(float x, float y, float z)
        {
            return new Matrix { m = Matrix4x4.CreateScale(x, y, z) };
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            return new Matrix { m = left.m * right.m };
        }
    }

    public class DirectXException : Exception
    {
    }
}
