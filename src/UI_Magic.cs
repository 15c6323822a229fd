/*
 * Lists the shopkeepers of one island and lets the player upgrade unlocked ones, unlock the next
 * locked one, open a details window, or level up the island. OnOpen reads the island from
 * UIMagicDto and builds one list item per keeper. InitMagic then refreshes each item through
 * MagicFreshen, which also records in lockNum the index of the first locked keeper. Only that
 * keeper gets unlock controls and a preview created by InitLihua. After an upgrade or unlock,
 * lockNum is reset to -1 so the next InitMagic pass finds the new first locked keeper.
 */
using GameFramework.DataTable;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameFramework.Resource;
using Restaurant.Game;

public class UI_Magic : UI_MagicComponent
{
    private static UI_Magic _inst;
    public List<Transform> list;
    public List<MagicStoreKeeperData> magicList;
    public List<MagicStoreKeeperData> islandsData;

    /// <summary>
    /// Index of the first locked keeper, or -1 while none has been found; still -1 after a full
    /// pass means every keeper is unlocked.
    /// </summary>
    public int lockNum;

    public class UIMagicDto
    {
        internal ShopGame game;
    }
    private UIMagicDto dto;
    public static UI_Magic inst { get { return _inst; } }

    /// <summary>
    /// Keyed by keeper Id and created once in OnInit, so previews survive closing and reopening the
    /// form.
    /// </summary>
    public Dictionary<int, UIlihua> lihuaList;
    bool IsLevelUpling;

    const string MagicInfoPrefab = "Assets/GameMain/UI/UI_MagicInfo/Resources/UI_MagicInfo.prefab";

    protected override void OnInit(object userData)
    {
        _inst = this;
        base.OnInit(userData);

        lihuaList = new Dictionary<int, UIlihua>();
    }

    protected override void OnOpen(object userData)
    {
        base.OnOpen(userData);

        lockNum = -1;

        // With an "as" cast, userData of another type gives null, and the next line then throws on
        // dto.game.
        dto = userData as UIMagicDto;
        magicList = GameEntry.MagicStoreKeeper.GetIslandMagicStoreKeeper(dto.game.IslandId);
        // Items are built from magicList in its order; InitMagic and MagicInfo rely on list
        // position i matching magicList[i].
        list = list.SetScrollViewData(magicList.ConvertAll(kp => kp.Id.ToString()), Content, items);
        Content.localPosition = new Vector3(Content.localPosition.x, 0, Content.localPosition.z);
        InitMagic();
        // lockNum 0 means the very first keeper is still locked. The None panel then shows unless
        // the island's reputation already covers that keeper's UpgradeCost. If every keeper is
        // unlocked, lockNum stays -1 and the scroll view shows.
        if (lockNum == 0)
        {
            if (dto.game.islandData.Reputation >= magicList[0].UpgradeCost)
            {
                UtilsGameObject.SetActive(None, false);
                UtilsGameObject.SetActive(ScrollView, true);
            }
            else
            {
                UtilsGameObject.SetActive(None, true);
                UtilsGameObject.SetActive(ScrollView, false);
            }
        }
        else
        {
            UtilsGameObject.SetActive(None, false);
            UtilsGameObject.SetActive(ScrollView, true);
        }

        var island = dto.game.islandData;
        Text_douzi.text = "X" + island.Reputation;
        // The shown multiplier is the addition plus one; for example, a MagicStoreKeeperAddition
        // of 2 displays "X3".
        Text_shouyi.text = "X" + (island.MagicStoreKeeperAddition + 1);
        // 100 beans enables the island level-up; below that the slider shows the share, so 35
        // beans give a value of 0.35 and "声望累积35%".
        if (island.CurrentMagicBean >= 100)
        {
            UtilsGameObject.SetActive(LevelUp, true);
            UtilsGameObject.SetActive(UnLevelUp, false);
            Text_updouzi.text = "X" + island.CurrentMagicBean;
        }
        else
        {
            UtilsGameObject.SetActive(LevelUp, false);
            UtilsGameObject.SetActive(UnLevelUp, true);
            Percent.value = island.CurrentMagicBean / 100f;
            Text_Percent.text = string.Format("声望累积{0}%", island.CurrentMagicBean);
        }

        IsLevelUpling = false;
    }

    protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
    }
    public void LevelUpdaoyu()
    {
        // The value returned by Upgrade goes to the loading screen in mode 1, whose CompleteBG
        // passes it to UI_Main.AnimationDouzi.
        int magicBean = dto.game.Upgrade();
        GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Loading/Resources/UI_Loading.prefab", "DefaultGroup", new UI_Loading.UILoadingDto()
        {
            isLoading = 1,
            magicBean = magicBean,
        });
    }
    public void InitMagic()
    {
        for (int i = 0; i < list.Count; i++)
        {
            MagicFreshen(i, list[i].gameObject, magicList[i]);
        }
    }
    IEnumerator InitLihua(int id, RawImage rawImage)
    {
        // Code before the yield runs immediately inside StartCoroutine, so the preview is
        // registered before MagicFreshen returns; Add throws on a duplicate Id, which the
        // ContainsKey check in MagicFreshen prevents.
        GameObject temp = Instantiate(Resources.Load("LihuaCamera", typeof(GameObject))) as GameObject;
        temp.name = "Lihua" + id;
        temp.GetComponent<UIlihua>().Init(rawImage, id);
        lihuaList.Add(id, temp.GetComponent<UIlihua>());
        yield return new WaitForFixedUpdate();
    }


    public void DouziFreshen()
    {
        Text_douzi.text = "X" + dto.game.islandData.Reputation;
        Text_shouyi.text = "X" + (dto.game.islandData.MagicStoreKeeperAddition + 1);
    }
    public void MagicFreshen(int index, GameObject go, MagicStoreKeeperData magic)
    {
        if (magic.Unlocked)
        {
            UtilsGameObject.SetActive(go.transform.Find("dianzhang/unlock").gameObject, true);
            UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock").gameObject, false);
            go.transform.Find("dianzhang/unlock/shouyi/num").GetComponent<Text>().text = "X" + magic.Addition;
            go.transform.Find("dianzhang/unlock/zuiai/icon").GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite("icon_info" + magic.Id);
            go.transform.Find("dianzhang/unlock/Level").GetComponent<Text>().text = magic.Level + "级";
            go.transform.Find("dianzhang/unlock/name").GetComponent<Text>().text = magic.Name;
            go.transform.Find("dianzhang/unlock/icon").GetComponent<Image>().sprite = UILoadSprite.inst.GetSprite("icon_magic" + magic.Id);
            // Reputation decides which of the two upgrade buttons is visible; both show the same
            // cost.
            if (dto.game.islandData.Reputation >= magic.UpgradeCost)
            {
                UtilsGameObject.SetActive(go.transform.Find("dianzhang/unlock/btn_LevelUp"), true);
                UtilsGameObject.SetActive(go.transform.Find("dianzhang/unlock/btn_UnLevelUp"), false);
                go.transform.Find("dianzhang/unlock/btn_LevelUp/num").GetComponent<Text>().text = magic.UpgradeCost.ToString();
            }
            else
            {
                UtilsGameObject.SetActive(go.transform.Find("dianzhang/unlock/btn_LevelUp"), false);
                UtilsGameObject.SetActive(go.transform.Find("dianzhang/unlock/btn_UnLevelUp"), true);
                go.transform.Find("dianzhang/unlock/btn_UnLevelUp/num").GetComponent<Text>().text = magic.UpgradeCost.ToString();
            }
        }
        else
        {
            UtilsGameObject.SetActive(go.transform.Find("dianzhang/unlock").gameObject, false);
            UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock").gameObject, true);

            // Only the first locked keeper reached in the loop claims lockNum; later locked
            // keepers hide both buttons, so keepers unlock strictly in list order.
            if (lockNum < 0)
            {
                lockNum = index;
                if (!lihuaList.ContainsKey(magic.Id))
                {
                    UtilsGameObject.SetActive(go.transform.Find("dianzhang/RawImage"), true);
                    StartCoroutine(InitLihua(magic.Id, go.transform.Find("dianzhang/RawImage").GetComponent<RawImage>()));
                }
                // When affordable, the btn_UnLock object is shown, otherwise btn_Lock; each
                // carries the cost.
                if (dto.game.islandData.Reputation >= magic.UpgradeCost)
                {
                    UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock/btn_Lock"), false);
                    UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock/btn_UnLock"), true);
                    go.transform.Find("dianzhang/lock/btn_UnLock/num").GetComponent<Text>().text = magic.UpgradeCost.ToString();
                }
                else
                {
                    UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock/btn_Lock"), true);
                    UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock/btn_UnLock"), false);
                    go.transform.Find("dianzhang/lock/btn_Lock/num").GetComponent<Text>().text = magic.UpgradeCost.ToString();
                }
            }
            else
            {
                UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock/btn_Lock"), false);
                UtilsGameObject.SetActive(go.transform.Find("dianzhang/lock/btn_UnLock"), false);
            }
        }
    }
    public void Upgrade(GameObject go)
    {
        int id;
        // The item's GameObject name must be the keeper's numeric Id; with a non-numeric name the
        // call does nothing.
        if (int.TryParse(go.name, out id))
        {
            dto.game.UpgradeMagicStoreKeeper(id);
            lockNum = -1;
            InitMagic();
            DouziFreshen();
        }
    }
    public void Unlock(GameObject go)
    {
        int id;
        if (int.TryParse(go.name, out id))
        {
            // Throws if no preview exists for this Id; the unlock button appears only on the first
            // locked keeper, which MagicFreshen gives a preview.
            lihuaList[id].PlayEff();
            dto.game.UnlockMagicStoreKeeper(id);
            lockNum = -1;
            InitMagic();
            DouziFreshen();
        }
    }
    public void MagicInfo(GameObject go)
    {
        // Refuses while the info form is loading or already visible, so repeated taps open at most
        // one window.
        if (GameEntry.UI.IsLoadingUIForm(MagicInfoPrefab) || (UI_MagicInfo.inst != null && UI_MagicInfo.inst.Visible))
            return;

        int id;
        if (int.TryParse(go.name, out id))
        {
            // go must be one of the list items; otherwise IndexOf returns -1 and magicList[-1]
            // throws.
            int index = list.IndexOf(go.transform);
            GameEntry.UI.OpenUIForm(MagicInfoPrefab, "DefaultGroup", new UI_MagicInfo.UIMagicInfoDto()
            {
                magic = magicList[index],
                go = go,
                game = dto.game
            });
        }
    }
    public override void CloseUI()
    {
        // Does not call base.CloseUI; it hands control back to the main UI through OpenDaoyu.
        UI_Main.inst.OpenDaoyu();
    }
}
