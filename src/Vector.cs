using System;

/// <summary>A simple class implementing Vectors with n real components.
/// Implements Math.Sqrt and so requires
/// the using System directive.
/// </summary>

	public class Vector
{
    /// <summary>
    /// Length of m_data is always m_dim after any constructor, and the indexer checks against
    /// m_dim.
    /// </summary>
    private int m_dim;
    private double[] m_data;
    /// <summary>Default constructor for class - assigns default dimensions</summary>
    public Vector()
    {
        // The default vector is a three-component zero vector.
        m_dim = 3;
        m_data = new double[m_dim];
        for (int i = 0; i < m_dim; i++)
        {
            m_data[i] = 0;
        }
    }

    /// <summary>Constructs a vector of a given dimension for class Vector</summary>
    public Vector(int in_dim)
    {
        // A negative in_dim makes the array allocation throw; zero gives an empty vector whose
        // modulus is 0.
        m_dim = in_dim;
        m_data = new double[m_dim];
        for (int i = 0; i < m_dim; i++)
        {
            m_data[i] = 0;
        }
    }

    /// <summary>Initialises the member data to the values passed to the constructor.</summary>
    public Vector(Vector in_vec)
    {
        // Copies element by element, so later changes to either vector do not affect the other.
        m_dim = in_vec.dim;
        m_data = new double[m_dim];
        for (int i = 0; i < m_dim; i++)
        {
            m_data[i] = in_vec.m_data[i];
        }
    }

    /// <summary>Return vector dimension.</summary>
    public int dim { get { return m_dim; } }

    /// <summary>Indexing operator.</summary>
    public double this[int index]
    {
        get
        {
            // Indices are zero-based; valid range is 0 to m_dim - 1.
            if ((index < 0) || (index >= m_dim))
                throw new System.IndexOutOfRangeException("Index was out of range when accessing an array element");
            return (m_data[index]);
        }
        set
        {
            if ((index < 0) || (index >= m_dim))
                throw new System.IndexOutOfRangeException("Index was out of range when setting an array element");
            m_data[index] = value;
        }
    }

    /// <summary> Return modulus of vector.</summary>
    public double modulus
    {
        get
        {
            // Sums the squares before taking the root, e.g. (3, 4) gives sqrt(25) = 5.
            double sum_of_sqs = 0.0;
            for (int i = 0; i < m_dim; i++)
            {
                sum_of_sqs = sum_of_sqs + (m_data[i] * m_data[i]);
            }
            return (Math.Sqrt(sum_of_sqs));
        }
    }

    /// <summary> Assign - sets the values of the current vector to those of the input argument.</summary> 
    public void assign(Vector vec)
    {
        // The target keeps its own storage; only the values are copied, so the sizes must match
        // exactly.
        if (m_dim != vec.dim)
        {
            throw new System.InvalidOperationException("Incompatible dimensions for Vector assignment");
        }
        for (int i = 0; i < m_dim; i++)
        {
            m_data[i] = vec[i];
        }
    }

    /// <summary> Unit vector - return a unit vector in the same direction as self.</summary>
    public Vector unit_vector
    {
        get
        {
            Vector return_vec = new Vector(this);
            // The zero vector has no direction, so it is rejected here rather than producing NaN
            // components.
            if (this.modulus == 0.0)
            {
                throw new System.InvalidOperationException("Cannot calculate the unit vector of the zero vector");
            }
            else
            {
                for (int i = 0; i < m_dim; i++)
                {
                    return_vec.m_data[i] = return_vec.m_data[i] / this.modulus;
                }
            }
            return (return_vec);
        }
    }

    /// <summary> Addition operator for two vectors</summary>
    public static Vector operator +(Vector vec1, Vector vec2)
    {
        // Both operands must have the same dimension; the result is a new vector and neither input
        // is changed.
        if (vec1.m_dim != vec2.m_dim)
        { throw new System.InvalidOperationException("Attempting to add two vectors of different dimensions"); }
        else
        {
            Vector return_vec = new Vector(vec1.m_dim);
            for (int i = 0; i < vec1.m_dim; i++)
            {
                return_vec[i] = vec1[i] + vec2[i];
            }
            return return_vec;
        }
    }

    /// <summary> Subtraction operator for two vectors</summary>
    public static Vector operator -(Vector vec1, Vector vec2)
    {
        if (vec1.m_dim != vec2.m_dim)
        { throw new System.InvalidOperationException("Attempting to subtract two vectors of different dimensions"); }
        else
        {
            Vector return_vec = new Vector(vec1.m_dim);
            for (int i = 0; i < vec1.m_dim; i++)
            {
                return_vec[i] = vec1[i] - vec2[i];
            }
            return return_vec;
        }
    }
    /// <summary> Multiplication operator by a real number</summary>
    public static Vector operator *(Vector vec1, double mul)
    {
        // Starts from a copy so the result has the same dimension; every entry is then
        // overwritten.
        Vector return_vec = new Vector(vec1);
        for (int i = 0; i < vec1.m_dim; i++)
        {
            return_vec[i] = vec1[i] * mul;
        }
        return return_vec;
    }

    /// <summary> Multiplication operator by a real number</summary>
    public static Vector operator *(double mul, Vector vec1)
    {
        Vector return_vec = new Vector(vec1);
        for (int i = 0; i < vec1.m_dim; i++)
        {
            return_vec[i] = vec1[i] * mul;
        }
        return return_vec;
    }

    /// <summary> Multiplication operator by a integer number</summary>
    public static Vector operator *(Vector vec1, int mul)
    {
        Vector return_vec = new Vector(vec1);
        for (int i = 0; i < vec1.m_dim; i++)
        {
            return_vec[i] = vec1[i] * mul;
        }
        return return_vec;
    }

    /// <summary> Multiplication operator by an integer number</summary>
    public static Vector operator *(int mul,Vector vec1)
    {
        Vector return_vec = new Vector(vec1);
        for (int i = 0; i < vec1.m_dim; i++)
        {
            return_vec[i] = vec1[i] * mul;
        }
        return return_vec;
    }

    /// <summary> Divider for a vector by a double</summary>
    public static Vector operator /(Vector vec1, double div)
    {
        Vector return_vec = new Vector(vec1);
        // Only exact zero is rejected; a very small divisor still proceeds and may give very large
        // entries.
        if (div == 0.0)
        {
            throw new System.InvalidOperationException("Attempting to divide by zero");
        }
        else
        {
            for (int i = 0; i < vec1.m_dim; i++)
            {
                return_vec[i] = vec1[i] / div;
            }
            return return_vec;
        }
    }
    /// <summary> Divider for a vector by an integer</summary>
    public static Vector operator /(Vector vec1, int div)
    {
        Vector return_vec = new Vector(vec1);
        // Integer zero is checked separately because this overload takes an int divisor.
        if (div == 0)
        {
            throw new System.InvalidOperationException("Attempting to divide by zero");
        }
        else
        {
            for (int i = 0; i < vec1.m_dim; i++)
            {
                return_vec[i] = vec1[i] / div;
            }
            return return_vec;
        }
    }

    /// <summary>Method for calculation of a Householder vector.</summary>
    public Vector Housholder_vector()
    {
        // Builds v = x + sign(x0)|x|e1 scaled so that v[0] = 1. Each later entry is x_i / beta and
        // the first entry is set afterwards.
        Vector v = new Vector(this);
        double len = modulus;
        if (len != 0)
        {
            double beta;
            // The sign of beta follows x0, so x0 and len are added rather than cancelling. This
            // keeps beta away from zero when x is nearly parallel to e1.
            if (m_data[0] >= 0)
            {
                beta = m_data[0] + len;
            }
            else
            {
                beta = m_data[0] - len;
            }
            // Example: x = (3, 4) gives len = 5 and beta = 8, so v = (1, 0.5).
            for (int i = 1; i < m_dim; i++)
            {
                v[i] = v[i] / beta;
            }
        }
        // For a zero input the loop is skipped and v is e1. The reflection built from e1 then only
        // negates the first component.
        v[0] = 1;
        return (v);
    }

    /// <summary>Returns the vector as an n by 1 column Matrix.</summary>
    public Matrix matrix()
    {
        // Column form (n by 1), used with transpose() to build outer products v * v^T.
        Matrix return_mat = new Matrix(m_dim, 1);
        for (int i = 0; i < m_dim; i++)
        {
            return_mat[i, 0] = m_data[i];
        }
        return (return_mat);
    }
    /// <summary>Returns the transpose of a Vector as a 1 by n row Matrix.</summary>
    public Matrix transpose()
    {
        Matrix return_mat = new Matrix(1, m_dim);
        for (int i = 0; i < m_dim; i++)
        {
            return_mat[0, i] = m_data[i];
        }
        return (return_mat);
    }

    /// <summary>Returns the scalar product of the vector with a second vector of the same dimension.</summary>
    public double dot(Vector vec)
    {
        if (vec.dim != this.dim)
        {
            throw new System.InvalidOperationException("Incompatible dimensions for a dot product");
        }
        double scalar_prod = 0;
        for (int i = 0; i < vec.dim; i++)
        {
            scalar_prod = scalar_prod + (this[i] * vec[i]);
        }
        return (scalar_prod);
    }

    /// <summary>Return a subvector made up of elements between two indexes.</summary>
    public Vector SubVector(int i1, int i2)
    {
        // Both indices are inclusive, so the result has i2 - i1 + 1 entries; i1 == i2 gives a
        // single entry.
        if ((i1 < 0) || (i1 > i2) || (i2 > (this.dim - 1)))
        {
            throw new System.InvalidOperationException("Attempt to get an invalid subvector");
        }
        else
        {
            Vector return_vec = new Vector(1 + i2 - i1);
            for (int i = i1; i <= i2; i++)
            {
                return_vec[i - i1] = this[i];
            }
            return (return_vec);
        }
    }

    /// <summary>Replaces the current vector entries from i1 to i2 with those from an argument vector.</summary>
    public void SetSubVector(int i1, int i2, Vector vec)
    {
        // vec must hold exactly i2 - i1 + 1 entries to fill the inclusive range.
        if ((i1 < 0) || (i1 > i2) || (i2 > (this.dim - 1)) || (vec.dim != (i2 - i1 + 1)))
        {
            throw new System.InvalidOperationException("Invalid attempt to set a subvector");
        }
        else
        {
            for (int i = i1; i <= i2; i++)
            {
                m_data[i] = vec[i - i1];
            }
        }
    }

};
