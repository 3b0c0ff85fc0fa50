/*
 * Opens a media file through the native library and caches a description of each stream. Open
 * copies sourcePath into the interop struct, initialises the library and opens the media. When the
 * media opens with at least one stream, Open fills sources by querying every stream index. Close
 * releases the media and drops sources, and the path constructor opens at once.
 */
using JALTANIA.Lib;
using JALTANIA.Utility;

namespace JALTANIA.Media {
    public class MediaSource : MediaBase {
		public string sourcePath;

		/// <summary>
		/// Passed by reference to every native call, which fills id, sourceCount and isOpened.
		/// </summary>
		internal struct mediaSrc {
			internal int id;

			private System.IntPtr m_sourcePath;

			internal int sourceCount;

			internal bool isOpened;

			internal string sourcePath
			{
				get
				{
					return UnsafeTool.PtrToString(m_sourcePath);
				}
				set
				{
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(m_sourcePath);
					m_sourcePath = UnsafeTool.StringToPtr(value);
				}
			}
		}

		private mediaSrc src;

		public int id
		{
			get
			{
				return src.id;
			}
		}

		public bool isOpened
		{
			get
			{
				return src.isOpened;
			}
		}

		public int sourceCount
		{
			get
			{
				return src.sourceCount;
			}
		}

		/// <summary>
		/// Null until an Open call finds streams, and null again after Close.
		/// </summary>
		private MediaStreamInfo[] m_sources;

		public MediaStreamInfo[] sources
		{
			get
			{
				return m_sources;
			}
		}

		public MediaSource()
		{
			src = default(mediaSrc);
		}

		public MediaSource(string sourcePath)
		{
			src = default(mediaSrc);
			this.sourcePath = sourcePath;
			Open();
		}

		/// <summary>
		/// APIで使用するライブラリが初期化されているか
        /// メディアソースをopenするとライブラリは自動で初期化される
		/// </summary>
		public static bool isLibInitialized()
		{
			return JALTANIALib.jaltaniaMedia_isInit();
		}

		/// <summary>
		/// API組み込みで使用できるメディアのフォーマットの総数
		/// </summary>
		public static int GetNumberOfRegisteredMedia()
		{
			return JALTANIALib.jaltaniaMedia_regMediaCount();
		}

        /// <summary>
        /// libが開いているすべてのデータをクリーンアップする
        /// </summary>
		public static void CleanUpAllData()
		{
			JALTANIALib.jaltaniaMedia_ClearAll();
		}

		/// <summary>
		/// Returns true whatever the native calls report, so callers check isOpened.
		/// </summary>
		public override bool Open()
		{
			src.sourcePath = sourcePath;
			JALTANIALib.jaltaniaMedia_Init();
			JALTANIALib.jaltaniaMedia_OpenMedia(ref src);
			// On failure or zero streams, m_sources keeps whatever it held before.
			if(src.isOpened && src.sourceCount > 0)
			{
				m_sources = new MediaStreamInfo[src.sourceCount];
				for(int streamIndex = 0; streamIndex < src.sourceCount; streamIndex++)
				{
					MediaStreamInfo msi = default(MediaStreamInfo);
					JALTANIALib.jaltaniaMedia_GetStreamInfo(ref src, streamIndex, ref msi);
					m_sources[streamIndex] = msi;
				}
			}
			return true;
		}

		public override bool Close()
		{
			JALTANIALib.jaltaniaMedia_CloseMedia(ref src);
			m_sources = null;
			return true;
		}
    }
}
