/*
 * Abstract base that marks buildings; it adds nothing to Entity.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public abstract class Building : Entity
    {
        protected Building()
        {
        }
    }
}
