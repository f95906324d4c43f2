using System.Drawing;

namespace DraraRex.Miscellaneous
{
    /// <summary>
    /// Off-screen buffer for flicker-free painting: draw on g, then copy the whole buffer to the
    /// screen with Render. The bitmap is kept between paints and replaced only when the size
    /// changes.
    /// </summary>
    public class DBGraphics
    {
        public Graphics g = null;
        protected Bitmap memoryBitmap = null;

        public bool CreateDoubleBuffer(Graphics g, int width, int height)
        {
            // A control laid out to nothing still gets a one-pixel buffer to draw on.
            if (width < 1) width = 1;
            if (height < 1) height = 1;

            if (memoryBitmap == null || memoryBitmap.Width != width || memoryBitmap.Height != height)
            {
                if (this.g != null) this.g.Dispose();
                if (memoryBitmap != null) memoryBitmap.Dispose();

                memoryBitmap = new Bitmap(width, height);
                this.g = Graphics.FromImage(memoryBitmap);
            }

            return true;
        }

        public void Render(Graphics g)
        {
            if (memoryBitmap != null)
            {
                g.DrawImage(memoryBitmap, 0, 0);
            }
        }

        public void Dispose()
        {
            if (g != null) g.Dispose();
            if (memoryBitmap != null) memoryBitmap.Dispose();
        }
    }
}
