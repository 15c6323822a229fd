/*
 * Manages an empty shop plot and shows its unlock button once the game allows unlocking that
 * position. The field is placed from its data on init. On show, the button is hidden, every
 * SceneButtonUnlock child gets this field's data, and the state is checked once. After that, a
 * repeating check every second keeps testing while the button is still hidden. No code here hides
 * the button once it has appeared, except the reset in OnShow.
 */
using UnityEngine;

namespace Restaurant.Game
{
    public class ShopField : Building
    {
        private ShopFieldData data;
        public ShopFieldData Data => data;
        private GameObject goUnlockButton;
        public int PositionIndex => data.PositionIndex;

        private void Start()
        {
            // Starts at once and repeats every second for the object's lifetime, independent of
            // show and hide.
            InvokeRepeating("UpdateState", 0, 1);
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            data = (ShopFieldData) userData;
            CachedTransform.localPosition = data.InitPosition;
            CachedTransform.rotation = data.InitRotation;

            goUnlockButton = CachedTransform.Find("UnlockButton").gameObject;
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            // Turns the child named "chuizi" to face Vector3.back on each show.
            CachedTransform.Find("chuizi").forward = Vector3.back;

            var buttons = GetComponentsInChildren<SceneButtonUnlock>();
            foreach (var button in buttons)
            {
                button.SetFieldData(Data);
            }

            goUnlockButton.SetActive(false);
            UpdateUnlockButtonState();
        }

        private void UpdateState()
        {
            // Once the button is active, the unlock query is skipped.
            if (goUnlockButton.activeSelf == false)
            {
                UpdateUnlockButtonState();
            }
        }

        private void UpdateUnlockButtonState()
        {
            if (Data.game.CanShopUnlock(PositionIndex))
            {
                if (goUnlockButton.activeSelf == false)
                {
                    goUnlockButton.SetActive(true);
                }
            }
        }
    }
}
