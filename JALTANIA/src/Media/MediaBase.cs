/*
 * Base media class whose virtual members do nothing. Open, Close and GetData report success, so
 * subclasses override only what they support.
 */
namespace JALTANIA.Media {
    public abstract class MediaBase : IMedia {
        public virtual bool Open(){
            return true;
        }

        public virtual bool Close(){
            return true;
        }

        public virtual void Play(){
        }

        public virtual void Pause(){
        }
        
        public virtual void Stop(){
        }

        public virtual bool GetData(byte[] buff){
            return true;
        }
    }
}
