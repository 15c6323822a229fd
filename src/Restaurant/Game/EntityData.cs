/*
 * Base for entity show data that carries the owning game; it converts to bool as a null check.
 */
namespace Restaurant.Game
{
    public abstract class EntityData
    {
        public ShopGame game;

        protected EntityData()
        {
            
        }

        public static implicit operator bool(EntityData data)
        {
            return data != null;
        }
    }
}
