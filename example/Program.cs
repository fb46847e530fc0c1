/*
 * Collects each non-blank line of standard input as a row, builds a matrix whose width comes from
 * the first row, passes it to Matrix.SVD with U, S and V sized to fit, and prints the three
 * results to four decimals. A parse or size failure writes its message to standard error and
 * returns exit code 1, while success returns 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

// Reads a matrix from standard input, one row a line with numbers separated by spaces,
// and prints the U, S and V of its singular value decomposition A = U S transpose(V).
class Program
{
    static int Main()
    {
        try
        {
            List<Vector> rows = new List<Vector>();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // A null separator array splits on whitespace, and RemoveEmptyEntries drops runs
                // of spaces, so a blank line yields no items and is skipped.
                string[] items = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length > 0)
                {
                    Vector row = new Vector(items.Length);
                    for (int j = 0; j < items.Length; j++)
                    {
                        row[j] = double.Parse(items[j], CultureInfo.InvariantCulture);
                    }
                    rows.Add(row);
                }
            }
            if (rows.Count == 0)
            {
                throw new InvalidOperationException("No matrix was given on standard input");
            }
            // Only the first row sets the column count; a later row of another length is rejected
            // by SetRowVector with an InvalidOperationException, as the tests expect, and Main
            // catches it.
            Matrix A = new Matrix(rows.Count, rows[0].dim);
            for (int i = 0; i < rows.Count; i++)
            {
                A.SetRowVector(i, rows[i]);
            }
            Matrix U = new Matrix(A.nrows, A.nrows);
            // S takes the shape of A, m by n, while U is m by m and V is n by n; SVD refuses other
            // sizes.
            Matrix S = new Matrix(A.nrows, A.ncols);
            Matrix V = new Matrix(A.ncols, A.ncols);
            A.SVD(U, S, V);
            Print("U", U);
            Print("S", S);
            Print("V", V);
            return 0;
        }
        catch (Exception e) when (e is InvalidOperationException || e is FormatException)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }
    }

    static void Print(string name, Matrix mat)
    {
        Console.WriteLine(name);
        for (int i = 0; i < mat.nrows; i++)
        {
            string[] entries = new string[mat.ncols];
            for (int j = 0; j < mat.ncols; j++)
            {
                entries[j] = mat[i, j].ToString("F4", CultureInfo.InvariantCulture);
            }
            Console.WriteLine(string.Join(" ", entries));
        }
    }
}
