using System.Drawing;

namespace Application.ResourceData
{
    /// <summary>
    /// Images drawn beside file formats. The art is missing, so each is a blank placeholder.
    /// </summary>
    static class ImageData
    {
        public static Image Ruby()
        {
            return new Bitmap(32, 32);
        }
    }
}
