/*
 * Media device with no members of its own; all its behaviour comes from the MediaBase defaults.
 */
using JALTANIA.Lib;

namespace JALTANIA.Media {
    public class MediaDevice : MediaBase {
    }
}
