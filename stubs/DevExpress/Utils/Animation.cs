// Stand-in for the DevExpress WinForms suite (not the real library): animated transitions and the
// workspace manager. Animation is cosmetic: transitions have no effect and the change shows at once.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils.Animation;

namespace DevExpress.Utils.Animation
{
    public interface ITransition { }

    public class PushTransition : ITransition { }

    public class FadeTransition : ITransition { }

    public class Transition
    {
        public Control Control { get; set; }
        public ITransition TransitionType { get; set; }
    }

    public class TransitionManager : Component
    {
        public TransitionManager() { }

        public TransitionManager(IContainer container) : this() { container?.Add(this); }

        public List<Transition> Transitions { get; } = new List<Transition>();
        public bool IsTransition { get; private set; }

        public void StartTransition(Control control) => IsTransition = true;

        public void EndTransition() => IsTransition = false;
    }
}

namespace DevExpress.Utils
{
    public class WorkspaceManager : Component
    {
        public WorkspaceManager() { }

        public WorkspaceManager(IContainer container) : this() { container?.Add(this); }

        public object TargetControl { get; set; }
        public ITransition TransitionType { get; set; }
    }
}
