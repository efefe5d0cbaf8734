/*
 * Tests the interpolation helpers against values that can be worked by hand. It covers
 * straight-line interpolation and extrapolation, boxed variants that clamp the input to the span
 * of the given points, two-variable interpolation over four corner values, and vectors and
 * matrices filled between end values.
 */
using MathHelpers;
using Xunit;

public class MathHelpersTests
{
    [Fact]
    public void InterpolatesLinearly()
    {
        // Points (0,10) and (4,30) give a slope of 5, so x=1 yields 15, and x=8, past the second
        // point, extrapolates to 50.
        Assert.Equal(15m, Interpolator.Linear(0m, 10m, 4m, 30m, 1m));
        Assert.Equal(50m, Interpolator.Linear(0m, 10m, 4m, 30m, 8m));
        Assert.Equal(10m, Interpolator.Linear(2m, 10m, 2m, 30m, 8m));
        // Through (0,1) and (3,2), x=1 gives 1.333…, and with the sixth argument 2 the expected
        // result is 1.33.
        Assert.Equal(1.33m, Interpolator.Linear(0, 1m, 3, 2m, 1, 2));
        Assert.Equal(2.5, Interpolator.Linear(0.0, 0.0, 10.0, 10.0, 2.5));
    }

    [Fact]
    public void BoxedLinearClampsToTheNearerEnd()
    {
        Assert.Equal(30m, Interpolator.LinearBoxed(0m, 10m, 4m, 30m, 8m));
        Assert.Equal(10m, Interpolator.LinearBoxed(0m, 10m, 4m, 30m, -1m));
        Assert.Equal(20m, Interpolator.LinearBoxed(0m, 10m, 4m, 30m, 2m));
        // The points come in reverse order, yet x=9 still clamps to the end nearer to it, 30.
        Assert.Equal(30m, Interpolator.LinearBoxed(4m, 30m, 0m, 10m, 9m));
    }

    [Fact]
    public void InterpolatesBilinearly()
    {
        // Corners are ordered (x0,y0)=10, (x0,y1)=20, (x1,y0)=30, (x1,y1)=40, as the checks at
        // (0,2) and (3,0) pin down. The centre averages them to 25.
        Assert.Equal(25m, Interpolator.BiLinear(0m, 0m, 2m, 2m, 10m, 20m, 30m, 40m, 1m, 1m));
        Assert.Equal(20m, Interpolator.BiLinear(0, 0, 2, 2, 10m, 20m, 30m, 40m, 0, 2));
        Assert.Equal(55m, Interpolator.BiLinear(0m, 0m, 2m, 2m, 10m, 20m, 30m, 40m, 4m, 1m));
        // With a zero-width x span, the expected value is the first corner, 10, not a blend along
        // y.
        Assert.Equal(10m, Interpolator.BiLinear(0m, 0m, 0m, 2m, 10m, 20m, 30m, 40m, 4m, 1m));
        Assert.Equal(30m, Interpolator.BiLinear(0m, 0m, 3m, 1m, 10m, 20m, 30m, 40m, 3m, 0m));
    }

    [Fact]
    public void BoxedBilinearClampsOutsideAndFollowsReversedAxes()
    {
        Assert.Equal(35m, Interpolator.BiLinearBoxed(0m, 0m, 2m, 2m, 10m, 20m, 30m, 40m, 4m, 1m));
        Assert.Equal(40m, Interpolator.BiLinearBoxed(0m, 0m, 2m, 2m, 10m, 20m, 30m, 40m, 5m, 5m));
        Assert.Equal(30m, Interpolator.BiLinearBoxed(2m, 0m, 0m, 2m, 10m, 20m, 30m, 40m, 0m, 0m));
        Assert.Equal(25m, Interpolator.BiLinearBoxed(0, 0, 2, 2, 10m, 20m, 30m, 40m, 1, 1, 0));
        Assert.Equal(20m, Interpolator.BiLinearBoxed(0, 0, 2, 2, 10m, 20m, 30m, 40m, -3, 9));
    }

    [Fact]
    public void FillsVectorsAndMatrices()
    {
        Assert.Equal(new[] { 10m, 15m, 20m, 25m, 30m }, Interpolator.VetorInterpolado(10m, 30m, 5));
        // Positions are scaled between the first and last, 0 and 10, so position 1 lies a tenth of
        // the way: 10 + 2 = 12.
        Assert.Equal(new[] { 10m, 12m, 30m }, Interpolator.VetorInterpolado(10m, 30m, new[] { 0m, 1m, 10m }));
        Assert.Equal(new[] { 10m, 15m, 20m }, Interpolator.VetorInterpoladoBoxed(10m, 20m, 3));

        var matriz = Interpolator.MatrizInterpolada(10m, 20m, 30m, 40m, 3, 3);
        Assert.Equal(10m, matriz[0, 0]);
        Assert.Equal(20m, matriz[0, 2]);
        Assert.Equal(30m, matriz[2, 0]);
        Assert.Equal(25m, matriz[1, 1]);
        Assert.Equal(30m, Interpolator.MatrizInterpolada(10m, 20m, 30m, 40m, 4, 4)[3, 0]);

        var porEixos = Interpolator.MatrizInterpolada(10m, 20m, 30m, 40m, new[] { 0m, 5m, 10m }, new[] { 100m, 200m });
        Assert.Equal(new[,] { { 10m, 20m }, { 20m, 30m }, { 30m, 40m } }, porEixos);
    }
}
