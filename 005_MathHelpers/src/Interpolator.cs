/*
 * Computes linear and bilinear interpolation between two points or four rectangle corners, in
 * decimal, double, int-coordinate and IConvertible forms, with overloads that round the result to
 * a given number of decimal places. The plain methods extrapolate outside the given range. The
 * Boxed variants first order the endpoints, then clamp the query to them and return the nearest
 * edge or corner value. The vector and matrix helpers fill arrays by calling the single-point
 * methods with index positions or given coordinates as x and y. Every method is static and
 * stateless, and a zero-width interval always yields the first value instead of dividing by zero.
 */
using System;

namespace MathHelpers {
    /// <summary>
    /// Classe para interpoladores
    /// </summary>
    public static class Interpolator {

        #region Linear
        /// <summary>
        /// Straight-line formula through (x0, f0) and (xn, fn), evaluated at x without clamping, so
        /// x outside the interval extrapolates; e.g. x0=0, f0=10, xn=4, fn=30, x=1 gives 10 +
        /// 1*20/4 = 15, and x=8 gives 50.
        /// </summary>
        public static decimal Linear(decimal x0, decimal f0, decimal xn, decimal fn, decimal x) {
            // Equal x coordinates would make the denominator zero, so the first value is returned
            // instead.
            if (xn == x0) return f0;
            else return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// Double counterpart of the decimal overload, with the same zero-width guard; results
        /// carry ordinary floating-point rounding.
        /// </summary>
        public static double Linear(double x0, double f0, double xn, double fn, double x) {
            if (xn == x0) return f0;
            else return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// Decimal.Round uses banker's rounding by default, so 2.5 at precision 0 becomes 2 and 3.5
        /// becomes 4; precisao must be between 0 and 28 or Round throws.
        /// </summary>
        public static decimal Linear(decimal x0, decimal f0, decimal xn, decimal fn, decimal x, int precisao) {
            return Decimal.Round(Linear(x0, f0, xn, fn, x), precisao);
        }

        /// <summary>
        /// The int differences are promoted to decimal when multiplied by (fn - f0), so the
        /// division is done in decimal and nothing is truncated; e.g. x0=0, xn=3, x=1, f0=0, fn=1
        /// gives 0.3333…
        /// </summary>
        public static decimal Linear(int x0, decimal f0, int xn, decimal fn, int x) {
            if (xn == x0) return f0;
            else return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// The formula is repeated inline rather than calling the unrounded int overload; on a
        /// zero-width interval f0 is returned without rounding.
        /// </summary>
        public static decimal Linear(int x0, decimal f0, int xn, decimal fn, int x, int precisao) {
            if (xn == x0) return f0;
            else return Decimal.Round(f0 + (x - x0) * (fn - f0) / (xn - x0) ,precisao);
        }

        /// <summary>
        /// Genérico
        /// </summary>
        /// <typeparam name="T">Tipo Retornado</typeparam>
        /// <param name="x0">Valor de x no primeiro ponto</param>
        /// <param name="f0">Valor de f no primeiro ponto</param>
        /// <param name="xn">Valor de x no segundo ponto</param>
        /// <param name="fn">Valor de f no segundo ponto</param>
        /// <param name="x">Valor de x para o qual o valor de f é desejado</param>
        public static T Linear<T>(IConvertible x0, IConvertible f0, IConvertible xn, IConvertible fn, IConvertible x, IFormatProvider formatProvider) {
            // Every argument is converted to decimal with the given format provider, so strings
            // are parsed by that culture and all arithmetic runs in decimal whatever the input
            // types are.
            decimal _x0, _f0, _xn, _fn, _x;
            _x0 = x0.ToDecimal(formatProvider);
            _f0 = f0.ToDecimal(formatProvider);
            _xn = xn.ToDecimal(formatProvider);
            _fn = fn.ToDecimal(formatProvider);
            _x = x.ToDecimal(formatProvider);

            // Convert.ChangeType turns the decimal result into T; T must be a type decimal can
            // convert to, such as double or string, or ChangeType throws.
            return (T)Convert.ChangeType(Linear(_x0, _f0, _xn, _fn, _x), typeof(T), formatProvider);
        }
        #endregion

        #region BiLinear
        /// <summary>
        /// Each corner is weighted by the area of the sub-rectangle opposite it, divided by the
        /// whole area; f0n is the value at (x0, yn) and fn0 the value at (xn, y0). For corners
        /// (0,0)-(2,2) and x=y=1, each weight is 1 and the area 4, giving the average of the four
        /// corners.
        /// </summary>
        public static decimal BiLinear(decimal x0, decimal y0, decimal xn, decimal yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal x, decimal y) {
            // If either side has zero length the area would be zero, so f00 is returned whatever x
            // and y are.
            if (xn == x0 || yn == y0) return f00;
            return (f00 * ((xn - x) * (yn - y)) +
                                              fn0 * ((x - x0) * (yn - y)) +
                                              f0n * ((xn - x) * (y - y0)) +
                                              fnn * ((x - x0) * (y - y0))) / ((xn - x0) * (yn - y0));
        }

        /// <summary>
        /// Rounds the unrounded decimal result, the zero-area f00 included.
        /// </summary>
        public static decimal BiLinear(decimal x0, decimal y0, decimal xn, decimal yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal x, decimal y, int precisao) {
            return Decimal.Round(BiLinear(x0, y0, xn, yn, f00, f0n, fn0, fnn, x, y), precisao);
        }

        /// <summary>
        /// The rectangle area is computed in int, and the products inside each term are int as
        /// well.
        /// </summary>
        public static decimal BiLinear(int x0, int y0, int xn, int yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, int x, int y) {
            // The int area in the divisor is promoted to decimal for the final division, so the
            // result keeps its fraction.
            if (xn == x0 || yn == y0) return f00;
            return (f00 * ((xn - x) * (yn - y)) +
                                              fn0 * ((x - x0) * (yn - y)) +
                                              f0n * ((xn - x) * (y - y0)) +
                                              fnn * ((x - x0) * (y - y0))) / ((xn - x0) * (yn - y0));
        }

        /// <summary>
        /// Rounds the result of the int overload, including the f00 returned for a zero-area
        /// rectangle.
        /// </summary>
        public static decimal BiLinear(int x0, int y0, int xn, int yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, int x, int y, int precisao) {
            return Decimal.Round(BiLinear(x0, y0, xn, yn, f00, f0n, fn0, fnn, x, y), precisao);
        }
        #endregion

        #region Extra
        /// <summary>
        /// Produces numeroElementos evenly spaced values from f0 to f1 by treating each index as x
        /// on the interval 0 to numeroElementos - 1; e.g. f0=0, f1=10, numeroElementos=3 gives 0,
        /// 5, 10. One element gives just f0 because the interval has zero width, and zero elements
        /// give an empty array.
        /// </summary>
        public static decimal[] VetorInterpolado(decimal f0, decimal f1, int numeroElementos) {
            decimal[] retorno = new decimal[numeroElementos];
            for (int i = 0; i < numeroElementos; i++) {
                retorno[i] = Linear(0, f0, numeroElementos - 1, f1, i);
            }

            return retorno;
        }

        /// <summary>
        /// Same spacing, each element rounded to precisao through the int rounding overload of
        /// Linear.
        /// </summary>
        public static decimal[] VetorInterpolado(decimal f0, decimal f1, int numeroElementos, int precisao) {
            decimal[] retorno = new decimal[numeroElementos];
            for (int i = 0; i < numeroElementos; i++) {
                retorno[i] = Linear(0, f0, numeroElementos - 1, f1, i, precisao);
            }

            return retorno;
        }

        /// <summary>
        /// The first and last entries of xs fix the endpoints, f0 at xs[0] and f1 at the last
        /// entry, and each entry is mapped linearly; xs need not be sorted, entries beyond the
        /// endpoints extrapolate, and an empty xs gives an empty array without being indexed.
        /// </summary>
        public static decimal[] VetorInterpolado(decimal f0, decimal f1, decimal[] xs) {
            int tamanho = xs.Length;
            decimal[] retorno = new decimal[tamanho];
            for (int i = 0; i < tamanho; i++) {
                retorno[i] = Linear(xs[0], f0, xs[tamanho - 1], f1, xs[i]);
            }

            return retorno;
        }

        /// <summary>
        /// Rows act as x and columns as y, so f00 lands at [0,0], f0n at [0, numeroColunas-1], fn0
        /// at [numeroLinhas-1, 0] and fnn in the last cell. With a single row or column the
        /// rectangle has zero area and every cell receives f00.
        /// </summary>
        public static decimal [,] MatrizInterpolada (decimal f00, decimal f0n, decimal fn0, decimal fnn, int numeroLinhas, int numeroColunas) {
            decimal[,] retorno = new decimal[numeroLinhas, numeroColunas];
            for (int i = 0; i < numeroLinhas; i++) {
                for (int j = 0; j < numeroColunas; j++) {
                    retorno[i, j] = BiLinear(0, 0, numeroLinhas - 1, numeroColunas - 1, f00, f0n, fn0, fnn, i, j);
                }
            }

            return retorno;
        }

        /// <summary>
        /// Same grid, each cell rounded by the int BiLinear rounding overload.
        /// </summary>
        public static decimal[,] MatrizInterpolada(decimal f00, decimal f0n, decimal fn0, decimal fnn, int numeroLinhas, int numeroColunas, int precisao) {
            decimal[,] retorno = new decimal[numeroLinhas, numeroColunas];
            for (int i = 0; i < numeroLinhas; i++) {
                for (int j = 0; j < numeroColunas; j++) {
                    retorno[i, j] = BiLinear(0, 0, numeroLinhas - 1, numeroColunas - 1, f00, f0n, fn0, fnn, i, j, precisao);
                }
            }

            return retorno;
        }

        /// <summary>
        /// The first and last entries of linhas and colunas set the rectangle, and each cell is
        /// evaluated at (linhas[i], colunas[j]).
        /// </summary>
        public static decimal[,] MatrizInterpolada(decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal[] linhas, decimal[] colunas) {
            int numeroLinhas = linhas.Length;
            int numeroColunas = colunas.Length;
            decimal[,] retorno = new decimal[numeroLinhas, numeroColunas];
            for (int i = 0; i < numeroLinhas; i++) {
                for (int j = 0; j < numeroColunas; j++) {
                    retorno[i, j] = BiLinear(linhas[0], colunas[0], linhas[numeroLinhas - 1], colunas[numeroColunas - 1], f00, f0n, fn0, fnn, linhas[i], colunas[j]);
                }
            }

            return retorno;
        }
        #endregion

        #region Linear Boxed
        /// <summary>
        /// Outside the interval the result stays at the nearer endpoint's value instead of
        /// extrapolating.
        /// </summary>
        public static decimal LinearBoxed(decimal x0, decimal f0, decimal xn, decimal fn, decimal x) {
            if (x0 == xn) return f0;
            // Swapping points and values together puts the smaller x first, so the range checks
            // below work for intervals given in either direction; e.g. (10, 100) and (0, 0) with
            // x=15 become (0, 0) and (10, 100), and x >= 10 returns 100.
            if (x0 > xn) {
                decimal r = x0;
                x0 = xn;
                xn = r;
                r = f0;
                f0 = fn;
                fn = r;
            }
            // The checks use <= and >=, so an x exactly on an endpoint returns that endpoint's
            // value directly.
            if (x <= x0) return f0;
            if (x >= xn) return fn;

            return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// Double counterpart with the same ordering and clamping.
        /// </summary>
        public static double LinearBoxed(double x0, double f0, double xn, double fn, double x) {
            if (x0 == xn) return f0;
            if (x0 > xn) {
                double r = x0;
                x0 = xn;
                xn = r;
                r = f0;
                f0 = fn;
                fn = r;
            }
            if (x <= x0) return f0;
            if (x >= xn) return fn;

            return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// Only an interior x is rounded; the zero-width and clamped paths return f0 or fn as
        /// given.
        /// </summary>
        public static decimal LinearBoxed(decimal x0, decimal f0, decimal xn, decimal fn, decimal x, int precisao) {
            if (x0 == xn) return f0;
            if (x0 > xn) {
                decimal r = x0;
                x0 = xn;
                xn = r;
                r = f0;
                f0 = fn;
                fn = r;
            }
            if (x <= x0) return f0;
            if (x >= xn) return fn;

            return Decimal.Round(Linear(x0, f0, xn, fn, x), precisao);
        }

        /// <summary>
        /// The swap needs a separate decimal temporary because coordinates and values have
        /// different types.
        /// </summary>
        public static decimal LinearBoxed(int x0, decimal f0, int xn, decimal fn, int x) {
            if (x0 == xn) return f0;
            if (x0 > xn) {
                int r = x0;
                x0 = xn;
                xn = r;
                decimal r2 = f0;
                f0 = fn;
                fn = r2;
            }
            if (x <= x0) return f0;
            if (x >= xn) return fn;

            return f0 + (x - x0) * (fn - f0) / (xn - x0);
        }

        /// <summary>
        /// As in the decimal rounding overload, rounding applies only to x strictly between the
        /// endpoints.
        /// </summary>
        public static decimal LinearBoxed(int x0, decimal f0, int xn, decimal fn, int x, int precisao) {
            if (x0 == xn) return f0;
            if (x0 > xn) {
                int r = x0;
                x0 = xn;
                xn = r;
                decimal r2 = f0;
                f0 = fn;
                fn = r2;
            }
            if (x <= x0) return f0;
            if (x >= xn) return fn;

            return Decimal.Round(f0 + (x - x0) * (fn - f0) / (xn - x0), precisao);
        }

        /// <summary>
        /// Genérico
        /// </summary>
        /// <typeparam name="T">Tipo Retornado</typeparam>
        /// <param name="x0">Valor de x no primeiro ponto</param>
        /// <param name="f0">Valor de f no primeiro ponto</param>
        /// <param name="xn">Valor de x no segundo ponto</param>
        /// <param name="fn">Valor de f no segundo ponto</param>
        /// <param name="x">Valor de x para o qual o valor de f é desejado</param>
        public static T LinearBoxed<T>(IConvertible x0, IConvertible f0, IConvertible xn, IConvertible fn, IConvertible x, IFormatProvider formatProvider) {
            // Same conversion to decimal as Linear<T>, followed by the clamped decimal overload
            // and ChangeType to T.
            decimal _x0, _f0, _xn, _fn, _x;
            _x0 = x0.ToDecimal(formatProvider);
            _f0 = f0.ToDecimal(formatProvider);
            _xn = xn.ToDecimal(formatProvider);
            _fn = fn.ToDecimal(formatProvider);
            _x = x.ToDecimal(formatProvider);

            return (T)Convert.ChangeType(LinearBoxed(_x0, _f0, _xn, _fn, _x), typeof(T), formatProvider);
        }
        #endregion

        #region BiLinear Boxed
        /// <summary>
        /// Corners are reordered so x0 &lt; xn and y0 &lt; yn, and a query outside the rectangle
        /// falls back to clamped linear interpolation along the nearest edge, which for a point
        /// beyond a corner yields that corner's value.
        /// </summary>
        public static decimal BiLinearBoxed(decimal x0, decimal y0, decimal xn, decimal yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal x, decimal y) {
            // The zero-area check runs before reordering, so it returns the f00 passed in, not the
            // value at the lower corner.
            if (xn == x0 || yn == y0) return f00;
            // Reversing x exchanges the two columns of corners: f00 with fn0 and f0n with fnn.
            if (x0 > xn) {
                decimal r = x0;
                x0 = xn;
                xn = r;
                r = f00;
                f00 = fn0;
                fn0 = r;
                r = f0n;
                f0n = fnn;
                fnn = r;
            }
            // Reversing y exchanges the two rows of corners: f00 with f0n and fn0 with fnn.
            if (y0 > yn) {
                decimal r = y0;
                y0 = yn;
                yn = r;
                r = f00;
                f00 = f0n;
                f0n = r;
                r = fn0;
                fn0 = fnn;
                fnn = r;
            }
            // E.g. corners (0,0)-(10,10) with x=-5, y=5 use the edge x=0, interpolating between
            // f00 and f0n at y=5, so the result is their average.
            if (x <= x0) return LinearBoxed(y0, f00, yn, f0n, y);
            if (x >= xn) return LinearBoxed(y0, fn0, yn, fnn, y);
            if (y <= y0) return LinearBoxed(x0, f00, xn, fn0, x);
            if (y >= yn) return LinearBoxed(x0, f0n, xn, fnn, x);

            // Reached only with x strictly inside (x0, xn) and y strictly inside (y0, yn).
            return (f00 * ((xn - x) * (yn - y)) +
                                              fn0 * ((x - x0) * (yn - y)) +
                                              f0n * ((xn - x) * (y - y0)) +
                                              fnn * ((x - x0) * (y - y0))) / ((xn - x0) * (yn - y0));
        }

        /// <summary>
        /// The whole result is rounded, including zero-area and edge fallbacks.
        /// </summary>
        public static decimal BiLinearBoxed(decimal x0, decimal y0, decimal xn, decimal yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, decimal x, decimal y, int precisao) {
            return Decimal.Round(BiLinearBoxed(x0, y0, xn, yn, f00, f0n, fn0, fnn, x, y), precisao);
        }

        /// <summary>
        /// Each term is built left to right as a decimal value times int differences, so the
        /// products are formed in decimal; only the area in the divisor is int.
        /// </summary>
        public static decimal BiLinearBoxed(int x0, int y0, int xn, int yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, int x, int y) {
            if (xn == x0 || yn == y0) return f00;
            if (x0 > xn) {
                int r = x0;
                x0 = xn;
                xn = r;
                decimal r2 = f00;
                f00 = fn0;
                fn0 = r2;
                r2 = f0n;
                f0n = fnn;
                fnn = r2;
            }
            if (y0 > yn) {
                int r = y0;
                y0 = yn;
                yn = r;
                decimal r2 = f00;
                f00 = f0n;
                f0n = r2;
                r2 = fn0;
                fn0 = fnn;
                fnn = r2;
            }
            if (x <= x0) return LinearBoxed(y0, f00, yn, f0n, y);
            if (x >= xn) return LinearBoxed(y0, fn0, yn, fnn, y);
            if (y <= y0) return LinearBoxed(x0, f00, xn, fn0, x);
            if (y >= yn) return LinearBoxed(x0, f0n, xn, fnn, x);

            return (f00 * (xn - x) * (yn - y) +
                                              fn0 * (x - x0) * (yn - y) +
                                              f0n * (xn - x) * (y - y0) +
                                              fnn * (x - x0) * (y - y0)) / ((xn - x0) * (yn - y0));
        }

        /// <summary>
        /// Only the interior formula is rounded; the zero-area f00 and the edge fallbacks through
        /// the unrounded int LinearBoxed are returned as computed.
        /// </summary>
        public static decimal BiLinearBoxed(int x0, int y0, int xn, int yn, decimal f00, decimal f0n, decimal fn0, decimal fnn, int x, int y, int precisao) {
            if (xn == x0 || yn == y0) return f00;
            if (x0 > xn) {
                int r = x0;
                x0 = xn;
                xn = r;
                decimal r2 = f00;
                f00 = fn0;
                fn0 = r2;
                r2 = f0n;
                f0n = fnn;
                fnn = r2;
            }
            if (y0 > yn) {
                int r = y0;
                y0 = yn;
                yn = r;
                decimal r2 = f00;
                f00 = f0n;
                f0n = r2;
                r2 = fn0;
                fn0 = fnn;
                fnn = r2;
            }
            if (x <= x0) return LinearBoxed(y0, f00, yn, f0n, y);
            if (x >= xn) return LinearBoxed(y0, fn0, yn, fnn, y);
            if (y <= y0) return LinearBoxed(x0, f00, xn, fn0, x);
            if (y >= yn) return LinearBoxed(x0, f0n, xn, fnn, x);

            return Decimal.Round((f00 * (xn - x) * (yn - y) +
                                              fn0 * (x - x0) * (yn - y) +
                                              f0n * (xn - x) * (y - y0) +
                                              fnn * (x - x0) * (y - y0)) / ((xn - x0) * (yn - y0)), precisao);
        }
        #endregion

        #region Extra Boxed
        /// <summary>
        /// Since i always lies between 0 and numeroElementos - 1, clamping only changes the path at
        /// the two ends, where f0 and f1 are returned exactly; other elements match
        /// VetorInterpolado.
        /// </summary>
        public static decimal[] VetorInterpoladoBoxed(decimal f0, decimal f1, int numeroElementos) {
            decimal[] retorno = new decimal[numeroElementos];
            for (int i = 0; i < numeroElementos; i++) {
                retorno[i] = LinearBoxed(0, f0, numeroElementos - 1, f1, i);
            }

            return retorno;
        }

        /// <summary>
        /// The first and last elements come back unrounded because they take the clamped path.
        /// </summary>
        public static decimal[] VetorInterpoladoBoxed(decimal f0, decimal f1, int numeroElementos, int precisao) {
            decimal[] retorno = new decimal[numeroElementos];
            for (int i = 0; i < numeroElementos; i++) {
                retorno[i] = LinearBoxed(0, f0, numeroElementos - 1, f1, i, precisao);
            }

            return retorno;
        }

        /// <summary>
        /// Rows are x and columns y as in MatrizInterpolada; cells in the outer rows and columns go
        /// through the edge fallbacks of BiLinearBoxed, and a single row or column gives f00
        /// everywhere.
        /// </summary>
        public static decimal[,] MatrizInterpoladaBoxed(decimal f00, decimal f0n, decimal fn0, decimal fnn, int numeroLinhas, int numeroColunas) {
            decimal[,] retorno = new decimal[numeroLinhas, numeroColunas];
            for (int i = 0; i < numeroLinhas; i++) {
                for (int j = 0; j < numeroColunas; j++) {
                    retorno[i, j] = BiLinearBoxed(0, 0, numeroLinhas - 1, numeroColunas - 1, f00, f0n, fn0, fnn, i, j);
                }
            }

            return retorno;
        }

        /// <summary>
        /// Only inner cells are rounded; border cells come from the unrounded edge fallbacks.
        /// </summary>
        public static decimal[,] MatrizInterpoladaBoxed(decimal f00, decimal f0n, decimal fn0, decimal fnn, int numeroLinhas, int numeroColunas, int precisao) {
            decimal[,] retorno = new decimal[numeroLinhas, numeroColunas];
            for (int i = 0; i < numeroLinhas; i++) {
                for (int j = 0; j < numeroColunas; j++) {
                    retorno[i, j] = BiLinearBoxed(0, 0, numeroLinhas - 1, numeroColunas - 1, f00, f0n, fn0, fnn, i, j, precisao);
                }
            }

            return retorno;
        }
        #endregion
    }
}
