using UnityEngine;

namespace Valnera.TaskSystem
{
    /// <summary>
    /// The activation code tab of the activity panel, which the panel shows and hides with its other
    /// tabs.
    /// </summary>
    public class NewActivityActivation : BaseView
    {
        public NewActivityActivation(GameObject go) : base(go)
        {
        }
    }
}
