/*
 * Perspective zoom either changes the field of view or moves the camera.
 */
namespace BitBenderGames
{
    public enum PerspectiveZoomMode
    {
        FIELD_OF_VIEW,
        TRANSLATION
	}
}
