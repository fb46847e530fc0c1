/*
 * Tests Matrix construction, indexing, entrywise arithmetic, products, row, column, block and
 * diagonal access, and the Householder and Givens helpers. Each test builds small literal matrices
 * with Check.M and Check.V and compares the results with hand-computed values within 1e-9. Bad
 * indices are expected to raise IndexOutOfRangeException. Size mismatches, invalid ranges and
 * division by zero are expected to raise InvalidOperationException.
 */
using System;
using Xunit;
using static Check;

public class MatrixTests
{
    [Fact]
    public void ConstructorsMakeZeroIdentityEyeAndIndependentCopies()
    {
        // The parameterless constructor is expected to give a 3 by 3 zero matrix.
        Equal(new Matrix(3, 3), new Matrix());
        Matrix a = new Matrix(2, 3);
        Equal(M(new double[,] { { 0, 0, 0 }, { 0, 0, 0 } }), a);
        a[1, 2] = 5;
        // Changing a after the copy is made must not reach the copy, so the two may not share
        // entries.
        Matrix copy = new Matrix(a);
        a[1, 2] = 7;
        Assert.Equal(5, copy[1, 2]);
        Equal(M(new double[,] { { 1, 0 }, { 0, 1 } }), Matrix.Identity(2));
        // Eye puts ones on the leading diagonal of a rectangular shape, here 2 by 3.
        Equal(M(new double[,] { { 1, 0, 0 }, { 0, 1, 0 } }), Matrix.Eye(2, 3));
    }

    [Fact]
    public void EntriesAreReadAndWrittenAndOutOfRangeIndicesThrow()
    {
        Matrix a = new Matrix(2, 3);
        a[1, 2] = 4.5;
        Assert.Equal(4.5, a[1, 2]);
        Assert.Throws<IndexOutOfRangeException>(() => a[2, 0]);
        Assert.Throws<IndexOutOfRangeException>(() => a[0, 3]);
        Assert.Throws<IndexOutOfRangeException>(() => a[-1, 0] = 1);
        Assert.Throws<IndexOutOfRangeException>(() => a[0, -1] = 1);
        Vector v = new Vector(2);
        v[1] = 3;
        Assert.Equal(3, v[1]);
        Assert.Throws<IndexOutOfRangeException>(() => v[2]);
        Assert.Throws<IndexOutOfRangeException>(() => v[-1] = 1);
    }

    [Fact]
    public void ArithmeticWorksEntryByEntry()
    {
        Matrix a = M(new double[,] { { 1, 2 }, { 3, 4 } });
        Matrix b = M(new double[,] { { 5, 6 }, { 7, 9 } });
        Equal(M(new double[,] { { 6, 8 }, { 10, 13 } }), a + b);
        Equal(M(new double[,] { { -4, -4 }, { -4, -5 } }), a - b);
        Matrix doubled = M(new double[,] { { 2, 4 }, { 6, 8 } });
        Equal(doubled, 2.0 * a);
        Equal(doubled, a * 2.0);
        // Integer scalars on either side must give the same result as doubles.
        Equal(doubled, 2 * a);
        Equal(doubled, a * 2);
        Equal(M(new double[,] { { 0.5, 1 }, { 1.5, 2 } }), a / 2.0);
    }

    [Fact]
    public void ProductsOfMatricesAndVectors()
    {
        Matrix a = M(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
        Matrix b = M(new double[,] { { 1, 0 }, { 2, 1 }, { 0, 3 } });
        Equal(M(new double[,] { { 5, 11 }, { 14, 23 } }), a * b);
        Equal(V(14, 32), a * V(1, 2, 3));
    }

    [Fact]
    public void UnequalSizesIncompatibleProductsAndDivisionByZeroThrow()
    {
        Matrix a = new Matrix(2, 3);
        Matrix b = new Matrix(3, 2);
        Assert.Throws<InvalidOperationException>(() => a + b);
        Assert.Throws<InvalidOperationException>(() => a - b);
        Assert.Throws<InvalidOperationException>(() => a / 0.0);
        // A 2 by 3 matrix times another 2 by 3 matrix fails because the inner sizes, 3 and 2,
        // differ.
        Assert.Throws<InvalidOperationException>(() => a * a);
        Assert.Throws<InvalidOperationException>(() => a * new Vector(2));
    }

    [Fact]
    public void RowsColumnsBlocksDiagonalAndTransposeAreReadAndSet()
    {
        Matrix a = M(new double[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } });
        Equal(V(4, 5, 6), a.GetRowVector(1));
        Equal(V(3, 6, 9), a.GetColumnVector(2));
        // SubMatrix takes an inclusive first and last row, then an inclusive first and last
        // column, so (1, 2, 1, 2) is the lower-right 2 by 2 block.
        Equal(M(new double[,] { { 5, 6 }, { 8, 9 } }), a.SubMatrix(1, 2, 1, 2));
        Equal(M(new double[,] { { 1, 4, 7 }, { 2, 5, 8 }, { 3, 6, 9 } }), a.transpose());

        Matrix b = new Matrix(3, 3);
        // assign copies the entries, so the later change to a[0, 0] leaves b alone.
        b.assign(a);
        a[0, 0] = 100;
        Assert.Equal(1, b[0, 0]);
        b.SetRowVector(0, V(-1, -2, -3));
        b.SetColumnVector(2, V(-3, -6, -9));
        b.SetSubMatrix(1, 2, 0, 1, M(new double[,] { { 0, 0 }, { 0, 0 } }));
        Equal(M(new double[,] { { -1, -2, -3 }, { 0, 0, -6 }, { 0, 0, -9 } }), b);
        // SetDiagonal replaces only the diagonal and keeps the entries above it from the earlier
        // steps.
        b.SetDiagonal(V(1, 1, 1));
        Equal(M(new double[,] { { 1, -2, -3 }, { 0, 1, -6 }, { 0, 0, 1 } }), b);
    }

    [Fact]
    public void InvalidRowsColumnsAndBlocksThrow()
    {
        Matrix a = new Matrix(2, 3);
        Assert.Throws<InvalidOperationException>(() => a.assign(new Matrix(3, 2)));
        Assert.Throws<InvalidOperationException>(() => a.GetRowVector(2));
        Assert.Throws<InvalidOperationException>(() => a.GetRowVector(-1));
        Assert.Throws<InvalidOperationException>(() => a.SetRowVector(0, new Vector(2)));
        Assert.Throws<InvalidOperationException>(() => a.GetColumnVector(3));
        Assert.Throws<InvalidOperationException>(() => a.SetColumnVector(0, new Vector(3)));
        // A first row past the last row is an invalid range, and so is a last column of 3 in a
        // 3-column matrix.
        Assert.Throws<InvalidOperationException>(() => a.SubMatrix(1, 0, 0, 1));
        Assert.Throws<InvalidOperationException>(() => a.SubMatrix(0, 1, 0, 3));
        Assert.Throws<InvalidOperationException>(() => a.SetSubMatrix(0, 1, 0, 1, new Matrix(2, 3)));
        Assert.Throws<InvalidOperationException>(() => a.SetDiagonal(new Vector(2)));
    }

    [Fact]
    public void HouseholderReflectionsMultiplyOnEitherSide()
    {
        Vector v = V(3, 4).Housholder_vector();
        // (1, 0.5) is (8, 4) scaled to a leading 1, and (8, 4) is (3, 4) with its length, 5, added
        // to the first entry.
        Equal(V(1, 0.5), v);
        // p is the reflection I - 2vv transpose/(v transpose v), with v transpose v = 1.25, and
        // both in-place methods are checked against it.
        Matrix p = Matrix.Identity(2) - 2.0 * v.matrix() * v.transpose() / v.dot(v);
        Matrix a = M(new double[,] { { 3, 1 }, { 4, 2 } });

        Matrix rows = new Matrix(a);
        rows.Row_householder(v);
        Equal(p * a, rows);
        // Traced through: p maps the first column (3, 4) to (-5, 0). For (1, 2), v·(1, 2) = 2, so
        // the column loses 2·2/1.25 = 3.2 times v, which gives (-2.2, 0.4).
        Equal(M(new double[,] { { -5, -2.2 }, { 0, 0.4 } }), rows);

        Matrix columns = new Matrix(a);
        columns.Column_householder(v);
        Equal(a * p, columns);

        // Row_householder needs as many rows as v has entries, and Column_householder needs as
        // many columns.
        Assert.Throws<InvalidOperationException>(() => new Matrix(3, 2).Row_householder(v));
        Assert.Throws<InvalidOperationException>(() => new Matrix(2, 3).Column_householder(v));
    }

    [Fact]
    public void GivensRotationsZeroTheSecondEntry()
    {
        Matrix a = new Matrix();
        double c = 0, s = 0;
        a.Calculate_Givens_parameters(3, 4, ref c, ref s);
        // For (3, 4), the expected parameters are c = -0.6 and s = 0.8, and applying them rotates
        // the pair onto (-5, 0).
        Assert.Equal(-0.6, c, 12);
        Assert.Equal(0.8, s, 12);
        Matrix column = M(new double[,] { { 3 }, { 4 }, { 7 } });
        // Only rows 0 and 1 are rotated, so the 7 in row 2 stays untouched.
        column.Givens_pre_multiplication(0, 1, c, s);
        Equal(M(new double[,] { { -5 }, { 0 }, { 7 } }), column);

        a.Calculate_Givens_parameters(4, 3, ref c, ref s);
        Matrix row = M(new double[,] { { 7, 4, 3 } });
        // Post-multiplication rotates columns 1 and 2, turning (4, 3) into (5, 0) and leaving
        // column 0 as it was.
        row.Givens_post_multiplication(1, 2, c, s);
        Equal(M(new double[,] { { 7, 5, 0 } }), row);

        // When both inputs are zero, the expected result is the identity rotation, c = 1 and s =
        // 0.
        a.Calculate_Givens_parameters(0, 0, ref c, ref s);
        Assert.Equal(1, c);
        Assert.Equal(0, s);
    }
}
