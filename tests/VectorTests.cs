/*
 * Tests Vector arithmetic, length, unit vector, dot product, sub-vector access and conversion to
 * column and row matrices. It also checks the InvalidOperationException expected for mismatched
 * sizes, zero divisors, a zero-length unit vector and invalid ranges.
 */
using System;
using Xunit;
using static Check;

public class VectorTests
{
    [Fact]
    public void ArithmeticAndMeasures()
    {
        Vector a = V(3, 4);
        Vector b = V(1, -2);
        Equal(V(4, 2), a + b);
        Equal(V(2, 6), a - b);
        Equal(V(6, 8), a * 2.0);
        Equal(V(6, 8), 2.0 * a);
        Equal(V(6, 8), a * 2);
        Equal(V(6, 8), 2 * a);
        Equal(V(1.5, 2), a / 2.0);
        Equal(V(1.5, 2), a / 2);
        // (3, 4) has length 5, so its unit vector is (0.6, 0.8), and its dot product with (1, -2)
        // is 3 - 8 = -5.
        Assert.Equal(5, a.modulus, 12);
        Equal(V(0.6, 0.8), a.unit_vector);
        Assert.Equal(-5, a.dot(b), 12);
    }

    [Fact]
    public void PartsAndMatrixForms()
    {
        Vector a = V(1, 2, 3, 4);
        // SubVector bounds are inclusive, so (1, 2) gives two entries and (3, 3) gives one.
        Equal(V(2, 3), a.SubVector(1, 2));
        Equal(V(4), a.SubVector(3, 3));
        Vector b = new Vector(4);
        b.assign(a);
        a.SetSubVector(0, 1, V(-1, -2));
        Equal(V(-1, -2, 3, 4), a);
        // b keeps the original entries after a is changed, which shows that assign copied values.
        Equal(V(1, 2, 3, 4), b);
        Equal(M(new double[,] { { 1 }, { 2 }, { 3 }, { 4 } }), b.matrix());
        Equal(M(new double[,] { { 1, 2, 3, 4 } }), b.transpose());
    }

    [Fact]
    public void MismatchedSizesDivisionByZeroAndTheZeroUnitVectorThrow()
    {
        Vector a = V(3, 4);
        Vector c = new Vector(3);
        Assert.Throws<InvalidOperationException>(() => a + c);
        Assert.Throws<InvalidOperationException>(() => a - c);
        Assert.Throws<InvalidOperationException>(() => a.dot(c));
        Assert.Throws<InvalidOperationException>(() => a.assign(c));
        Assert.Throws<InvalidOperationException>(() => a / 0.0);
        Assert.Throws<InvalidOperationException>(() => a / 0);
        // The zero vector has no direction, so asking for its unit vector throws.
        Assert.Throws<InvalidOperationException>(() => c.unit_vector);
        // A first index after the last index is refused, and so is a last index of 3 in a vector
        // of size 3.
        Assert.Throws<InvalidOperationException>(() => c.SubVector(2, 1));
        Assert.Throws<InvalidOperationException>(() => c.SubVector(0, 3));
        Assert.Throws<InvalidOperationException>(() => c.SetSubVector(0, 1, V(1, 2, 3)));
    }
}
