/*
 * Holds a TextMeshPro text for a cashier's money amount and a RollingMoney field, with a Display
 * entry point that takes a Money value.
 */
using GameFramework.DataTable;
using UnityEngine;
using DG.Tweening;
using Restaurant.Game;
using TalteNor.Components;
using TMPro;

namespace Restaurant.Game
{
    public class CasherMoney : MonoBehaviour
    {
        // 数字
        [SerializeField]private TextMeshPro meshText;

        RollingMoney m_RollingMoney;

        void Awake()
        {
        }

        // 显示金额的方法
        public void Display(Money m)
        {
        }
    }
}
