/*
 * Wraps the DirectSound functions of the native jaltaniaDX library. The dsound class declares the
 * cdecl entry points and passes native objects as opaque IntPtr handles. DsoundLib loads, checks
 * and frees the library and reports the native error text; DSoundDevice creates a device for a
 * window handle. InitializeLib, run directly or through SetLibPath, must succeed before a
 * DSoundDevice is built, since isLibAvailable starts false. Initialization progress and exceptions
 * go to DirectSound.log through DSoundLog.
 */
using JALTANIA.Drawing;
using System;
using System.Runtime.InteropServices;

namespace JALTANIA.Lib.DX.DirectSound
{
    unsafe class dsound
    {
        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaDX_DSnd_GetError();

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaDX_DSnd_Create(IntPtr winHandle);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaDX_DSnd_CreateBuffDesc(IntPtr dsound, int flags, int buffSize);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_SetWaveFmt(IntPtr buffDesc, DSoundWaveFmtTex* waveFmt);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaDX_DSnd_CreateSndBuff(IntPtr snd,IntPtr buffDesc);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaDX_DSnd_GetNotify(IntPtr buff);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaDX_DSnd_CreateDSBPosNotify(int num, int buffNotifySize);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_SetNotifPos(IntPtr notif,IntPtr posNotif,int num);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_ReleaseNotif(IntPtr notif);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_BuffSetPos(IntPtr buff, int pos);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_BuffPlay(IntPtr buff);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_BuffLock(IntPtr  dBuff,int DSBuffSize, IntPtr buff, IntPtr buff_len, int offset);

        [DllImport("jaltaniaDX", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaDX_DSnd_BuffUnLock(IntPtr dBuff, IntPtr buff, int buff_len);
    }


    public class DSoundDevice
    {
        internal IntPtr _ptr;

        public DSoundDevice(IntPtr winHandle)
        {
            if (!DsoundLib.isLibAvailable)
            {
                throw new DSoundExecption("Lib is Not Available");
            }
            unsafe
            {
                _ptr = dsound.jaltaniaDX_DSnd_Create(winHandle);
            }
            // A null handle means the native create failed, and the native error text becomes the
            // exception message.
            if (_ptr == IntPtr.Zero)
            {
                throw new DSoundExecption(DsoundLib.errorText);
            }
        }
    }

    public  class DSoundBufferDesc
    {
        internal IntPtr _ptr;

        public void SetWaveFormat(DSoundWaveFmtTex waveFmt)
        {

        }
    }
    public  class DsoundLib
    {
        static DSoundLog log;
       

        public static string errorText
        {
            get
            {
                unsafe
                {
                    // PtrToStringAuto returns null for a null pointer, which CheckLib counts as no
                    // error.
                    return Marshal.PtrToStringAuto(dsound.jaltaniaDX_DSnd_GetError());
                }

            }
        }

       
        static IntPtr _libHandle;
        /// <summary>
        /// Creates the log before any static member runs, so InitializeLib can always write to it.
        /// </summary>
        static DsoundLib()
        {
            log = new DSoundLog();
        }
        internal static bool _libAvail = false;

        internal static bool CheckLib()
        {
            unsafe
            {
                // The library counts as usable when it reports no error text; the call also throws
                // if the DLL cannot be loaded.
                return String.IsNullOrEmpty(DsoundLib.errorText);
            }
        }

        public static void InitializeLib()
        {
            log.BeginProcess("Initializing DSound");

            // Any exception, such as a DllNotFoundException when the DLL cannot be found, is
            // logged, and _libAvail keeps its previous value.
            try
            {
                _libAvail = CheckLib();
            }
            catch (Exception ex)
            {
                log.Write(ex);
            }

            log.EndProcess(_libAvail);
        }

        public static bool isLibAvailable
        {
            get {
                return _libAvail;
            }
        }

        public static bool SetLibPath(string libPath)
        {
            // The library is checked again only when the directory is accepted.
            bool success = Native.SetDllDirectory(libPath);
            if (success)
                InitializeLib();
            return success;
        }

        public static bool LoadLib(string libPath)
        {
            // libPath is a folder; the DLL name is appended after a backslash.
            _libHandle = Native.LoadLibrary(libPath + "\\jaltaniaDX.dll");
            return _libHandle != IntPtr.Zero;
        }

        public static bool DisposeLib()
        {
            // Returns false when nothing is loaded or freeing fails; on failure the handle is
            // kept.
            if (_libHandle == IntPtr.Zero || !Native.FreeLibrary(_libHandle))
                return false;

            _libHandle = IntPtr.Zero;
            return true;
        }
    }

    class DSoundLog : JALTANIA.Utility.JALTANIALog
    {
        /// <summary>
        /// The default log file lives under Log; the other constructor takes a folder instead.
        /// </summary>
        public DSoundLog() : base("Log/DirectSound.log") { }
        public DSoundLog(string logPath) : base(logPath + "/DirectSound.log") { }
    }

    class DSoundExecption : Exception
    {
        public DSoundExecption(string message) : base(message)
        {
        }
    }

}
