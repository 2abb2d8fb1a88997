// Stand-in for WindowsInput (InputSimulator): no keystrokes reach the operating system; the
// simulated keys keep their down and toggled state in this process, which the queries answer.
using System.Collections.Generic;

namespace WindowsInput
{
    public static class InputSimulator
    {
        private static readonly HashSet<VirtualKeyCode> down = new HashSet<VirtualKeyCode>();
        private static readonly HashSet<VirtualKeyCode> toggled = new HashSet<VirtualKeyCode>();

        public static void SimulateKeyDown(VirtualKeyCode keyCode) => down.Add(keyCode);

        public static void SimulateKeyUp(VirtualKeyCode keyCode) => down.Remove(keyCode);

        /// <summary>
        /// A press is a down and an up; it flips the state of a toggling key (Caps Lock).
        /// </summary>
        public static void SimulateKeyPress(VirtualKeyCode keyCode)
        {
            SimulateKeyDown(keyCode);
            SimulateKeyUp(keyCode);
            if (!toggled.Remove(keyCode))
                toggled.Add(keyCode);
        }

        public static bool IsKeyDownAsync(VirtualKeyCode keyCode) => down.Contains(keyCode);

        public static bool IsTogglingKeyInEffect(VirtualKeyCode keyCode) => toggled.Contains(keyCode);
    }
}
