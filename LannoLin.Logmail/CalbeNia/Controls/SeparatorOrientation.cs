/*
 * Two-value choice between horizontal and vertical orientation.
 */
namespace CalbeNia.Controls
{
    public enum SeparatorOrientation { Horizontal, Vertical }
}
