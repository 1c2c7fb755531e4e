// Replacement for the image helpers of the Pulp library (which no registry serves), written from
// CannyFilter's calls: a Gaussian kernel, a convolution, intensity gradients and an index clamp.
using UnityEngine;

namespace Pulp
{
    public static class ImageUtils
    {
        // A normalised one-dimensional Gaussian reaching radius pixels each way (sigma = radius / 3);
        // ApplyFilter runs it along both axes.
        public static float[] GenerateGaussianKernel(float radius)
        {
            int reach = Mathf.FloorToInt(radius);
            float sigma = radius / 3f, sum = 0f;
            float[] kernel = new float[reach * 2 + 1];
            for (int i = -reach; i <= reach; i++)
            {
                kernel[i + reach] = (float)System.Math.Exp(-i * i / (2f * sigma * sigma));
                sum += kernel[i + reach];
            }
            for (int i = 0; i < kernel.Length; i++) kernel[i] /= sum;
            return kernel;
        }

        public static byte[,] ApplyFilter(byte[,] image, float[] kernel, bool wrap)
        {
            int width = image.GetLength(0), height = image.GetLength(1), reach = kernel.Length / 2;
            float[,] rows = new float[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    for (int k = -reach; k <= reach; k++)
                        rows[x, y] += kernel[k + reach] * image[Index(x + k, width, wrap), y];

            byte[,] result = new byte[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    float sum = 0f;
                    for (int k = -reach; k <= reach; k++) sum += kernel[k + reach] * rows[x, Index(y + k, height, wrap)];
                    result[x, y] = (byte)Mathf.Clamp(Mathf.RoundToInt(sum), 0, 255);
                }
            return result;
        }

        // Central differences, in intensity per pixel.
        public static Vector2[,] GetGradients(byte[,] image, bool wrap)
        {
            int width = image.GetLength(0), height = image.GetLength(1);
            Vector2[,] gradients = new Vector2[width, height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    gradients[x, y] = new Vector2(
                        (image[Index(x + 1, width, wrap), y] - image[Index(x - 1, width, wrap), y]) * 0.5f,
                        (image[x, Index(y + 1, height, wrap)] - image[x, Index(y - 1, height, wrap)]) * 0.5f);
            return gradients;
        }

        public static int Clamp(int index, int length)
        {
            return index < 0 ? 0 : index >= length ? length - 1 : index;
        }

        private static int Index(int index, int length, bool wrap)
        {
            return wrap ? ((index % length) + length) % length : Clamp(index, length);
        }
    }
}
