/*
 * Helpers used by every test class. M and V build a Matrix or a Vector from literal values, and
 * the Equal overloads compare entry by entry within an absolute 1e-9. Orthogonal and ZeroOutside
 * check the structural properties of decomposition results.
 */
using System;
using Xunit;

// Matrix.zero_tolerance and Matrix.max_no_SVD_loops are shared by every matrix, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Check
{
    public static Matrix M(double[,] values)
    {
        Matrix mat = new Matrix(values.GetLength(0), values.GetLength(1));
        for (int i = 0; i < mat.nrows; i++)
        {
            for (int j = 0; j < mat.ncols; j++)
            {
                mat[i, j] = values[i, j];
            }
        }
        return mat;
    }

    public static Vector V(params double[] values)
    {
        Vector vec = new Vector(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            vec[i] = values[i];
        }
        return vec;
    }

    public static void Equal(Matrix expected, Matrix actual)
    {
        // Sizes are compared first, so the entry loop never indexes past either matrix.
        Assert.Equal(expected.nrows, actual.nrows);
        Assert.Equal(expected.ncols, actual.ncols);
        for (int i = 0; i < expected.nrows; i++)
        {
            for (int j = 0; j < expected.ncols; j++)
            {
                Assert.True(Math.Abs(expected[i, j] - actual[i, j]) < 1e-9, $"entry ({i},{j}): expected {expected[i, j]}, got {actual[i, j]}");
            }
        }
    }

    public static void Equal(Vector expected, Vector actual)
    {
        // Vectors are compared through their column-matrix form, which reuses the size and
        // tolerance checks.
        Equal(expected.matrix(), actual.matrix());
    }

    public static void Orthogonal(Matrix q)
    {
        // Q transpose Q equal to the identity of size ncols means the columns are orthonormal; for
        // the square factors passed in these tests, that makes them orthogonal.
        Equal(Matrix.Identity(q.ncols), q.transpose() * q);
    }

    // Asserts that every entry for which keep(row, column) is false is zero.
    public static void ZeroOutside(Matrix mat, Func<int, int, bool> keep)
    {
        for (int i = 0; i < mat.nrows; i++)
        {
            for (int j = 0; j < mat.ncols; j++)
            {
                if (!keep(i, j))
                {
                    Assert.True(Math.Abs(mat[i, j]) < 1e-9, $"entry ({i},{j}) is {mat[i, j]}");
                }
            }
        }
    }
}
