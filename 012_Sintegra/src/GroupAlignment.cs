/*
 * Defines the two alignment values a group can take: left or right.
 */
namespace Sintegra {
    public enum GroupAlignment {
        Left = 0,
        Right = 1
    }
}
