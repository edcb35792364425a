// Stand-in for PlayMaker (namespace HutongGames.PlayMaker), which can't be had here: the action
// attributes, the variable types and the FsmStateAction calls that the Rewired actions use. No state
// machine runs: the host calls Reset, OnEnter and OnUpdate as PlayMaker would.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker {

    public enum UIHint { Variable }

    public class ActionCategoryAttribute : Attribute {
        public ActionCategoryAttribute(string category) { }
    }

    public class TooltipAttribute : Attribute {
        public TooltipAttribute(string text) { }
    }

    public class RequiredFieldAttribute : Attribute {
    }

    public class UIHintAttribute : Attribute {
        public UIHintAttribute(UIHint hint) { }
    }

    public class FsmInt {
        public int Value;

        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    public class FsmFloat {
        public float Value;
    }

    public class FsmVector2 {
        public Vector2 Value;
    }

    public class FsmBool {
        public bool Value;

        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    public abstract class FsmStateAction {

        /// <summary>
        /// Set by Finish: the host stops calling OnUpdate.
        /// </summary>
        public bool Finished { get; private set; }

        public virtual void Reset() { }

        public virtual void OnEnter() { }

        public virtual void OnUpdate() { }

        public void Finish() {
            this.Finished = true;
        }

        public void LogError(string text) {
            Debug.Log(this.GetType().Name + ": " + text);
        }
    }
}
