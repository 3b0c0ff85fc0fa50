/*
 * Passes a destination pointer, source pointer and byte count straight to two native JALTANIALib
 * routines, without checking any argument.
 */
namespace JALTANIA.Lib
{
    public static unsafe class JALTANIAUtil
    {
        public static void memCopy(byte* dst, byte* src, int dCount)
        {
            JALTANIALib.jaltaniaUtil_memCopy(dst, src, dCount);
        }
        public static void InternalMemCopy(byte* dst, byte* src, int dCount)
        {
            JALTANIALib.jaltaniaUtil_InternalmemCopy(dst, src, dCount);
        }
    }
}
