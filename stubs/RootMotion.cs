// Stand-in for the Final IK / PuppetMaster packages (RootMotion): the user-control state the AI writes, and props held by a PropRoot.
using UnityEngine;

namespace RootMotion.Demos
{
    public class UserControlThirdPerson : MonoBehaviour
    {
        public struct State
        {
            public Vector3 move;
            public Vector3 lookPos;
            public int actionIndex;
        }

        public State state;
        public bool walkByDefault;

        // The stand-in has no keyboard or mouse to read, so the base update leaves state as it is;
        // subclasses (the AI) fill it in.
        protected virtual void Update() { }
    }
}

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour { }

    public class PropRoot : MonoBehaviour
    {
        private Prop _currentProp;

        /// <summary>Setting drops the held prop (if any) and picks up the new one.</summary>
        public Prop currentProp
        {
            get { return _currentProp; }
            set
            {
                if (value == _currentProp) return;
                if (_currentProp != null) _currentProp.Drop();
                _currentProp = value;
                if (value != null) value.PickUp(this);
            }
        }
    }

    public abstract class Prop : MonoBehaviour
    {
        public ConfigurableJoint muscle;

        protected virtual void OnStart() { }
        protected virtual void OnPickUp(PropRoot propRoot) { }
        protected virtual void OnDrop() { }

        private void Start() { OnStart(); }

        internal void PickUp(PropRoot propRoot) { OnPickUp(propRoot); }

        internal void Drop() { OnDrop(); }
    }
}
