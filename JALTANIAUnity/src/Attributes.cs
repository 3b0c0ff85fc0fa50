using UnityEngine;

namespace JALTANIA.Unity
{
    // Inspector drawing hints; they change nothing at run time.
    public class NotEditableAttribute : PropertyAttribute { }

    public class WideToggleAttribute : PropertyAttribute { }

    public class FullBarToggleAttribute : PropertyAttribute { }

    public class DisabledOnPlayModeAttribute : PropertyAttribute { }
}
