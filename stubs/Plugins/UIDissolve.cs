// Stand-in for the UI effect Coffee.UIExtensions.UIDissolve: holds the dissolve location.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIDissolve : Behaviour
    {
        public float location;
    }
}
