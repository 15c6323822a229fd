/*
 * Chooses how camera scrolling behaves after a touch ends; DEFAULT, listed first, is also the
 * enum's zero value.
 */
namespace BitBenderGames
{
    public enum AutoScrollDampMode
    {
        DEFAULT, // The camera stops completely after the player stops touching the screen
        SLOW_FADE_OUT, // The camera slows down gradually after the player stops touching the screen
        CUSTOM // Custom behavior that can be controlled by the user via scripting
    };
}
