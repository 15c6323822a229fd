/*
 * Emotion ids with None at 0, the enum's default value.
 */
namespace Restaurant.Game
{
    public enum EmotionID
    {
        None = 0,
        Smile = 1,
        Sad = 2,
        Rich = 3,
    }
}
