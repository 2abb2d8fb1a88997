// Stand-in for WpfKb (WpfKb.LogicalKeys): what a key of the on-screen keyboard does when pressed,
// through the WindowsInput stand-in.
using System.Collections.Generic;
using WindowsInput;

namespace WpfKb.LogicalKeys
{
    public interface ILogicalKey
    {
        string DisplayName { get; }
        void Press();
    }

    /// <summary>
    /// A key that sends one virtual key.
    /// </summary>
    public class VirtualKey : ILogicalKey
    {
        public VirtualKeyCode KeyCode { get; set; }
        public virtual string DisplayName { get; set; }

        public VirtualKey(VirtualKeyCode keyCode, string displayName)
        {
            KeyCode = keyCode;
            DisplayName = displayName;
        }

        public virtual void Press() => InputSimulator.SimulateKeyPress(KeyCode);
    }

    /// <summary>
    /// A key with several labels (lower and upper case, or plain and shifted); SelectedIndex says
    /// which one it shows.
    /// </summary>
    public class MultiCharacterKey : VirtualKey
    {
        public IList<string> KeyDisplays { get; }
        public int SelectedIndex { get; set; }

        public MultiCharacterKey(VirtualKeyCode keyCode, IList<string> keyDisplays) : base(keyCode, keyDisplays.Count > 0 ? keyDisplays[0] : string.Empty)
        {
            KeyDisplays = keyDisplays;
        }

        public override string DisplayName
        {
            get => KeyDisplays == null || SelectedIndex < 0 || SelectedIndex >= KeyDisplays.Count ? base.DisplayName : KeyDisplays[SelectedIndex];
            set => base.DisplayName = value;
        }
    }

    public class CaseSensitiveKey : MultiCharacterKey
    {
        public CaseSensitiveKey(VirtualKeyCode keyCode, IList<string> keyDisplays) : base(keyCode, keyDisplays) { }
    }

    public class ShiftSensitiveKey : MultiCharacterKey
    {
        public ShiftSensitiveKey(VirtualKeyCode keyCode, IList<string> keyDisplays) : base(keyCode, keyDisplays) { }
    }

    /// <summary>
    /// Shift, Caps and the like: IsInEffect follows the key's state.
    /// </summary>
    public abstract class ModifierKeyBase : VirtualKey
    {
        public bool IsInEffect { get; set; }

        protected ModifierKeyBase(VirtualKeyCode keyCode, string displayName) : base(keyCode, displayName) { }

        public abstract void SynchroniseKeyState();
    }

    /// <summary>
    /// A modifier held for one keystroke (Shift): pressing it puts it down or lets it go.
    /// </summary>
    public class InstantaneousModifierKey : ModifierKeyBase
    {
        public InstantaneousModifierKey(string displayName, VirtualKeyCode keyCode) : base(keyCode, displayName) { }

        public override void Press()
        {
            if (IsInEffect)
                InputSimulator.SimulateKeyUp(KeyCode);
            else
                InputSimulator.SimulateKeyDown(KeyCode);
            SynchroniseKeyState();
        }

        public override void SynchroniseKeyState() => IsInEffect = InputSimulator.IsKeyDownAsync(KeyCode);
    }

    /// <summary>
    /// A modifier that stays on until pressed again (Caps Lock).
    /// </summary>
    public class TogglingModifierKey : ModifierKeyBase
    {
        public TogglingModifierKey(string displayName, VirtualKeyCode keyCode) : base(keyCode, displayName) { }

        public override void Press()
        {
            base.Press();
            SynchroniseKeyState();
        }

        public override void SynchroniseKeyState() => IsInEffect = InputSimulator.IsTogglingKeyInEffect(KeyCode);
    }
}
