/*
 * Wraps a webcam texture and keeps a pinned Color32 buffer. Update refills that buffer with the
 * latest frame, and GetImageBuffer exposes it as a CVImage without copying. m_isPlaying mirrors
 * the camera's isPlaying after each Start, Pause or Stop. When the reported size changes, Update
 * reallocates the buffer and drops the cached image, so callers must call GetImageBuffer again to
 * get an image over the new buffer.
 */
using System;
using JALTANIA.Image;
using UnityEngine;

namespace JALTANIA.Unity.CV
{
    public class CVCapture
    {
        internal WebCamTexture m_cam;
        internal bool m_isPlaying;
        internal Color32[] m_bufferPixels;
        internal CVImage m_img;

        public WebCamTexture cam => m_cam;
        public int camWidth => m_cam.width;
        public int camHeight => m_cam.height;
        public int camFps => (int)m_cam.requestedFPS;

        public bool isStart => m_isPlaying;
        public Color32[] bufferPixel => m_bufferPixels;

        public CVCapture()
        {
            m_cam = new WebCamTexture();
            m_cam.Play();
            // The buffer is allocated pinned, so the address handed to the image stays valid after
            // the fixed block in GetImageBuffer ends.
            m_bufferPixels = GC.AllocateArray<Color32>(camWidth * camHeight, pinned: true);
            m_isPlaying = m_cam.isPlaying;
        }

        public CVCapture(WebCamDevice device)
        {
            Build(device, 0, 0, 0, true);
        }

        public CVCapture(WebCamDevice device, int requestedWidth, int requestedHeight, int requestedFPS, bool autoStart)
        {
            Build(device, requestedWidth, requestedHeight, requestedFPS, autoStart);
        }

        private void Build(WebCamDevice device, int requestedWidth, int requestedHeight, int requestedFPS, bool start)
        {
            m_cam = new WebCamTexture(device.name, requestedWidth, requestedHeight, requestedFPS);
            if (start) Start();
            m_bufferPixels = GC.AllocateArray<Color32>(camWidth * camHeight, pinned: true);
        }

        public CVImage GetImageBuffer()
        {
            unsafe
            {
                if (m_img == null)
                {
                    // fixed is used only to take the address here; the array's pinned allocation
                    // is what keeps it from moving later.
                    fixed (Color32* ptr = &m_bufferPixels[0])
                    {
                        m_img = new CVImage(camWidth, camHeight);

                        // SetImgPtr is looked up among non-public members by reflection. If it
                        // isn't found, the image is still returned, but it is not attached to the
                        // buffer.
                        var method = m_img.GetType().GetMethod("SetImgPtr", 
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.Static |
                            System.Reflection.BindingFlags.NonPublic);
                        
                        if (method != null)
                            method.Invoke(m_img, new object[] {(IntPtr)ptr});

                        return m_img;
                    }
                }

                // The cached image is reused, so every call returns the same instance until Update
                // clears it.
                return m_img;
            }
        }

        public bool Update()
        {
            // The value is true only on frames that bring a new camera frame; otherwise the buffer
            // keeps the previous frame's pixels.
            bool isReady = m_cam.didUpdateThisFrame;

            if (isReady)
            {
                // the camera reports its real size only once its first frame has come
                if (m_bufferPixels.Length != camWidth * camHeight)
                {
                    m_bufferPixels = GC.AllocateArray<Color32>(camWidth * camHeight, pinned: true);
                    // Clearing the cached image makes the next GetImageBuffer build a new one with
                    // the new size over the new buffer.
                    m_img = null;
                }
                m_cam.GetPixels32(m_bufferPixels);
            }

            return isReady;
        }

        public void Start()
        {
            if (!m_isPlaying)
                m_cam.Play();

            // The state is read back from the camera rather than assumed, since Play may not take
            // effect.
            m_isPlaying = m_cam.isPlaying;
        }

        public void Pause()
        {
            if (m_isPlaying)
                m_cam.Pause();
            
            m_isPlaying = m_cam.isPlaying;
        }

        public void Stop()
        {
            if (m_isPlaying)
                m_cam.Stop();

            m_isPlaying = m_cam.isPlaying;
        }
    }
}
