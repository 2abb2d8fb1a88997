// Stand-in for WindowsInput (VirtualKeyCode): the Windows virtual-key codes the project names.
namespace WindowsInput
{
    /// <summary>
    /// Only some of the library's codes are declared here; each keeps the library's value.
    /// </summary>
    public enum VirtualKeyCode
    {
        BACK = 0x08,
        RETURN = 0x0D,
        SHIFT = 0x10,
        CAPITAL = 0x14,
        SPACE = 0x20,
        VK_0 = 0x30, VK_1, VK_2, VK_3, VK_4, VK_5, VK_6, VK_7, VK_8, VK_9,
        VK_A = 0x41, VK_B, VK_C, VK_D, VK_E, VK_F, VK_G, VK_H, VK_I, VK_J, VK_K, VK_L, VK_M,
        VK_N, VK_O, VK_P, VK_Q, VK_R, VK_S, VK_T, VK_U, VK_V, VK_W, VK_X, VK_Y, VK_Z,
        NUMPAD0 = 0x60, NUMPAD1, NUMPAD2, NUMPAD3, NUMPAD4, NUMPAD5, NUMPAD6, NUMPAD7, NUMPAD8, NUMPAD9,
        MULTIPLY = 0x6A,
        ADD = 0x6B,
        F13 = 0x7C, F14, F15, F16, F17, F18, F19, F20,
        OEM_1 = 0xBA,
        OEM_COMMA = 0xBC,
        OEM_PERIOD = 0xBE
    }
}
