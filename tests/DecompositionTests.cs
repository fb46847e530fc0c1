using System;
using Xunit;
using static Check;

public class DecompositionTests
{
    // A tall, a square and a wide matrix.
    static Matrix[] Shapes()
    {
        return new Matrix[]
        {
            M(new double[,] { { 2, -1, 0 }, { 1, 3, 2 }, { 0, 1, 4 }, { 5, 2, 1 } }),
            M(new double[,] { { 4, 1, -2 }, { 1, 2, 0 }, { -2, 0, 3 } }),
            M(new double[,] { { 1, 2, 0, -1, 3 }, { 0, 1, 4, 2, 1 }, { 2, 0, 1, 1, -2 } })
        };
    }

    [Fact]
    public void QRGivesOrthogonalQAndUpperTriangularR()
    {
        foreach (Matrix a in Shapes())
        {
            Matrix original = new Matrix(a);
            Matrix q = new Matrix(a.nrows, a.nrows);
            Matrix r = new Matrix(a.nrows, a.ncols);
            a.QR_decomposition(q, r);
            // QR_decomposition must leave its input unchanged, because only q and r receive
            // results.
            Equal(original, a);
            Equal(a, q * r);
            Orthogonal(q);
            ZeroOutside(r, (i, j) => j >= i);
        }
    }

    [Fact]
    public void BidiagonalisationGivesBidiagonalBAndOrthogonalUAndV()
    {
        foreach (Matrix a in Shapes())
        {
            // Bidiagonalisation rewrites its matrix in place, so it runs on a copy, and a stays
            // intact for the reconstruction check.
            Matrix b = new Matrix(a);
            Matrix u = new Matrix(a.nrows, a.nrows);
            Matrix v = new Matrix(a.ncols, a.ncols);
            b.Bidiagonalisation(u, v);
            Equal(a, u * b * v.transpose());
            Orthogonal(u);
            Orthogonal(v);
            Assert.True(b.is_bidiagonal());
            ZeroOutside(b, (i, j) => j == i || j == i + 1);
        }
        // The square shape has -2 at (0,2) and (2,0), outside the diagonal and superdiagonal, so
        // it is not bidiagonal before any transformation.
        Assert.False(Shapes()[1].is_bidiagonal());
    }

    [Fact]
    public void ZeroToleranceMustBePositiveAndIsSharedByEveryMatrix()
    {
        double tolerance = Matrix.zero_tolerance;
        Matrix a = M(new double[,] { { 1, 1, 1e-6 }, { 0, 1, 1 }, { 0, 0, 1 } });
        try
        {
            Assert.Throws<InvalidOperationException>(() => Matrix.zero_tolerance = 0.0);
            Assert.Throws<InvalidOperationException>(() => Matrix.zero_tolerance = -1e-10);
            Assert.Equal(tolerance, Matrix.zero_tolerance);
            // The 1e-6 at (0,2) counts as non-zero under the default tolerance, but it falls below
            // the tolerance once that is raised to 1e-3.
            Assert.False(a.is_bidiagonal());
            Matrix.zero_tolerance = 1e-3;
            Assert.True(a.is_bidiagonal());
        }
        finally
        {
            Matrix.zero_tolerance = tolerance;
        }
    }

    static void Decompose(Matrix a, out Matrix u, out Matrix s, out Matrix v)
    {
        Matrix original = new Matrix(a);
        u = new Matrix(a.nrows, a.nrows);
        s = new Matrix(a.nrows, a.ncols);
        v = new Matrix(a.ncols, a.ncols);
        a.SVD(u, s, v);
        Equal(original, a);
        Equal(a, u * s * v.transpose());
        Orthogonal(u);
        Orthogonal(v);
        for (int i = 0; i < Math.Min(a.nrows, a.ncols); i++)
        {
            Assert.True(s[i, i] >= 0);
        }
    }

    [Fact]
    public void SVDGivesNonNegativeDiagonalSAndOrthogonalUAndV()
    {
        foreach (Matrix a in Shapes())
        {
            Decompose(a, out Matrix u, out Matrix s, out Matrix v);
            ZeroOutside(s, (i, j) => i == j);
        }
    }

    [Fact]
    public void SVDFindsKnownSingularValues()
    {
        // Here A transpose A is [[25, 20], [20, 25]], with eigenvalues 45 and 5, so the singular
        // values are 3√5 and √5. Their product, 15, matches |det A|.
        Decompose(M(new double[,] { { 3, 0 }, { 4, 5 } }), out Matrix u, out Matrix s, out Matrix v);
        double[] values = { s[0, 0], s[1, 1] };
        // Sorting makes the check independent of the order in which SVD places the values on the
        // diagonal.
        Array.Sort(values);
        Assert.Equal(Math.Sqrt(5), values[0], 9);
        Assert.Equal(3 * Math.Sqrt(5), values[1], 9);
    }

    [Fact]
    public void SVDStopsAfterMaxLoopsAndStillReproducesTheMatrix()
    {
        int loops = Matrix.max_no_SVD_loops;
        try
        {
            Matrix.max_no_SVD_loops = 0;
            Decompose(M(new double[,] { { 3, 0 }, { 4, 5 } }), out Matrix u, out Matrix s, out Matrix v);
            // With no iterations allowed, S keeps a clear off-diagonal entry. Decompose has still
            // checked that U S V transpose equals A and that U and V are orthogonal.
            Assert.True(Math.Abs(s[0, 1]) > 1e-3);
        }
        finally
        {
            Matrix.max_no_SVD_loops = loops;
        }
    }

    [Fact]
    public void DecompositionsIntoWronglySizedMatricesThrow()
    {
        Matrix a = Shapes()[0];
        Assert.Throws<InvalidOperationException>(() => a.QR_decomposition(new Matrix(4, 4), new Matrix(3, 3)));
        // For the 4 by 3 input, S must be 4 by 3, so a 4 by 4 S is refused; in the wide case
        // below, S is given as 5 by 3 instead of 3 by 5.
        Assert.Throws<InvalidOperationException>(() => a.SVD(new Matrix(4, 4), new Matrix(4, 4), new Matrix(3, 3)));
        Assert.Throws<InvalidOperationException>(() => Shapes()[2].SVD(new Matrix(3, 3), new Matrix(5, 3), new Matrix(5, 5)));
    }
}
