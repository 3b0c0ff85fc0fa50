namespace JALTANIA.Media {
    /// <summary>
    /// Represents a media data source.
    /// </summary>
    public interface IMedia {
        bool Open();
        bool Close();
        void Play();
        void Pause();
        void Stop();
        bool GetData(byte[] buff);
    }
}
