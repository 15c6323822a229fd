/*
 * Picks which two world axes the camera plane lies on.
 */
namespace BitBenderGames
{
    public enum CameraPlaneAxes
    {
        XY_2D_SIDESCROLL, // For 2D side-scrolling games
        XZ_TOP_DOWN // For 2D top-down games
    };
}
