using System;

/// <summary>A simple class implementing Matrix with n real components.</summary>

public class Matrix
{
    // Throws an InvalidOperationException if you attempt to set zero_tolerance to zero or a negative number.
    private static double m_zero_tolerance = 1e-14;
    /// <summary>
    /// These statics are shared by every Matrix instance, so changing one affects all later calls.
    /// </summary>
    private static int max_no_SVD_iterations = 10000;
    private static bool unlocked = false;
    private int m_nrows;
    private int m_ncols;
    private double[,] m_data;
    /// <summary>Default constructor for class - assigns default dimensions</summary>
    public Matrix()
    {
        // The default matrix is a 3 by 3 zero matrix.
        m_nrows = 3;
        m_ncols = 3;
        m_data = new double[m_nrows, m_ncols];
        for (int i = 0; i < m_nrows; i++)
        {
            for (int j = 0; j < m_ncols; j++)
            {
                m_data[i, j] = 0;
            }
        }
    }
    /// <summary>Constructs a matrix of given dimensions</summary>
    public Matrix(int in_nrows, int in_ncols)
    {
        m_nrows = in_nrows;
        m_ncols = in_ncols;
        m_data = new double[m_nrows, m_ncols];
        for (int i = 0; i < m_nrows; i++)
        {
            for (int j = 0; j < m_ncols; j++)
            {
                m_data[i, j] = 0;
            }
        }
    }

    /// <summary>Constructs a matrix and sets its initial value to that of a given input matrix.</summary>
    public Matrix(Matrix in_mat)
    {
        // This is a deep copy of the values, so the new matrix does not share storage with in_mat.
        m_nrows = in_mat.m_nrows;
        m_ncols = in_mat.m_ncols;
        m_data = new double[m_nrows, m_ncols];
        for (int i = 0; i < m_nrows; i++)
        {
            for (int j = 0; j < m_ncols; j++)
            {
                m_data[i, j] = in_mat.m_data[i, j];
            }
        }
    }
    /// <summary>Read-only property to return the number of rows</summary>
    public int nrows
    {
        get
        {
            return m_nrows;
        }
    }

    /// <summary>Read-only property to return the number of columns</summary>
    public int ncols
    {
        get
        {
            return m_ncols;
        }
    }

    /// <summary>Property to return and set the maximum number of iterations in the SVD algorithm.
    /// Allowable to modify this if there is not time to complete the iteration.</summary>
    public static int max_no_SVD_loops
    {
        get
        {
            return max_no_SVD_iterations;
        }
        set
        {
            // The value is stored without any range check.
            max_no_SVD_iterations = value;
        }
    }

    /// <summary>Property to return and set the zero tolerance used to stop iterations in the SVD algorithm
    /// </summary>
    public static double zero_tolerance
    {
        get
        {
            return m_zero_tolerance;
        }
        set
        {
            // Zero or negative tolerances are rejected, because is_bidiagonal compares absolute
            // values against this bound.
            if (value <= 0.0)
            {
                throw new System.InvalidOperationException("Zero tolerance must be a positive number.");
            }
            m_zero_tolerance = value;
        }
    }


    /// <summary>2D indexing operator for Matrix.</summary>
    public double this[int index1, int index2]
    {
        get
        {
            // Both indices are zero-based and checked before access, so bad indices throw
            // IndexOutOfRangeException with this message.
            if (index1 < 0 || index1 >= m_nrows || index2 < 0 || index2 >= m_ncols)
                throw new System.IndexOutOfRangeException("Index was out of range when getting an array element");
            return (m_data[index1, index2]);

        }
        set
        {
            if (index1 < 0 || index1 >= m_nrows || index2 < 0 || index2 >= m_ncols)
                throw new System.IndexOutOfRangeException("Index was out of range when setting an array element");
            m_data[index1, index2] = value;
        }
    }

    /// <summary>Returns the identity matrix of dimension size.</summary>
    public static Matrix Identity(int size)
    {
        Matrix return_mat = new Matrix(size, size);
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (i == j)
                {
                    return_mat[i, j] = 1;
                }
                else
                {
                    return_mat[i, j] = 0;
                }
            }
        }
        return return_mat;
    }

    /// <summary>Returns an m by n matrix with ones on the principal diagonal.</summary>
    public static Matrix Eye(int m, int n)
    {
        Matrix return_mat = new Matrix(m, n);
        // For a non-square shape only the first min(m, n) diagonal entries are 1, e.g. Eye(2, 3) =
        // [[1,0,0],[0,1,0]].
        int dim = Math.Min(m, n);
        for (int i = 0; i < dim; i++)
        {
            return_mat[i, i] = 1;
        }
        return return_mat;
    }

    /// <summary>Addition operator for two Matrix.</summary>
    public static Matrix operator +(Matrix mat1, Matrix mat2)
    {
        // Dimensions must match exactly; the result is new and neither operand is modified.
        Matrix return_mat = new Matrix(mat1.m_nrows, mat1.m_ncols);
        if ((mat1.m_nrows != mat2.m_nrows) || (mat1.m_ncols != mat2.m_ncols))
        {
            throw new System.InvalidOperationException("attempt to add two matrices of unequal dimension");
        }
        else
        {
            for (int i = 0; i < mat1.m_nrows; i++)
            {
                for (int j = 0; j < mat1.m_ncols; j++)
                {
                    return_mat[i, j] = mat1[i, j] + mat2[i, j];
                }
            }
        }
        return return_mat;
    }

    /// <summary>Subtraction operator for two Matrix.</summary>
    public static Matrix operator -(Matrix mat1, Matrix mat2)
    {
        Matrix return_mat = new Matrix(mat1.m_nrows, mat1.m_ncols);
        if ((mat1.m_nrows != mat2.m_nrows) || (mat1.m_ncols != mat2.m_ncols))
        {
            throw new System.InvalidOperationException("attempt to subtract two matrices of unequal dimension");
        }
        else
        {
            for (int i = 0; i < mat1.m_nrows; i++)
            {
                for (int j = 0; j < mat1.m_ncols; j++)
                {
                    return_mat[i, j] = mat1[i, j] - mat2[i, j];
                }
            }
        }
        return return_mat;
    }

    /// <summary>Multiplication by a double</summary>
    public static Matrix operator *(double mul, Matrix mat2)
    {
        Matrix return_mat = new Matrix(mat2.m_nrows, mat2.m_ncols);
        for (int i = 0; i < mat2.m_nrows; i++)
        {
            for (int j = 0; j < mat2.m_ncols; j++)
            {
                return_mat[i, j] = mul * mat2[i, j];
            }
        }
        return return_mat;
    }

    /// <summary>Multiplication by a double</summary>
    public static Matrix operator *(Matrix mat1, double mul)
    {
        Matrix return_mat = new Matrix(mat1.m_nrows, mat1.m_ncols);
        for (int i = 0; i < mat1.m_nrows; i++)
        {
            for (int j = 0; j < mat1.m_ncols; j++)
            {
                return_mat[i, j] = mul * mat1[i, j];
            }
        }
        return return_mat;
    }

    /// <summary>Multiplication by an integer</summary>
    public static Matrix operator *(int mul, Matrix mat2)
    {
        Matrix return_mat = new Matrix(mat2.m_nrows, mat2.m_ncols);
        for (int i = 0; i < mat2.m_nrows; i++)
        {
            for (int j = 0; j < mat2.m_ncols; j++)
            {
                return_mat[i, j] = mul * mat2[i, j];
            }
        }
        return return_mat;
    }

    /// <summary>Multiplication by an integer</summary>
    public static Matrix operator *(Matrix mat1, int mul)
    {
        Matrix return_mat = new Matrix(mat1.m_nrows, mat1.m_ncols);
        for (int i = 0; i < mat1.m_nrows; i++)
        {
            for (int j = 0; j < mat1.m_ncols; j++)
            {
                return_mat[i, j] = mul * mat1[i, j];
            }
        }
        return return_mat;
    }

    /// <summary>Division by a double</summary>
    public static Matrix operator /(Matrix mat1, double div)
    {
        Matrix return_mat = new Matrix(mat1.m_nrows, mat1.m_ncols);
        if (div == 0.0)
        {
            throw new System.InvalidOperationException("attempt to divide by zero");
        }
        else
        {
            for (int i = 0; i < mat1.m_nrows; i++)
            {
                for (int j = 0; j < mat1.m_ncols; j++)
                {
                    return_mat[i, j] = mat1[i, j] / div;
                }
            }
        }
        return return_mat;
    }

    /// <summary>Multiplication by a Matrix</summary>
    public static Matrix operator *(Matrix mat1, Matrix mat2)
    {
        Matrix return_mat = new Matrix(mat1.m_nrows, mat2.m_ncols);
        // Inner dimensions must agree; the result is nrows(mat1) by ncols(mat2).
        if (mat1.m_ncols != mat2.m_nrows)
        {
            throw new System.InvalidOperationException("attempt to multiply two matrices of incompatible dimension");
        }
        double sum;
        for (int i = 0; i < mat1.m_nrows; i++)
        {
            for (int j = 0; j < mat2.m_ncols; j++)
            {
                sum = 0;
                for (int k = 0; k < mat1.m_ncols; k++)
                {
                    sum = sum + (mat1[i, k] * mat2[k, j]);
                }
                return_mat[i, j] = sum;
            }
        }
        return return_mat;
    }

    /// <summary>Multiplication by a vector</summary>
    public static Vector operator *(Matrix mat1, Vector vec2)
    {
        Vector return_vec = new Vector(mat1.nrows);
        // The result has mat1.nrows entries and needs vec2.dim == mat1.ncols.
        if (mat1.m_ncols != vec2.dim)
        {
            throw new System.InvalidOperationException("attempt to mutiply vector by matrix of incompatible dimensions");
        }
        for (int i = 0; i < mat1.m_nrows; i++)
        {
            return_vec[i] = 0.0;
            for (int j = 0; j < mat1.m_ncols; j++)
            {
                return_vec[i] = return_vec[i] + (mat1[i, j] * vec2[j]);
            }
        }
        return return_vec;
    }

    /// <summary>Assigns the entries of one matrix to those of another of the same dimensions</summary>
    public void assign(Matrix mat)
    {
        // Copies values into the existing storage, so the sizes must already match.
        if ((mat.m_ncols != this.ncols) || (mat.m_nrows != this.nrows))
        {
            throw new System.InvalidOperationException("attemp to assign a matrix of incompatible size");
        }
        else
        {
            for (int i = 0; i < this.nrows; i++)
            {
                for (int j = 0; j < this.ncols; j++)
                {
                    m_data[i, j] = mat[i, j];
                }
            }
        }
    }

    /// <summary>Returns a Vector made up of the i-th row of the matrix.</summary>
    public Vector GetRowVector(int i)
    {
        Vector return_vec = new Vector(m_ncols);
        // Row indices run from 0 to nrows - 1.
        if ((i < 0) || (i > (m_nrows - 1)))
        {
            throw new System.InvalidOperationException("Attempt to get an invalid row");
        }
        for (int j = 0; j < m_ncols; j++)
        {
            return_vec[j] = m_data[i, j];
        }
        return (return_vec);
    }

    /// <summary>Set the entries in a row of the matrix to those in a given Vector of appropriate dimension.</summary>
    public void SetRowVector(int i, Vector vec)
    {
        if ((i < 0) || (i > (m_nrows - 1)) || (vec.dim != m_ncols))
        {
            throw new System.InvalidOperationException("Attempt to set an invalid row");
        }
        for (int j = 0; j < m_ncols; j++)
        {
            this[i, j] = vec[j];
        }
    }

    /// <summary>Returns a Vector made up of the i-th column of the matrix.</summary>
    public Vector GetColumnVector(int i)
    {
        Vector return_vec = new Vector(m_nrows);
        if ((i < 0) || (i > (m_ncols - 1)))
        {
            throw new System.InvalidOperationException("Attempt to get an invalid column");
        }
        for (int j = 0; j < m_nrows; j++)
        {
            return_vec[j] = m_data[j, i];
        }
        return (return_vec);
    }

    /// <summary>Set the entries in a column of the matrix to those in a given Vector of appropriate dimension.</summary>
    public void SetColumnVector(int i, Vector vec)
    {
        if ((i < 0) || (i > (m_ncols - 1)) || (vec.dim != m_nrows))
        {
            throw new System.InvalidOperationException("Attempt to get an invalid column");
        }
        for (int j = 0; j < m_nrows; j++)
        {
            this[j, i] = vec[j];
        }
    }

    /// <summary>Returns a submatrix made up with rows i1 to i2 and columns j1 to j2.</summary>
    public Matrix SubMatrix(int i1, int i2, int j1, int j2)
    {
        // All four bounds are inclusive; the block is (i2 - i1 + 1) by (j2 - j1 + 1).
        if ((i1 < 0) || (i2 < i1) || (i2 >= m_nrows) || (j1 < 0) || (j2 < j1) || (j2 >= m_ncols))
        {
            throw new System.InvalidOperationException("Attempt to get an invalid submatrix");
        }
        Matrix return_mat = new Matrix(1 + i2 - i1, 1 + j2 - j1);
        for (int i = i1; i <= i2; i++)
        {
            for (int j = j1; j <= j2; j++)
            {
                return_mat[i - i1, j - j1] = this[i, j];
            }
        }
        return (return_mat);
    }

    /// <summary>This method replaces a submatrix  specified by row indexes i1 to i2 and 
    /// column indexes  j1 to j2 at this matrix's values with those from an input matrix of the right dimensions.</summary>
    public void SetSubMatrix(int i1, int i2, int j1, int j2, Matrix mat)
    {
        // mat must exactly match the size of the inclusive target block.
        if ((i1 < 0) || (i2 < i1) || (i2 >= m_nrows) || (j1 < 0) || (j2 < j1) || (j2 >= m_ncols) || (mat.ncols != (1 + j2 - j1)) || (mat.nrows != (1 + i2 - i1)))
        {
            throw new System.InvalidOperationException("Attempt to set an invalid submatrix");
        }
        for (int i = i1; i <= i2; i++)
        {
            for (int j = j1; j <= j2; j++)
            {
                this[i, j] = mat[i - i1, j - j1];
            }
        }
    }

    /// <summary>Sets the diagonal entries of a matrix equal to those of a given diagonal Vector of the appropriate dimension</summary>
    public void SetDiagonal(Vector diag)
    {
        // Only square matrices are accepted, and off-diagonal entries are left unchanged.
        if ((m_ncols != m_nrows) || (diag.dim != m_ncols))
        {
            throw new System.InvalidOperationException("Attempt to set a diagonal of a non-square matrix");
        }
        for (int i = 0; i < m_ncols; i++)
        {
            this[i, i] = diag[i];
        }
    }

    /// <summary>Returns the transpose of a matrix.</summary>
    public Matrix transpose()
    {
        Matrix transpose = new Matrix(m_ncols, m_nrows);
        for (int i = 0; i < transpose.m_nrows; i++)
        {
            for (int j = 0; j < transpose.m_ncols; j++)
            {
                transpose[i, j] = this[j, i];
            }
        }
        return transpose;
    }

    /// <summary>For an n by m matrix A multiplying A by P = I - 2*v*transpose(v) / transpose(v)*v gives the resultant matrix from
    /// reflecting each row vector s of A in a hyperplane whose normal vector is given by v. The result is s - 2*(s.v)v/(v.v).
    /// It calculates the product PA = A - 2*v*transpose(v)*A / transpose(v)*v and assigns the contents of this matrix to the result.</summary>
    public void Row_householder(Vector v)
    {
        if (v.dim != this.nrows)
        {
            throw new System.InvalidOperationException("Invalid attempt to perform a Householder pre-multiplication");
        }
        // Computes A + factor * v * (A^T v)^T, which equals (I - 2vv^T/v.v)A without forming the n
        // by n reflector.
        double factor = -2.0 / v.dot(v);
        Vector temp = factor * this.transpose() * v;
        Matrix products = v.matrix() * temp.matrix().transpose();
        // The right-hand side is fully evaluated into a new matrix before it is written back, so
        // the update does not read partly modified entries.
        this.SetSubMatrix(0, this.nrows - 1, 0, this.ncols - 1, products + this);
    }

    /// <summary>For an m by n matrix A multiplying A by P= I - 2*v*transpose(v) / transpose(v)*v gives the resultant matrix from
    /// reflecting each column vector s of A in a hyperplane whose normal vector is given by v. The result is s - 2*(s.v)v/(v.v).
    /// It calculates the product AP = A - 2*A*v*transpose(v) / transpose(v)*v and assigns the contents of this matrix to the result.</summary>
    public void Column_householder(Vector v)
    {
        if (v.dim != this.ncols)
        {
            throw new System.InvalidOperationException("Invalid attempt to perform a Householder post-multiplication");
        }
        // Computes A + factor * (A v) v^T, which equals A(I - 2vv^T/v.v) without forming the
        // reflector.
        double factor = -2.0 / v.dot(v);
        Vector temp = factor * this * v;
        Matrix products = temp.matrix() * v.matrix().transpose();
        this.SetSubMatrix(0, this.nrows - 1, 0, this.ncols - 1, products + this);
    }

    /// <summary>Reduces an m by n matrix to the bidiagonal form A = UBT using Housholder transformations</summary>
    private void Bidiagonalisation2(Matrix U, Matrix V)
    {
        int nouter; // counts number of iterations of the outer reduction loop over the columns.
        int ninner; // counts number of iterations of the inner reduction loop over the rows.

        // Loop counts depend on shape. For example, 4x3 gives nouter = 3 and ninner = 1, 3x3 gives
        // 2 and 1, and 2x4 gives 2 and 2.
        if (nrows >= ncols)
        {
            ninner = ncols - 2;
            
            if (nrows == ncols)
            {
                nouter = ncols - 1;
               
            }
            else
            {
                nouter = ncols;
            }
        }
        else
        {
           nouter = nrows;
            ninner = ncols - 2;
        }

        // The matrix U has to accumulate column operations in the inner loop and row operations in the outer loop
        // so we must initialise it to the identity matrix and build it up as the loops proceed.

        Matrix U1 = Identity(nrows);
        Matrix V1 = Identity(ncols);


        // Each pass zeroes column 'outer' below the diagonal with a reflector from the left. It
        // then zeroes row 'outer' beyond the superdiagonal with a reflector from the right.
        for (int outer = 0; outer < nouter; outer++)
        {
            Vector v = this.GetColumnVector(outer).SubVector(outer, nrows - 1).Housholder_vector();
            Matrix tempu = Identity(nrows - outer) - (2.0 * v.matrix() * v.matrix().transpose() / v.dot(v));

// Make a matrix which is of dimension nrows * nrows, because it has to be multiplied by the matrix U which is of dimension nrows * nrows
            Matrix Amat = new Matrix(nrows, nrows);

            // The reflector is embedded as diag(I_outer, tempu), so rows already reduced are left
            // unchanged.
            if (outer > 0)
            {
                Matrix iden = Identity(outer);
                Amat.SetSubMatrix(0, outer - 1, 0, outer - 1, iden);
                Amat.SetSubMatrix(outer, nrows - 1, outer, nrows - 1, tempu);
            }
            else
            {
                Amat.assign(tempu);
            }

            // The same reflector is applied to this matrix and accumulated into U1, so U1 * A
            // equals the current matrix at every step.
            this.assign(Amat * this);

            U1 = Amat * U1;

            if (outer < ninner)
            {
                    Vector w = this.GetRowVector(outer).SubVector(outer + 1, ncols - 1).Housholder_vector();
                    Matrix tempv = Identity(ncols - outer - 1) - 2.0 * w.matrix() * w.matrix().transpose() / w.dot(w);

// Make a matrix which is of dimension ncols * ncols, because it has to be multiplied by the matrix V which is of dimension ncols * ncols
                Matrix Bmat = new Matrix(ncols, ncols);
                // Padding with an (outer+1) identity keeps column 'outer' and the columns to its
                // left unchanged.
                Matrix iden2 = Identity(outer + 1);
                Bmat.SetSubMatrix(0, outer, 0, outer, iden2);
                Bmat.SetSubMatrix(outer + 1, ncols - 1, outer + 1, ncols - 1, tempv);
                this.assign(this * Bmat);

                V1 = V1 * Bmat;
            }
        }

        V.assign(V1.transpose());
        U.assign(U1);
    }

    /// <summary>Reduces an m by n matrix to the bidiagonal form A = UBT using Housholder transformations
    /// It also builds up the matrices U and transpose V and computes B = U.transpose() * A * V. It uses the other Housholder
    /// reduction methods Column_householder and Row_householder and the methods Identity, Eye, GetRowVector, GetColumnVector, SubMatrix.
    /// It uses the alternative way to reduce a general matrix A by constructing the Housholder matrices for U and V and then multiplying them
    /// together so that A B = U.transpose() * A * V  .The methods used are Row_householder, Column_householder, SetSubMatrix, GetRowVector and GetColumnVector.
    /// If there is a vector argument, the methods used are Vector.Housholder_vector, Matrix.SubMatrix, Vector.SubVector, Matrix.transpose and Vector.dot. </summary>

    private void Bidiagonalisation3(Matrix U, Matrix B, Matrix V)
    {
        // For wide matrices ninner = nrows. That count governs the row reflectors, and the final
        // leftover row is handled after the loop.
        int nouter; // counts number of iterations of the outer reduction loop over the columns.
        int ninner; // counts number of iterations of the inner reduction loop over the rows.

        if (nrows >= ncols)
        {
            ninner = ncols - 2;
            if (nrows == ncols)
            {
                nouter = ncols - 1;
            }
            else
            {
                nouter = ncols;
            }
        }
        else
        {
            nouter = nrows - 1;
            ninner = nrows;
        }

        // Reduction works on a copy, so this matrix is unchanged and B is recomputed from it at
        // the end.
        Matrix Temp = new Matrix(this);

        Matrix U_column_vectors = new Matrix(nrows, ncols);

        Matrix V_row_vectors = new Matrix(nrows, ncols);

        for (int outer = 0; outer < nouter; outer++)
        {
            // Each Householder vector is stored in the column 'outer' of U_column_vectors,
            // starting at row 'outer'. U is rebuilt from these stored vectors later.
            Vector column = Temp.GetColumnVector(outer).SubVector(outer, nrows - 1).Housholder_vector();
            U_column_vectors.SetSubMatrix(outer, nrows - 1, outer, outer, column.matrix());
            Matrix T1 = Temp.SubMatrix(outer, nrows - 1, outer, ncols - 1);
            T1.Row_householder(column);
            Temp.SetSubMatrix(outer, nrows - 1, outer, ncols - 1, T1);

            if (outer < ninner)
            {
                Vector row = Temp.GetRowVector(outer).SubVector(outer + 1, ncols - 1).Housholder_vector();
                V_row_vectors.SetSubMatrix(outer, outer, outer + 1, ncols - 1, row.matrix().transpose());

                Matrix T2 = Temp.SubMatrix(outer, nrows - 1, outer + 1, ncols - 1);
                T2.Column_householder(row);
                Temp.SetSubMatrix(outer, nrows - 1, outer + 1, ncols - 1, T2);
            }
        }

        // if the dimension of the number of columns is larger than the number of rows, there is a remaining row vector in the last row which must be dealt with.
        if (ncols > nrows)
        {

            Vector row2 = Temp.GetRowVector(nrows - 1).SubVector(nrows, ncols - 1).Housholder_vector();
            V_row_vectors.SetSubMatrix(nrows - 1, nrows - 1, nrows, ncols - 1, row2.matrix().transpose());
            Matrix T3 = Temp.SubMatrix(nrows - 1, nrows - 1, nrows, ncols - 1);
            T3.Column_householder(row2);
            Temp.SetSubMatrix(nrows - 1, nrows - 1, nrows, ncols - 1, T3);
        }

        Matrix U1 = Eye(nrows, ncols);

        // Reflectors are applied in reverse order, so U1 becomes H0 H1 ... H(k-1) acting on the
        // first columns of the identity.
        for (int outer = nouter - 1; outer >= 0; outer--)
        {
            Matrix tempU = U1.SubMatrix(outer, nrows - 1, outer, ncols - 1);
            Vector W = U_column_vectors.GetColumnVector(outer).SubVector(outer, nrows - 1);
            tempU.Row_householder(W);
            U1.SetSubMatrix(outer, nrows - 1, outer, ncols - 1, tempU);
        }

        U.assign(U1);

// Here multiplying a matrix V1 by a Housholder matrix, which is equivalent to right multiplying A by V1.transpose(). The column vectors have to be multiplied in the reverse order to the row vectors.
        Matrix V1 = Identity(ncols);

        for (int outer = ninner - 1; outer >= 0; outer--)
        {
            // For a wide matrix the last row reflector lives in row nrows - 1 and covers columns
            // nrows to ncols - 1.
            if ((outer == (nrows - 1)) && (nrows < ncols))
            {
                Matrix tempV = V1.SubMatrix(nrows - 1, ncols - 1, nrows, ncols - 1);
                Vector Q = V_row_vectors.GetRowVector(nrows - 1).SubVector(nrows, ncols - 1);
                tempV.Column_householder(Q);
                V1.SetSubMatrix(nrows - 1, ncols - 1, nrows, ncols - 1, tempV);

            }
            else
            {
                Matrix tempV = V1.SubMatrix(outer + 1, ncols - 1, outer + 1, ncols - 1);
                Vector Q = V_row_vectors.GetRowVector(outer).SubVector(outer+1,ncols-1);
                tempV.Column_householder(Q);
                V1.SetSubMatrix(outer+1, ncols - 1, outer+1, ncols - 1, tempV);
            }
        }

        V.assign(V1.transpose());

// Carry out the matrix multiplications to right and left multiply the matrix to be reduced by the transpose of U and by V respectively.
        B.assign(U.transpose() * this * V);
    }


    /// <summary>Reduces an m by n matrix to the bidiagonal form B = transpose(U)AV using Housholder transformations
    /// The other Housholder reduction methods such as Column_householder and Row_householder are not used.</summary>
    public void Bidiagonalisation(Matrix U, Matrix V)
    {
        // This version reduces the matrix in place, so it overwrites this matrix with its
        // bidiagonal form.
        int nouter; // counts number of iterations of the outer reduction loop over the columns.
        int ninner; // counts number of iterations of the inner reduction loop over the rows.

        // For example, 4x3 gives nouter = 3 and ninner = 1, and 2x4 gives nouter = 1 and ninner =
        // 2.
        if (this.nrows >= this.ncols)
        {
            ninner = ncols - 2;
            if (nrows == ncols)
            {
                nouter = ncols - 1;
            }
            else
            {
                nouter = ncols;
            }
        }
        else
        {
            nouter = nrows - 1;
            ninner = nrows;
        }

// We create two new matrices to store the housholder vectors for U stored in columns and V stored in rows.
        Matrix U_column_vectors = new Matrix(nrows, ncols);
        Matrix V_row_vectors = new Matrix(nrows, ncols);

        for (int outer = 0; outer < nouter; outer++)
        {
            // Only the part of the column at or below the diagonal is reflected, so the entries
            // above it stay unchanged.
            Vector column = this.GetColumnVector(outer).SubVector(outer, nrows - 1).Housholder_vector();
            U_column_vectors.SetSubMatrix(outer, nrows - 1, outer, outer, column.matrix());
            // The block starts at column 'outer', because the columns to its left are already zero
            // below the diagonal.
            Matrix T1 = this.SubMatrix(outer, nrows - 1, outer, ncols - 1);
            T1.Row_householder(column);
            this.SetSubMatrix(outer, nrows - 1, outer, ncols - 1, T1);

            if (outer < ninner)
            {
                // The row reflector starts one column right of the diagonal, so the superdiagonal
                // entry stays and the entries beyond it are zeroed.
                Vector row = this.GetRowVector(outer).SubVector(outer + 1, ncols - 1).Housholder_vector();
                V_row_vectors.SetSubMatrix(outer, outer, outer + 1, ncols - 1, row.matrix().transpose());

                Matrix T2 = this.SubMatrix(outer, nrows - 1, outer + 1, ncols - 1);
                T2.Column_householder(row);
                this.SetSubMatrix(outer, nrows - 1, outer + 1, ncols - 1, T2);
            }
        }

// if the dimension of the number of columns is larger than the number of rows, there is a remaining row vector in the last row which must be dealt with.
        if (ncols > nrows)
        {

            Vector row2 = this.GetRowVector(nrows - 1).SubVector(nrows, ncols - 1).Housholder_vector();
            V_row_vectors.SetSubMatrix(nrows - 1, nrows - 1, nrows, ncols - 1, row2.matrix().transpose());
            Matrix T3 = this.SubMatrix(nrows - 1, nrows - 1, nrows, ncols - 1);
            T3.Column_householder(row2);
            this.SetSubMatrix(nrows - 1, nrows - 1, nrows, ncols - 1, T3);
        }

// Now start building up the orthogonal matrices U and transpose V by applying row and column operations respectively.

// Here multiplying two matrices together forming U, which is the product of two Householder matrices (I - 2*v.transpose()*v/norm_v^2) 
// as U = (I - 2*v_(n-1)*v_(n-1).transpose()/||v_(n-1)||^2) * (I - 2*v_(n-2)*v_(n-2).transpose()/||v_(n-2)||^2) *
//        (I - 2*v_(n-3)*v_(n-3).transpose()/||v_(n-3)||^2) *...* (I - 2*v_0*v_0.transpose()/||v_0||^2) 
// It was simpler and more intuitive to left multiply a matrix U1 initially equal to the identity matrix by the successive
// Householder vectors instead of creating the U matrix first and later right multiplying it by its transpose.

        Matrix U1 = Eye(nrows, nrows);
        // Reverse order builds U = H0 H1 ... H(k-1). Each step changes only the trailing block,
        // which the earlier reflectors do not touch.
        for (int outer = nouter - 1; outer >= 0; outer--)
        {
            Matrix tempU = U1.SubMatrix(outer, nrows - 1, outer, nrows - 1);
            Vector W = U_column_vectors.GetColumnVector(outer).SubVector(outer, nrows - 1);
            tempU.Row_householder(W);
            U1.SetSubMatrix(outer, nrows - 1, outer, nrows - 1, tempU);
        }
        U.assign(U1);

// Here multiplying a matrix V1 by a Housholder matrix, which is equivalent to right multiplying A by V1.transpose(). The column vectors have to be multiplied in the reverse order to the row vectors.

        Matrix V1 = Eye(ncols, ncols);
        // V is built the same way from the row vectors, last reflector first, and then transposed
        // on output.
        for (int outer = ninner - 1; outer >= 0; outer--)
        {
            if ((outer == (nrows - 1)) && (nrows < ncols))
            {
                Matrix tempV = V1.SubMatrix(nrows - 1, ncols - 1, nrows, ncols - 1);
                Vector Q = V_row_vectors.GetRowVector(nrows - 1).SubVector(nrows, ncols - 1);
                tempV.Column_householder(Q);
                V1.SetSubMatrix(nrows - 1, ncols - 1, nrows, ncols - 1, tempV);
            }
            else
            {
                Matrix tempV = V1.SubMatrix(outer + 1, ncols - 1, outer + 1, ncols - 1);
                Vector Q = V_row_vectors.GetRowVector(outer).SubVector(outer + 1, ncols - 1);
                tempV.Column_householder(Q);
                V1.SetSubMatrix(outer + 1, ncols - 1, outer + 1, ncols - 1, tempV);
            }
        }
        // V receives the transpose of the accumulated product.
        V.assign(V1.transpose());
    }

    /// <summary>[Private method]Uses the Golub-Kahan method to reduce an m by n real matrix to the 
    /// bidiagonal form A=Ub(sigma)VT. This algorithm takes the lower bidiagonal matrix B produced 
    /// by the method Bidiagonalisation and reduces it to the  diagonal form.
    /// It uses a Givens transformation method Calculate_Givens_parameters, Givens_post_multiplication
    /// and Givens_pre_multiplication which are implemented below for efficiency. However, these algorithms
    /// could be implemented as methods of Matrix.</summary>
    private void Golub_Kahan_SVD_step(Matrix U, Matrix V)
    {
        double a, b;
        double c = 1.0;
        double s = 0.0;

        // The first rotation is chosen from the (0,0) and (0,1) entries, which targets the
        // superdiagonal of the top row.
        a = this[0, 0];
        b = this[0, 1];

// Carries out the step for in the SVD to reduce the bidiagonal B to diagonal sigma using a
// succesic application fo Givens Pre and Post multiplications. To keep track of U and V
// matrices which are required to give A = UBV.transpose we have to right multiply V and
// left multiply U by the transpose.

        Matrix U1 = Identity(this.nrows);
        Matrix V1 = Identity(this.ncols);

        // Chases the bulge down the band. A right rotation on columns index and index+1 creates a
        // subdiagonal entry, and a left rotation on the same rows then removes it.
        for (int index = 0; index < this.ncols - 1; index++)
        {
            this.Calculate_Givens_parameters(a, b, ref c, ref s);
            this.Givens_post_multiplication(index, index + 1, c, s);
            V1.Givens_post_multiplication(index, index + 1, c, s);
            a = this[index, index];
            b = this[index + 1, index];
            this.Calculate_Givens_parameters(a, b, ref c, ref s);
            this.Givens_pre_multiplication(index, index + 1, c, s);
            U1.Givens_pre_multiplication(index, index + 1, c, s);

            // The next column rotation targets entries (index, index+1) and (index, index+2),
            // which exist only before the last pair of columns.
            if (index < this.ncols - 2)
            {
                a = this[index, index + 1];
                b = this[index, index + 2];
            }
        }

// At the termination of the above loop we have computed B = transpose(U)*A*V so that A = U*B*transpose(V).
// In the SVD we want A = U*S*transpose(V), s that we need U = U*U1.transpose() and V = V*V1.
// Feed these back as output.

        V.assign(V1);
        // U1 collects the left rotations, so the transpose is returned to give A = U B V^T.
        U.assign(U1.transpose());
    }

    // This method tests whether a matrix is bidiagonal by checking that all its
    // entries are zero to within the zero tolerance, (as specified by the property zero_tolrance)
    // except for those on the diagonal or superdiagonal.
    public bool is_bidiagonal()
    {
        bool result = true;
        for (int row = 0; row < this.nrows; row++)
        {
            for (int col = 0; col < this.ncols; col++)
            {
                // Entries within tolerance count as zero wherever they are. Larger entries are
                // allowed only on the diagonal (row == col) or the superdiagonal (col == row + 1).
                if (Math.Abs(this[row, col]) > m_zero_tolerance)
                {
                    if ((row != col) && (((row + 1) != col)))
                    {
                        result = false;
                        break;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The result satisfies Q * R = this, where R is upper triangular below the reduced columns. Q
    /// and R must already have sizes nrows by nrows and nrows by ncols.
    /// </summary>
    public void QR_decomposition(Matrix Q, Matrix R)
    {
        R.assign(this);

        int ncols_to_reduce;
        // A wide matrix needs only nrows - 1 reflectors, because the last row has nothing below
        // its diagonal.
        if (this.nrows < this.ncols)
        {
            ncols_to_reduce = this.nrows - 1;
        }
        else
        {
            ncols_to_reduce = this.ncols;
        }
        Matrix column_vectors = new Matrix(this.nrows, this.ncols);
        for (int outer = 0; outer < ncols_to_reduce; outer++)
        {
            Vector column = R.GetColumnVector(outer).SubVector(outer, nrows - 1).Housholder_vector();
            column_vectors.SetSubMatrix(outer, nrows - 1, outer, outer, column.matrix());
            Matrix T1 = R.SubMatrix(outer, nrows - 1, outer, ncols - 1);
            T1.Row_householder(column);
            R.SetSubMatrix(outer, nrows - 1, outer, ncols - 1, T1);
        }
        Matrix Q1 = Identity(nrows);
        // Reverse accumulation gives Q = H0 H1 ... H(k-1), so Q R reproduces the original matrix.
        for (int outer = ncols_to_reduce - 1; outer >= 0; outer--)
        {
            Matrix tempQ = Q1.SubMatrix(outer, nrows - 1, outer, nrows - 1);
            Vector W = column_vectors.GetColumnVector(outer).SubVector(outer, nrows - 1);
            tempQ.Row_householder(W);
            Q1.SetSubMatrix(outer, nrows - 1, outer, nrows - 1, tempQ);
        }
        Q.assign(Q1);
    }

    /// <summary>Computes the singular value decomposition A = U S transpose(V) of this matrix, which is left unchanged.
    /// U, S and V must already have sizes nrows by nrows, nrows by ncols and ncols by ncols. The matrix is reduced
    /// to bidiagonal form and Golub-Kahan steps are repeated until every superdiagonal entry is within zero_tolerance,
    /// or max_no_SVD_loops steps have run. The diagonal entries of S, the singular values, are non-negative.</summary>
    public void SVD(Matrix U, Matrix S, Matrix V)
    {
        // The step would index past the last row of a wide matrix, so the transpose is decomposed instead.
        if (this.nrows < this.ncols)
        {
            Matrix S_transpose = new Matrix(ncols, nrows);
            this.transpose().SVD(V, S_transpose, U);
            S.assign(S_transpose.transpose());
            return;
        }

        Matrix B = new Matrix(this);
        Matrix U1 = new Matrix(nrows, nrows);
        Matrix V1 = new Matrix(ncols, ncols);
        B.Bidiagonalisation(U1, V1);

        Matrix U_step = new Matrix(nrows, nrows);
        Matrix V_step = new Matrix(ncols, ncols);
        for (int loop = 0; loop < max_no_SVD_iterations; loop++)
        {
            bool converged = true;
            for (int i = 0; i < ncols - 1; i++)
            {
                if (Math.Abs(B[i, i + 1]) > m_zero_tolerance)
                {
                    converged = false;
                }
            }
            if (converged)
            {
                break;
            }
            B.Golub_Kahan_SVD_step(U_step, V_step);
            U1 = U1 * U_step;
            V1 = V1 * V_step;
        }

        // A negative singular value is made positive by negating its row of S and the matching column of U.
        for (int i = 0; i < ncols; i++)
        {
            if (B[i, i] < 0)
            {
                B.SetRowVector(i, -1 * B.GetRowVector(i));
                U1.SetColumnVector(i, -1 * U1.GetColumnVector(i));
            }
        }

        U.assign(U1);
        S.assign(B);
        V.assign(V1);
    }

    // Pre and Post multipy a matrix by Givens matrices.
    public void Givens_pre_multiplication(int i, int k, double c, double s)
    {
        double a, b;
        for (int m = 0; m < this.ncols; m++)
        {
            // Only rows i and k change, and both old values are read before either is written.
            a = this[i, m];
            b = this[k, m];
            this[i, m] = c * a - s * b;
            this[k, m] = s * a + c * b;
        }
    }
    /// <summary>
    /// Only columns i and k change, in the same way as the row update.
    /// </summary>
    public void Givens_post_multiplication(int i, int k, double c, double s)
    {
        double a, b;
        for (int m = 0; m < this.nrows; m++)
        {
            a = this[m, i];
            b = this[m, k];
            this[m, i] = c * a - s * b;
            this[m, k] = s * a + c * b;
        }
    }

    // Given a and b this method calculates the components of a Givens plane rotation about the origin, which will put zero
    // into b and positive (negative) number into a if b is negative (positive).
    public void Calculate_Givens_parameters(double a, double b, ref double c, ref double s)
    {
        // A zero b needs no rotation, so the identity (c = 1, s = 0) is returned. This also avoids
        // dividing by a zero a when both are zero.
        if (b == 0) { c = 1.0; s = 0.0; return; }

        double alpha;

        // The larger magnitude is used as the divisor, so the ratio is at most 1 and squaring it
        // cannot overflow. For a = 3, b = 4: alpha = -0.75, s = 0.8, c = -0.6. The
        // pre-multiplication then gives -5 and 0.
        if ((Math.Abs(b) > (Math.Abs(a))))
        {
            alpha = -a / b;
            s = 1.0 / Math.Sqrt(1.0 + alpha * alpha);
            c = s * alpha;
        }
        else
        {
            // For a = 4, b = 3: beta = -0.75, c = 0.8, s = -0.6. The pre-multiplication then gives
            // 5 and 0.
            double beta = -b / a;
            c = 1.0 / Math.Sqrt(1.0 + beta * beta);
            s = c * beta;
        }
    }

}
