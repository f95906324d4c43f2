/*
 * Fills a rectangle with a two-colour linear gradient by calling the Win32 GradientFill function
 * on the device context of a Graphics object.
 */
using System.Drawing;

namespace DraraRex.Miscellaneous
{
    public sealed class GradientFill
    {
        public enum FillDirection
        {
            LeftToRight = 0,
            TopToBottom = 1
        }

        /// <summary>
        /// The two vertices at the top-left and bottom-right corners carry the start and end
        /// colours, and one GRADIENT_RECT joins them. fillDir is passed as the mode. The HDC is
        /// released before returning, and the native call's success is returned.
        /// </summary>
        public static bool Fill(Graphics gr, Rectangle rc, Color startColor, Color endColor, FillDirection fillDir)
        {
            // Create parameter arrays for the GradientFill win32 api
            Win32Helper.TRIVERTEX[] vertArr = new Win32Helper.TRIVERTEX[2];
            vertArr[0] = new Win32Helper.TRIVERTEX(rc.X, rc.Y, startColor);
            vertArr[1] = new Win32Helper.TRIVERTEX(rc.Right, rc.Bottom, endColor);
            Win32Helper.GRADIENT_RECT[] gRectArr = new Win32Helper.GRADIENT_RECT[1] { new Win32Helper.GRADIENT_RECT(0, 1) };

            // Call the win32 api
            System.IntPtr hdc = gr.GetHdc();
            bool retVal = Win32Helper.GradientFill(hdc, vertArr, (uint)vertArr.Length, gRectArr, (uint)gRectArr.Length, (uint)fillDir);
            gr.ReleaseHdc(hdc);

            // Done
            return retVal;
        }
    }
}
