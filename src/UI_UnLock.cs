/*
 * Asks the player to confirm unlocking a shop field for its coin cost. OnOpen fills in the message
 * and cost and shows the unlock button only when the player can afford it. Unlock spends the coins
 * and reports true through the caller's callback.
 */
using System;
using DG.Tweening;
using GameFramework.DataTable;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using UnityEngine.UI;

public class UI_UnLock : UI_UnLockComponent
{
    public struct UIUnLockDto
    {
        public ShopGame _game;
        public ShopFieldData _data;
        public Action<bool> _result;
    }

    private static UI_UnLock _inst;

    public static UI_UnLock inst => _inst;

    private UIUnLockDto dto;

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);
    }

    protected override void OnOpen(object userData) {
      base.OnOpen(userData);

      dto = (UIUnLockDto)userData;

      // The field name is wrapped in a rich-text color tag so that it renders in red.
      Text_Message.text = $"“解锁 <color=#fd1c1c>{dto._data.Config.Name}</color> ?”";
      Text_num.text = $"X{dto._data.UnlockCoinCost}";
      Text_nonum.text = $"X{dto._data.UnlockCoinCost}";
      if (GameEntry.playerData.coin.IsEnough(dto._data.UnlockCoinCost.Value))
      {
        UtilsGameObject.SetActive(btn_unlock, true);
        UtilsGameObject.SetActive(btn_nounlock, false);
      }
      else
      {
        UtilsGameObject.SetActive(btn_unlock, false);
        UtilsGameObject.SetActive(btn_nounlock, true);
      }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
      CloseUI();
    }

    /// <summary>
    /// 解锁
    /// </summary>
    public void Unlock()
    {
      // The cost is taken without a second balance check, relying on btn_unlock being shown only
      // when the cost was affordable at open. Close never calls _result, so a cancel sends nothing
      // back.
      GameEntry.playerData.coin.Minus(dto._data.UnlockCoinCost.Value);
      dto._result?.Invoke(true);
      UI.CloseUIForm(UIForm);
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }

    public override void CloseUI()
    {
        UI.CloseUIForm(UIForm);
    }
}
