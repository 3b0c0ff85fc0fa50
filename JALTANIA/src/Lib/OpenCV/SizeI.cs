/*
 * Width and height pair passed by reference to native resize and detection calls.
 */
namespace JALTANIA.Lib.OpenCV
{
    public struct SizeI
    {
        int width;
        int height;

        public SizeI(int width,int height)
        {
            this.width = width;
            this.height = height;
        }

    }
}
