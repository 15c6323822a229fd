/*
 * Carries what BillMoneyText needs. The constructor sets only entity and money, so ShowPosition
 * and forward must be assigned before showing.
 */
using DG.Tweening;
using GameFramework.Event;
using TMPro;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class BillMoneyTextData : EntityData
    {
        public Money money;
        public Entity entity;
        public Vector3 ShowPosition;
        public Vector3 forward;

        public BillMoneyTextData(Entity et, Money m)
        {
            entity = et;
            money = m;
        }
    }
}
