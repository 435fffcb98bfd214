using System;

/// <summary>
/// Diamond-square height maps.
/// </summary>
public static class DiamondSquare
{
    /// <summary>
    /// Returns a (2^size + 1)-square grid of heights, rescaled to span 0..1. Each halving of the
    /// step scales the random offsets by roughness. The same random sequence gives the same grid.
    /// </summary>
    public static float[,] Create(int size, Random random, float roughness)
    {
        int n = (1 << size) + 1;
        var grid = new float[n, n];
        int last = n - 1;

        grid[0, 0] = (float) random.NextDouble();
        grid[last, 0] = (float) random.NextDouble();
        grid[0, last] = (float) random.NextDouble();
        grid[last, last] = (float) random.NextDouble();

        float amplitude = 0.5f;
        for (int step = last; step > 1; step /= 2)
        {
            int half = step / 2;

            // Diamond: the centre of each square is the mean of its four corners plus an offset.
            for (int y = half; y < last; y += step)
            {
                for (int x = half; x < last; x += step)
                {
                    float mean = (grid[x - half, y - half] + grid[x + half, y - half] +
                                  grid[x - half, y + half] + grid[x + half, y + half]) / 4f;
                    grid[x, y] = mean + Offset(random, amplitude);
                }
            }

            // Square: each edge midpoint is the mean of its (three or four) neighbours plus an
            // offset.
            for (int y = 0; y <= last; y += half)
            {
                for (int x = (y / half) % 2 == 0 ? half : 0; x <= last; x += step)
                {
                    float sum = 0f;
                    int count = 0;
                    if (x >= half) { sum += grid[x - half, y]; count++; }
                    if (x + half <= last) { sum += grid[x + half, y]; count++; }
                    if (y >= half) { sum += grid[x, y - half]; count++; }
                    if (y + half <= last) { sum += grid[x, y + half]; count++; }
                    grid[x, y] = sum / count + Offset(random, amplitude);
                }
            }

            amplitude *= roughness;
        }

        float min = float.MaxValue;
        float max = float.MinValue;
        foreach (float h in grid)
        {
            min = Math.Min(min, h);
            max = Math.Max(max, h);
        }

        float span = max - min;
        for (int y = 0; y < n; y++)
        {
            for (int x = 0; x < n; x++)
            {
                grid[x, y] = span > 0f ? (grid[x, y] - min) / span : 0f;
            }
        }

        return grid;
    }

    private static float Offset(Random random, float amplitude)
    {
        return ((float) random.NextDouble() * 2f - 1f) * amplitude;
    }
}
